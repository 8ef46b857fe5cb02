/*
 * Schedules one local Android notification for the next occurrence of a set weekday, hour and
 * minute, after cancelling all pending ones, using French or default text depending on the system
 * language.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

public class NotificationSender : MonoBehaviour
{
    #region Public variables

    public DayOfWeek day;
    public int hour;
    public int minute;
    public NotificationIcon icon;
    public Color color;
    public string title;
    public string defaulText;
    public string frenchText;

    #endregion Public variables

    #region Private variables

    private TimeSpan timeSpan;

    #endregion Private variables

    private void Start()
    {
        // DayOfWeek counts from Sunday = 0. An earlier target day, or today at or past the target
        // time, moves the target seven days ahead. Example: on Wednesday (3) at 10:00 with a
        // Monday (1) 09:00 target, notificationDay becomes 8, so AddDays(5) lands on next Monday
        // at 09:00.
        var currentDay = (int)DateTime.Now.DayOfWeek;
        var notificationDay = (int)day;

        if (notificationDay == currentDay)
        {
            if (hour == DateTime.Now.Hour)
            {
                if (minute <= DateTime.Now.Minute)
                {
                    notificationDay += 7;
                }
            }
            else if (hour < DateTime.Now.Hour)
            {
                notificationDay += 7;
            }
        }
        else if (notificationDay < currentDay)
        {
            notificationDay += 7;
        }

        var notificationDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, 0, 0);
        timeSpan = notificationDate.AddDays(notificationDay - currentDay).Subtract(DateTime.Now);

        // Cancelling first stops each launch from stacking another copy of the notification.
        NotificationManager.CancelAll();

        if (Application.systemLanguage == SystemLanguage.French)
        {
            NotificationManager.SendWithAppIcon(timeSpan, title, frenchText, color, icon);
        }
        else
        {
            NotificationManager.SendWithAppIcon(timeSpan, title, defaulText, color, icon);
        }
    }
}
