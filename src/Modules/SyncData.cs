/// <summary>
/// 和服务器同步的数据：道具校验和（ERR PAYSDK_CHECK_GEM 带来）
/// </summary>
public class SyncData : BaseObject
{
    /// <summary>
    /// Starts at 0 and is only stored here; whoever sets it decides its value.
    /// </summary>
    private uint mItemCheckSum = 0;

    public SyncData()
    {
        AutoRegisterToModuleManager = true;
    }

    public uint ItemCheckSum
    {
        get { return mItemCheckSum; }
        set { mItemCheckSum = value; }
    }
}
