/*
 * Sets up Bugly crash reporting. Awake logs the screen size. Start turns on debug mode, applies
 * default settings, initializes with an app ID, enables the exception handler and sets a scene
 * value.
 */
using UnityEngine;

public class UnityCrash : MonoBehaviour
{
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID";
    private const string BuglyAppIDForAndroid = "YOUR_BUGLY_ANDROID_APP_ID";

    void Awake()
    {
        BuglyAgent.DebugLog("UnityCrash.Awake()", "Screen: {0} x {1}", Screen.width, Screen.height);
    }

    void InitBuglySDK()
    {
        BuglyAgent.ConfigDebugMode(true);
        BuglyAgent.ConfigDefault("cymevel", null, "solnovia", 0);
        BuglyAgent.InitWithAppId(BuglyAppIDForAndroid);
        BuglyAgent.EnableExceptionHandler();
    }

    void Start()
    {
        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Demo Start()");
        InitBuglySDK();
        BuglyAgent.SetScene(3450);
    }
}
