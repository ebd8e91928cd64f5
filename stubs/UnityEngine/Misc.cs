// Stand-in for Unity's small services: UnityEngine.Debug (the console), Input (keys the driver presses for one
// frame), KeyCode, Application (platform Android; Quit and OpenURL go to StandIn.Engine; persistentDataPath from
// PERSISTENT_DATA_PATH or ~/.local/share/game-save), RuntimePlatform, Screen (1080 x 1920), SleepTimeout,
// SystemInfo (fixed plain values), NPOTSupport, Profiler and the inspector attributes.
using System;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (!Engine.Quiet) Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            if (!Engine.Quiet) Console.Out.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        F = 102,
        J = 106,
        N = 110,
        V = 118,
    }

    public static class Input
    {
        // True during the one frame after the driver pressed the key (StandIn.Engine.PressKey).
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }

        // No pointer moves here: it rests at the centre of the screen.
        public static Vector3 mousePosition
        {
            get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-save");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        // The system browser's part: the address goes to the log and to Engine.OpenedUrls.
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
            Engine.OpenedUrls.Add(url);
        }
    }

    public static class Screen
    {
        private static int _sleepTimeout = SleepTimeout.SystemSetting;

        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }

        public static int sleepTimeout
        {
            get { return _sleepTimeout; }
            set { _sleepTimeout = value; }
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        internal const int SystemSetting = -2;
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2,
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static string processorType { get { return "Stand-in CPU"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0 (stand-in)"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int maxTextureSize { get { return 4096; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
    }

    public static class Profiler
    {
        private static int _max = 1000000;

        public static int maxNumberOfSamplesPerFrame
        {
            get { return _max; }
            set { _max = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
