// Stand-in for the project's GetIdentertyControl, which reads the iPhone's battery level through the native side.
/// <summary>
/// iOS 电量。这里没有电池：返回空串，界面隐藏电量。
/// </summary>
public class GetIdentertyControl
{
    public static string GetBatteryPower()
    {
        return string.Empty;
    }
}
