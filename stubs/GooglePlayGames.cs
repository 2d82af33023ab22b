// Stand-in for the Google Play Games plug-in, the game's sign-in, leaderboard and achievement
// service, which is not here. It holds only the members that LeaderBoard calls: it signs a local
// user in and out, records what is reported while the user is signed in and prints it, and in
// place of the service's screens prints what it has recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

    public class PlayGamesPlatform : ISocialPlatform {

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        // What the service holds: the best score per board, the progress per achievement and the
        // steps added to each incremental achievement.
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser => user;

        public static void Activate () {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
        }

        public void Authenticate (Action<bool> callback) {
            user.authenticated = true;
            Print("signed in");
            callback(true);
        }

        public void SignOut () {
            user.authenticated = false;
            Print("signed out");
        }

        public void ReportScore (long score, string board, Action<bool> callback) {
            if (user.authenticated) {
                if (!scores.TryGetValue(board, out long best) || score > best) {
                    scores[board] = score;
                }
                Print("score " + score + " to " + board + ", best " + scores[board]);
            }
            callback(user.authenticated);
        }

        public void ReportProgress (string achievementID, double value, Action<bool> callback) {
            if (user.authenticated) {
                progress[achievementID] = value;
                Print("progress " + value + "% on " + achievementID);
            }
            callback(user.authenticated);
        }

        public void IncrementAchievement (string achievementID, int stepsToAdd, Action<bool> callback) {
            if (user.authenticated) {
                steps[achievementID] = steps.GetValueOrDefault(achievementID) + stepsToAdd;
                Print("steps +" + stepsToAdd + " on " + achievementID + ", total " + steps[achievementID]);
            }
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI (string board) {
            Print("leaderboard " + board + ": " + (scores.TryGetValue(board, out long best) ? "best " + best : "no score"));
        }

        public void ShowAchievementsUI () {
            IEnumerable<string> shown = progress.Select(p => p.Key + " " + p.Value + "%")
                .Concat(steps.Select(s => s.Key + " " + s.Value + " steps"));
            Print("achievements: " + string.Join(", ", shown));
        }

        static void Print (string message) {
            Console.WriteLine("[Play Games] " + message);
        }

        class LocalUser : ILocalUser {
            public bool authenticated { get; set; }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame {

    // LeaderBoard names this namespace and uses nothing in it.
    public interface ISavedGameClient {
    }
}
