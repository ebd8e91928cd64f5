// Stand-in for Unity's UnityEngine.SocialPlatforms: the leaderboard, score and user shapes that Social answers with.
using System;

namespace UnityEngine.SocialPlatforms
{
    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }

    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
    }
}
