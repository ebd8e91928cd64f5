// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): sign-in and leaderboards over the same
// local service as UnityEngine.Social. Authenticate signs the one local player in; ShowLeaderboardUI writes the
// board to the log and keeps it in lastShownLeaderboardId; LoadScores answers the local player's kept score.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return _instance; } }

        // The board that ShowLeaderboardUI showed last: "" for all boards, null if none was shown yet.
        public static string lastShownLeaderboardId { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            return _instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }

        public bool IsAuthenticated()
        {
            return Social.localUser.authenticated;
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: all leaderboards shown");
            lastShownLeaderboardId = "";
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("Play Games: leaderboard " + leaderboardId + " shown");
            lastShownLeaderboardId = leaderboardId;
        }

        // Answers the local player's entry of the board. Without a kept score the answer is not Valid.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            IScore[] scores = Social.RankedScores(leaderboardId);
            IScore playerScore = Array.Find(scores, s => s.userID == Social.localUser.id);
            callback(new LeaderboardScoreData(leaderboardId, playerScore));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { PlayerCentered }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public enum ResponseStatus { Success = 1, SuccessWithStale = 2 }

    public class LeaderboardScoreData
    {
        public bool Valid { get; private set; }
        public ResponseStatus Status { get; private set; }
        public string Title { get; private set; }
        public IScore PlayerScore { get; private set; }

        internal LeaderboardScoreData(string leaderboardId, IScore playerScore)
        {
            Valid = playerScore != null;
            Status = playerScore != null ? ResponseStatus.Success : default(ResponseStatus);
            Title = leaderboardId;
            PlayerScore = playerScore;
        }
    }
}
