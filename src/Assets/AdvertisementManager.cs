using System;
using UnityEngine;
using Advertisements = UnityEngine.Advertisements.Advertisement;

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
            timeSinceLastAdvertisement += Time.deltaTime / Time.timeScale;
        }
    }

    public void UpdateAdvertisement()
    {
        var lastPlayDate = dataManager.GetLastPlayDate();
        var levelCompleted = dataManager.GetCompletion("5x5");

        if (active && Advertisements.IsReady() && levelCompleted >= 1
            && (DateTime.Now.Date.CompareTo(lastPlayDate.Date) != 0
            || timeSinceLastAdvertisement >= advertisementPeriodInSecond))
        {
            var showOptions = new UnityEngine.Advertisements.ShowOptions();
            showOptions.resultCallback = HandleShowResult;
            Advertisements.Show("defaultZone", showOptions);
            timeSinceLastAdvertisement = 0;
            dataManager.SetTimeSinceLastAdvertisement(0);
            dataManager.SetLastPlayDate(DateTime.Now);
        }
        else
        {
            dataManager.SetTimeSinceLastAdvertisement(timeSinceLastAdvertisement);
        }
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                dataManager.IncrementNumberOfAdsDisplayed();
                break;

            case UnityEngine.Advertisements.ShowResult.Skipped:
                break;

            case UnityEngine.Advertisements.ShowResult.Failed:
                break;
        }
    }
}
