/*
 * Caches other players' info by pid. A cache miss returns null and sends ROPI. The reply is stored
 * under its own pid, overwriting any earlier entry, and rebroadcast as a ROPI notification
 * carrying the info. Callers therefore retry or listen for that notification.
 */
using System.Collections.Generic;
using System.IO;
using Net;
using SolnoVia;

/// <summary>
/// 其他玩家的信息：没有缓存时向服务器要（ROPI），收到后发 ROPI 通知
/// </summary>
public class OtherPlayerModule : BaseObject
{
    private Dictionary<ulong, MsgPlayerInfo> mOtherPlayerDict = new Dictionary<ulong, MsgPlayerInfo>();

    public OtherPlayerModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        NetManager.GetInstance().AddCallback("ROPI", RevcOtherPlayerInfo);
        base.OnLoad();
    }

    /// <summary>
    /// 有缓存就返回；没有时返回 null 并向服务器要，收到后发 ROPI 通知
    /// </summary>
    public MsgPlayerInfo GetOtherPlayerData(ulong pid)
    {
        MsgPlayerInfo data;
        // No entry is removed in this class, so once a player's info is fetched, later calls
        // return it without asking the server.
        if (mOtherPlayerDict.TryGetValue(pid, out data))
        {
            return data;
        }
        MsgInt msg = new MsgInt();
        msg.value = (long)pid;
        NetManager.GetInstance().SendMsgToServer("ROPI", msg);
        return null;
    }

    //ROPI
    void RevcOtherPlayerInfo(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgPlayerInfo data = Game.Serial.Deserialize(stream, null, typeof(MsgPlayerInfo)) as MsgPlayerInfo;
        mOtherPlayerDict[data.pid] = data;
        Notification notify = new Notification("ROPI", this, data);
        notify.Send();
    }
}
