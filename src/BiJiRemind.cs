/*
 * Listens for the server's CC_SGC message and, while the player is in a game, turns its
 * MsgRoleHostCount payload into notifications, opening BiJiRemindGUI when it is not already open.
 * OnLoad must run first, because it caches PlayerData and registers the callback;
 * SendCancelLimitStartGame sends the matching CC_CLR request.
 */
using SolnoVia;
using BiJi;
using Net;
using System.IO;

/// <summary>
/// 限时开始
/// </summary>
public class BiJiRemind : BaseObject
{
    public BiJiRemind()
    {
        AutoRegisterToModuleManager = true;

    }
    PlayerData mPlayerData = null;
    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule(typeof(PlayerData)) as PlayerData;
        NetManager.GetInstance().AddCallback("CC_SGC", RevcLimitStartGame);
        base.OnLoad();
    }
    protected override void OnRelease()
    {


        base.OnRelease();
    }
    /// <summary>
    /// 取消限时开始
    /// </summary>
    public void SendCancelLimitStartGame()
    {
        NetManager.GetInstance().SendMsgToServer("CC_CLR");
    }

    /// <summary>
    /// Drops the message unless both IsNiuNiuGameIng and GameIn hold. A window that is already open
    /// gets only MJ_SGRE; a window opened here also gets CC_SGC first.
    /// </summary>
    void RevcLimitStartGame(Message msg)
    {
        if (!mPlayerData.IsNiuNiuGameIng())
        {
            return;
        }
        if (!mPlayerData.GameIn)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgRoleHostCount)) as MsgRoleHostCount;
        bool lIsOPenState = UIManager.GetInstance().IsOPenState(EnumUIType.BiJiRemindGUI);
        if (lIsOPenState)
        {
            Notification notifi = new Notification("MJ_SGRE", this, data);
            notifi.Send();
        }
        else
        {
            UIManager.GetInstance().OpenUI(EnumUIType.BiJiRemindGUI);
            Notification notifi = new Notification("CC_SGC", this, data);
            notifi.Send();
            Notification notifi1 = new Notification("MJ_SGRE", this, data);
            notifi1.Send();
        }
        
    }
}
