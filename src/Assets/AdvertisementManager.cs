/*
 * Shows a Unity Ads ad when UpdateAdvertisement is called and the player qualifies. A real-time
 * timer is saved through DataManager so the interval carries across restarts. Start reloads the
 * timer, Update adds real time while the game runs, and each UpdateAdvertisement call either shows
 * an ad and resets the timer and stored date, or just saves the timer.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementManager : MonoBehaviour
{
    #region Public variables

    public bool active;
    public float advertisementPeriodInSecond;

    #endregion Public variables

    #region Private variables

    private float timeSinceLastAdvertisement;
    private DataManager dataManager;

    #endregion Private variables

    private void Start()
    {
        Debug.Log("initAdvertisement");

        dataManager = new DataManager();
        timeSinceLastAdvertisement = dataManager.GetTimeSinceLastAdvertisement();
    }

    private void Update()
    {
        if (Time.timeScale > 0)
        {
            // Dividing by timeScale turns scaled deltaTime back into real seconds. The guard skips
            // paused frames (timeScale 0), so paused time is not counted and there is no division
            // by zero.
            timeSinceLastAdvertisement += Time.deltaTime / Time.timeScale;
        }
    }

    public void UpdateAdvertisement()
    {
        var lastPlayDate = dataManager.GetLastPlayDate();
        var levelCompleted = dataManager.GetCompletion("5x5");

        // At least one completed 5x5 level is required; after that, either a calendar day
        // different from the stored date or the full period elapsing is enough.
        if (active && Advertisement.IsReady() && levelCompleted >= 1
            && (DateTime.Now.Date.CompareTo(lastPlayDate.Date) != 0
            || timeSinceLastAdvertisement >= advertisementPeriodInSecond))
        {
            var showOptions = new ShowOptions();
            showOptions.resultCallback = HandleShowResult;
            Advertisement.Show("defaultZone", showOptions);
            timeSinceLastAdvertisement = 0;
            dataManager.SetTimeSinceLastAdvertisement(0);
            dataManager.SetLastPlayDate(DateTime.Now);
        }
        else
        {
            dataManager.SetTimeSinceLastAdvertisement(timeSinceLastAdvertisement);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                dataManager.IncrementNumberOfAdsDisplayed();
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }
}
