/// <summary>
/// 接收平台传来的启动参数：从邀请链接进入时要加入的私人房间号
/// </summary>
public class MainCameraFunction
{
    /// <summary>
    /// Created on first access of Instance and then kept, so a value stored in mPrivateRoomID stays
    /// readable for any later caller.
    /// </summary>
    private static MainCameraFunction mInstance;
    public static MainCameraFunction Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MainCameraFunction();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 启动参数里的私人房间号，0 为没有
    /// </summary>
    public int mPrivateRoomID = 0;
}
