// Stand-in for Google Play Games, the sign-in and leaderboard service: sign-in succeeds (a test
// may make the next ones fail), the best score is kept per leaderboard and achievements by id; the
// leaderboard and achievement screens print what they hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = PlayGamesPlatform.FailingSignIns <= 0;
            PlayGamesPlatform.FailingSignIns--;
            Console.WriteLine("[PlayGames] sign-in " + (authenticated ? "succeeded" : "failed"));
            if (callback != null) callback(authenticated);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        /// <summary>How many of the next sign-ins fail.</summary>
        public static int FailingSignIns;
        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesLocalUser _user = new PlayGamesLocalUser();
        public Dictionary<string, long> _bestScores = new Dictionary<string, long>();
        public Dictionary<string, double> _achievements = new Dictionary<string, double>();

        /// <summary>
        /// The configuration is ignored in this stub, while the real platform sets up its client
        /// from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return _user; } }

        public void SignOut() { _user.authenticated = false; }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = _user.authenticated;
            if (ok && (!_bestScores.ContainsKey(board) || _bestScores[board] < score)) _bestScores[board] = score;
            Console.WriteLine("[PlayGames] score " + score + " to " + board + (ok ? "" : " refused: signed out"));
            if (callback != null) callback(ok);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            bool ok = _user.authenticated;
            if (ok) _achievements[id] = progress;
            if (callback != null) callback(ok);
        }

        /// <summary>
        /// This stub only prints the best scores kept in memory, while the real platform opens its
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[PlayGames] leaderboard:" + (_bestScores.Count == 0 ? " empty" : ""));
            foreach (KeyValuePair<string, long> pair in _bestScores) Console.WriteLine("[PlayGames]   " + pair.Key + " best " + pair.Value);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[PlayGames] achievements:" + (_achievements.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, double> pair in _achievements) Console.WriteLine("[PlayGames]   " + pair.Key + " " + pair.Value + "%");
        }
    }
}
