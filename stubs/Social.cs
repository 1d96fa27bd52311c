// Stand-in for the sign-in and leaderboard service behind UnityEngine.Social: a local user signs in
// at once, and the best score of each board is kept in memory while signed in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Social: local user signed in");
            callback(authenticated);
        }
    }

    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
        private static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        /// <summary>
        /// Keeps the score if it is the board's best; answers false when nobody is signed in.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                long best;
                boards[board] = boards.TryGetValue(board, out best) ? Math.Max(best, score) : score;
            }
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + (boards.Count == 0 ? "none" : string.Join(", ", boards.Select(b => b.Key + " " + b.Value))));
        }
    }
}
