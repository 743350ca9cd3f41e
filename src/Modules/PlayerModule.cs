/*
 * Wraps the player-info requests and keeps the reply in PlayerData. The three send methods only
 * send. The single PI handler deserializes the reply, saves it, sets getPlayerData and sends RSPI.
 * TABTPYE is only stored for the info UI.
 */
using System.IO;
using SolnoVia;

/// <summary>
/// 玩家信息：向服务器要（PI）、改性别（CS）、改昵称（CN），服务器都回 PI（MsgPlayerInfo），存进 PlayerData 后发 RSPI
/// </summary>
public class PlayerModule : BaseObject
{
    private PlayerData mPlayerData;
    private bool mGetPlayerData = false;
    private EnumPlayerDataTab mTabType = EnumPlayerDataTab.UserDate;

    public PlayerModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        Net.NetManager.GetInstance().AddCallback("PI", RevcPlayerData);
        base.OnLoad();
    }

    /// <summary>
    /// 收到过服务器的玩家信息
    /// </summary>
    public bool getPlayerData
    {
        get { return mGetPlayerData; }
    }

    /// <summary>
    /// 玩家信息界面打开的页签
    /// </summary>
    public EnumPlayerDataTab TABTPYE
    {
        get { return mTabType; }
        set { mTabType = value; }
    }

    public void SendAskPlayerData()
    {
        Net.NetManager.GetInstance().SendMsgToServer("PI");
    }

    public void SendChangeSex(int sex)
    {
        MsgInt msg = new MsgInt();
        msg.value = sex;
        Net.NetManager.GetInstance().SendMsgToServer("CS", msg);
    }

    /// <summary>
    /// 改昵称（HallGUI 用它把微信昵称告诉服务器）
    /// </summary>
    public void SendChangePhoto(string name)
    {
        MsgString msg = new MsgString();
        msg.str = name;
        Net.NetManager.GetInstance().SendMsgToServer("CN", msg);
    }

    /// <summary>
    /// 本地置上标志位（flag 是位序号）
    /// </summary>
    public void SetFlag(TPlayerFlagBit flag)
    {
        // flag is a bit index. For example, value 3 ORs in 1UL << 3 = 8 and leaves the other bits
        // alone. The change is local only; nothing is sent.
        mPlayerData.FLAGBIT |= 1UL << (int)flag;
    }

    private void RevcPlayerData(Net.Message msg)
    {
        MemoryStream ms = new MemoryStream(msg.ReadBytes());
        MsgPlayerInfo info = Game.Serial.Deserialize(ms, null, typeof(MsgPlayerInfo)) as MsgPlayerInfo;
        mPlayerData.SavePlayerData(info);
        // Set after the save, so RSPI listeners and getPlayerData both see the stored data.
        mGetPlayerData = true;
        Notification notify = new Notification("RSPI", this, null);
        notify.Send();
    }
}
