// Stand-in for the Unity engine's static services: Application, Time, Screen, Input, Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version = "1.0.0";
        public static int targetFrameRate = -1;
        public static string loadedLevelName = "";
        /// <summary>Set by Quit(); the player stand-in stops when it is true.</summary>
        public static bool isQuitting;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad at the end of this frame; the level starts empty.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Engine.LoadLevel(name);
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "biji-client");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The folder that holds Resources.</summary>
        public static string dataPath { get { return Path.GetDirectoryName(Resources.RootPath.TrimEnd('/', '\\')); } }

        public static void Quit() { isQuitting = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)mTime; } }
        public static int frameCount { get; private set; }
        static readonly System.Diagnostics.Stopwatch mClock = System.Diagnostics.Stopwatch.StartNew();

        static double mLastFrame, mTime;

        /// <summary>One frame of game time: the clock's time since the last frame, at most a third of a second as in Unity (maximumDeltaTime).</summary>
        internal static void Advance()
        {
            double now = mClock.Elapsed.TotalSeconds, step = Math.Min(now - mLastFrame, 1.0 / 3);
            mLastFrame = now;
            // summed in double: a float time loses the step of a very short frame
            mTime += step;
            deltaTime = (float)step;
            frameCount++;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Input
    {
        /// <summary>The pointer; the player stand-in sets it before a touch.</summary>
        public static Vector3 mousePosition;
        public static readonly LocationService location = new LocationService();
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    /// <summary>The device's GPS: the machine has none, so the user has not enabled it and it never runs.</summary>
    public class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start() { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
