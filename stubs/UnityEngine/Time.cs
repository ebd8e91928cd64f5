// Stand-in for Unity's UnityEngine.Time. The driver (StandIn.Engine.Step) advances it by a fixed 1/60 s of
// unscaled time per frame, never from the wall clock, so runs repeat. Inside FixedUpdate, deltaTime is
// fixedDeltaTime, as in Unity.
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _time;
        internal static float _deltaTime;
        internal static float _unscaledDeltaTime;
        internal static float _realtimeSinceStartup;
        internal static float _timeScale = 1f;
        internal static float _fixedDeltaTime = 0.02f;

        public static float time { get { return _time; } }
        public static float deltaTime { get { return Engine.inFixedUpdate ? _fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return _realtimeSinceStartup; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
            set { _fixedDeltaTime = value; }
        }
    }
}
