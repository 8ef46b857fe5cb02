/*
 * At startup, initializes Google Play Games and signs the user in. After a successful sign-in it
 * enables the leaderboard button and reconciles the best score: the higher of the local and
 * leaderboard values is copied to the other side, and equal values change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGInitializer : MonoBehaviour
{
    #region Public variables

    public Button leaderboardButton;

    #endregion Public variables

    #region Private variables

    private GPGManager gpgManager;

    #endregion Private variables

    private void Start()
    {
        gpgManager = new GPGManager();
        gpgManager.Initialize();
        gpgManager.Authenticate(AuthenticationCallback);
    }

    private void AuthenticationCallback()
    {
        leaderboardButton.interactable = true;
        gpgManager.LoadScore(LoadScoreCallback);
    }

    private void LoadScoreCallback(int loadedScore)
    {
        var dataManager = new DataManager();
        var currentScore = dataManager.GetBestScore();

        if (loadedScore > currentScore)
        {
            dataManager.SetBestScore(loadedScore);
        }
        else if (currentScore > loadedScore)
        {
            // Passing null means nothing runs after the upload succeeds.
            gpgManager.PostScore(currentScore, null);
        }
    }
}
