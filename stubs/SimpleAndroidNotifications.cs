// Stand-in of the Simple Android Notifications plug-in (device notifications), not its code: the pending
// notifications are held in memory, and each one sent is written to the console with when it is due.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static readonly List<string> pending = new List<string>();

        public static void CancelAll()
        {
            pending.Clear();
        }

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            pending.Add($"notification due {DateTime.Now + delay:yyyy-MM-dd HH:mm}: {title}: {message}");
            Console.WriteLine($"{pending[pending.Count - 1]} ({pending.Count} pending)");
        }
    }

    public enum NotificationIcon { Bell }
}
