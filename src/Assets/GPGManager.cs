/*
 * Thin wrapper over the Google Play Games plugin and Unity's Social API; Initialize has to run
 * before Authenticate. Each callback fires only on success, so a failure produces no call at all.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GPGManager
{
    private readonly string leaderboardKey = string.Empty;

    public void Initialize()
    {
        // Builds a default client configuration with no extra options. Activate then makes
        // PlayGamesPlatform the provider behind Social, and the plugin's debug logging is turned
        // off.
        var configuration = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }

    public void Authenticate(Action action)
    {
        Social.localUser.Authenticate(
            (bool success) =>
            {
                if (success && action != null)
                {
                    action.Invoke();
                }
            });
    }

    public void PostScore(int score, Action action)
    {
        Social.ReportScore(score, leaderboardKey,
            (bool success) =>
            {
                if (success && action != null)
                {
                    action.Invoke();
                }
            });
    }

    public void LoadScore(Action<int> action)
    {
        // Requests a single player-centered entry from the all-time public board, so PlayerScore
        // is this player's own score; its long value is cast to int before it is passed on.
        PlayGamesPlatform.Instance.LoadScores(
            leaderboardKey,
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (data) =>
            {
                if (data.Valid)
                {
                    action((int)data.PlayerScore.value);
                }
            });
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardKey);
    }
}
