// Stand-in for the Bugly crash-report SDK (BuglyAgent, LogSeverity): logs instead of reporting.
using UnityEngine;

/// <summary>
/// Only LogInfo exists here; Bugly's own LogSeverity also has further levels such as LogWarning and
/// LogError.
/// </summary>
public enum LogSeverity { LogInfo }

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable) { Debug.Log("Bugly debug mode " + enable); }
    public static void ConfigDefault(string channel, string version, string user, long delay) { Debug.Log("Bugly channel " + channel + " user " + user); }
    public static void InitWithAppId(string appId) { Debug.Log("Bugly init " + appId); }
    public static void EnableExceptionHandler() { Debug.Log("Bugly exception handler on"); }
    public static void SetScene(int sceneId) { Debug.Log("Bugly scene " + sceneId); }
    public static void DebugLog(string tag, string format, params object[] args) { Debug.Log("Bugly " + tag + " " + string.Format(format, args)); }
    public static void PrintLog(LogSeverity level, string format, params object[] args) { Debug.Log("Bugly " + level + " " + string.Format(format, args)); }
}
