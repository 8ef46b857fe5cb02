// Stand-in of the Google Play Games plug-in (a sign-in and leaderboard service), not its code: sign-in succeeds,
// and the leaderboard, held in memory, keeps the player's best score on each board.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }
        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance ??= new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out var best) || score > best)
            {
                scores[board] = score;
            }
            callback?.Invoke(true);
        }

        /// <summary>
        /// Ignores start, rowCount, collection and timeSpan and returns only the player's own
        /// stored score, while the real plug-in loads the requested page of scores.
        /// </summary>
        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var valid = scores.TryGetValue(board, out var score);
            callback(new LeaderboardScoreData { Valid = valid, PlayerScore = new PlayGamesScore { value = score } });
        }

        /// <summary>
        /// Writes the best score to the console, where the real plug-in opens its leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            scores.TryGetValue(board, out var score);
            Console.WriteLine($"leaderboard \"{board}\": best score {score}");
        }
    }

    internal class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }
    }

    internal class PlayGamesScore : IScore
    {
        public long value { get; set; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum LeaderboardStart { TopScores, PlayerCentered }

    public enum LeaderboardCollection { Public, Social }

    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public bool Valid;
        public IScore PlayerScore;
    }
}
