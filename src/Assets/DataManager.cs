/*
 * Wraps PlayerPrefs under fixed key strings so progress, statistics and ad timing persist between
 * sessions. Instances hold no state besides the keys, so every new DataManager reads and writes
 * the same stored values. Getters return the PlayerPrefs defaults (0) for missing keys. Plain
 * setters overwrite, the per-mode setters only raise values, and increments read the value and
 * then write it back.
 */
using System;
using UnityEngine;

public class DataManager
{
    #region Keys

    /// <summary>
    /// These strings are the persisted identifiers; renaming one leaves values already saved under
    /// the old name unreachable.
    /// </summary>
    private readonly string playTimeKey = "playTime";
    private readonly string numberOfTryKey = "numberOfTry";
    private readonly string bestScoreKey = "bestScore";
    private readonly string lastPlayDateKey = "lastPlayDate";
    private readonly string numberOfAdsDisplayedKey = "numberOfAdsDisplayed";
    private readonly string timeSinceLastAdvertisementKey = "timeSinceLastAdvertisement";
    private readonly string tutorialLevelCountKey = "tutorialLevelCount";
    private readonly string level5x5LevelCountKey = "level5x5LevelCount";
    private readonly string level6x6LevelCountKey = "level6x6LevelCount";
    private readonly string level7x7LevelCountKey = "level7x7LevelCount";
    private readonly string tutorialCompletionKey = "tutorialCompletion";
    private readonly string level5x5CompletionKey = "level5x5Completion";
    private readonly string level6x6CompletionKey = "level6x6Completion";
    private readonly string level7x7CompletionKey = "level7x7Completion";

    #endregion Keys

    #region Gets

    public float GetPlayTime()
    {
        return PlayerPrefs.GetFloat(playTimeKey);
    }

    public int GetNumberOfTry()
    {
        return PlayerPrefs.GetInt(numberOfTryKey);
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(bestScoreKey);
    }

    /// <summary>
    /// Parses with the current culture's short date pattern ("d", null provider), matching
    /// SetLastPlayDate. If the stored text is missing or cannot be parsed, the exception is logged
    /// and DateTime.MinValue is returned, which never equals today's date.
    /// </summary>
    public DateTime GetLastPlayDate()
    {
        try
        {
            return DateTime.ParseExact(PlayerPrefs.GetString(lastPlayDateKey), "d", null);
        }
        catch (Exception exception)
        {
            Debug.Log(exception);
            return new DateTime();
        }
    }

    public int GetNumberOfAdsDisplayed()
    {
        return PlayerPrefs.GetInt(numberOfAdsDisplayedKey);
    }

    public float GetTimeSinceLastAdvertisement()
    {
        return PlayerPrefs.GetFloat(timeSinceLastAdvertisementKey);
    }

    /// <summary>
    /// Accepts "tutorial", "5x5", "6x6" and "7x7"; any other mode returns 0 without reading
    /// PlayerPrefs.
    /// </summary>
    public int GetLevelCount(string mode)
    {
        switch (mode)
        {
            case "tutorial":
                return PlayerPrefs.GetInt(tutorialLevelCountKey);

            case "5x5":
                return PlayerPrefs.GetInt(level5x5LevelCountKey);

            case "6x6":
                return PlayerPrefs.GetInt(level6x6LevelCountKey);

            case "7x7":
                return PlayerPrefs.GetInt(level7x7LevelCountKey);
        }
        return 0;
    }

    /// <summary>
    /// Uses the same mode mapping as GetLevelCount, applied to the completion keys; unknown modes
    /// give 0.
    /// </summary>
    public int GetCompletion(string mode)
    {
        switch (mode)
        {
            case "tutorial":
                return PlayerPrefs.GetInt(tutorialCompletionKey);

            case "5x5":
                return PlayerPrefs.GetInt(level5x5CompletionKey);

            case "6x6":
                return PlayerPrefs.GetInt(level6x6CompletionKey);

            case "7x7":
                return PlayerPrefs.GetInt(level7x7CompletionKey);
        }
        return 0;
    }

    #endregion Gets

    #region Sets

    public void SetPlayTime(float playTime)
    {
        PlayerPrefs.SetFloat(playTimeKey, playTime);
    }

    public void SetNumberOfTry(int numberOfTry)
    {
        PlayerPrefs.SetInt(numberOfTryKey, numberOfTry);
    }

    public void SetBestScore(int bestScore)
    {
        PlayerPrefs.SetInt(bestScoreKey, bestScore);
    }

    public void SetLastPlayDate(DateTime lastPlayDate)
    {
        // Stored as the current culture's short date with no time part, so a culture change
        // between writing and reading can make GetLastPlayDate fail to parse it.
        PlayerPrefs.SetString(lastPlayDateKey, lastPlayDate.ToString("d"));
    }

    public void SetNumberOfAdsDisplayed(int numberOfAdsDisplayed)
    {
        PlayerPrefs.SetInt(numberOfAdsDisplayedKey, numberOfAdsDisplayed);
    }

    public void SetTimeSinceLastAdvertisement(float timeSinceLastAdvertisement)
    {
        PlayerPrefs.SetFloat(timeSinceLastAdvertisementKey, timeSinceLastAdvertisement);
    }

    /// <summary>
    /// Keeps the highest level seen for each mode; a level not above the stored value, or an
    /// unknown mode, leaves storage unchanged. Example: with a stored 5x5 completion of 4,
    /// SetCompletion("5x5", 3) keeps 4, while SetCompletion("5x5", 6) stores 6.
    /// </summary>
    public void SetCompletion(string mode, int level)
    {
        if (mode == "tutorial" && level > PlayerPrefs.GetInt(tutorialCompletionKey))
        {
            PlayerPrefs.SetInt(tutorialCompletionKey, level);
        }
        else if (mode == "5x5" && level > PlayerPrefs.GetInt(level5x5CompletionKey))
        {
            PlayerPrefs.SetInt(level5x5CompletionKey, level);
        }
        else if (mode == "6x6" && level > PlayerPrefs.GetInt(level6x6CompletionKey))
        {
            PlayerPrefs.SetInt(level6x6CompletionKey, level);
        }
        else if (mode == "7x7" && level > PlayerPrefs.GetInt(level7x7CompletionKey))
        {
            PlayerPrefs.SetInt(level7x7CompletionKey, level);
        }
    }

    /// <summary>
    /// Applies the same raise-only rule as SetCompletion to the level count keys.
    /// </summary>
    public void SetLevelCount(string mode, int level)
    {
        if (mode == "tutorial" && level > PlayerPrefs.GetInt(tutorialLevelCountKey))
        {
            PlayerPrefs.SetInt(tutorialLevelCountKey, level);
        }
        else if (mode == "5x5" && level > PlayerPrefs.GetInt(level5x5LevelCountKey))
        {
            PlayerPrefs.SetInt(level5x5LevelCountKey, level);
        }
        else if (mode == "6x6" && level > PlayerPrefs.GetInt(level6x6LevelCountKey))
        {
            PlayerPrefs.SetInt(level6x6LevelCountKey, level);
        }
        else if (mode == "7x7" && level > PlayerPrefs.GetInt(level7x7LevelCountKey))
        {
            PlayerPrefs.SetInt(level7x7LevelCountKey, level);
        }
    }

    #endregion Sets

    #region Increments

    /// <summary>
    /// Read-modify-write on the stored total; a negative amount lowers it.
    /// </summary>
    public void IncrementPlayTime(float playTime)
    {
        PlayerPrefs.SetFloat(playTimeKey, GetPlayTime() + playTime);
    }

    public void IncrementNumberOfTry(int numberOfTry = 1)
    {
        PlayerPrefs.SetInt(numberOfTryKey, GetNumberOfTry() + numberOfTry);
    }

    public void IncrementNumberOfAdsDisplayed(int numberOfAdsDisplayed = 1)
    {
        PlayerPrefs.SetInt(numberOfAdsDisplayedKey, GetNumberOfAdsDisplayed() + numberOfAdsDisplayed);
    }

    public void IncrementTimeSinceLastAdvertisement(float timeSinceLastAdvertisement)
    {
        PlayerPrefs.SetFloat(timeSinceLastAdvertisementKey, GetTimeSinceLastAdvertisement() + timeSinceLastAdvertisement);
    }

    /// <summary>
    /// Adds one directly to the stored completion, without the raise-only comparison that
    /// SetCompletion performs.
    /// </summary>
    public void IncrementCompletion(string mode)
    {
        if (mode == "tutorial")
        {
            PlayerPrefs.SetInt(tutorialCompletionKey, PlayerPrefs.GetInt(tutorialCompletionKey) + 1);
        }
        else if (mode == "5x5")
        {
            PlayerPrefs.SetInt(level5x5CompletionKey, PlayerPrefs.GetInt(level5x5CompletionKey) + 1);
        }
    }

    #endregion Increments

    /// <summary>
    /// DeleteAll clears every PlayerPrefs key, including any not listed in this class, so the log
    /// that follows shows default values.
    /// </summary>
    public void ResetData()
    {
        PlayerPrefs.DeleteAll();
        LogAllData();
        Debug.Log("all datas have been reset");
    }

    /// <summary>
    /// Logs the general statistics only, not the per-mode level count and completion values.
    /// </summary>
    public void LogAllData()
    {
        Debug.Log(bestScoreKey + " : " + GetBestScore());
        Debug.Log(lastPlayDateKey + " : " + GetLastPlayDate());
        Debug.Log(numberOfAdsDisplayedKey + " : " + GetNumberOfAdsDisplayed());
        Debug.Log(numberOfTryKey + " : " + GetNumberOfTry());
        Debug.Log(playTimeKey + " : " + GetPlayTime());
        Debug.Log(timeSinceLastAdvertisementKey + " : " + GetTimeSinceLastAdvertisement());
    }
}
