/*
 * Global static settings with defaults, read and written as plain public fields.
 */
using UnityEngine;

public class GameController {
    public static bool IsControlCamera = false;
    public static bool IsPrintDebugInfo = true;
    public static int GamePlatformIndex=1;
    public static bool IsCheckConfigUpdate = true;
}
