// Stand-in for Unity's UnityEngine.Social: a local sign-in and leaderboard service. One local player
// ("local-player") signs in when asked; ReportScore keeps the best score per board for the run, and LoadScores
// answers a board's kept scores, ranked (rank 1 = highest). GooglePlayGames.PlayGamesPlatform answers from the same.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _localUser = new LocalUser();
        private static readonly Dictionary<string, long> _bestScores = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return _localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!_bestScores.TryGetValue(board, out best) || score > best) _bestScores[board] = score;
            Debug.Log("Social: score " + score + " reported to " + board);
            if (callback != null) callback(true);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(RankedScores(leaderboardID));
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        // The board's kept scores, highest first, each with its rank. The one local player has at most one.
        internal static IScore[] RankedScores(string board)
        {
            long best;
            if (!_bestScores.TryGetValue(board, out best)) return new IScore[0];
            return new IScore[] { new Score(_localUser.id, best, 1) };
        }

        private class LocalUser : ILocalUser
        {
            public string id { get { return "local-player"; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) Debug.Log("Social: " + id + " signed in");
                authenticated = true;
                if (callback != null) callback(true);
            }
        }

        private class Score : IScore
        {
            public string userID { get; private set; }
            public long value { get; private set; }
            public string formattedValue { get { return value.ToString(); } }
            public int rank { get; private set; }

            public Score(string userID, long value, int rank)
            {
                this.userID = userID;
                this.value = value;
                this.rank = rank;
            }
        }

        private class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public Range range { get; set; }
        }
    }
}
