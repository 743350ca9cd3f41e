/*
 * Keeps the latest settlement list received with the MJ_SD notification, so settlement views can
 * read entries by index. Each notification replaces the whole list reference rather than merging
 * into it. StartShowDownSound finds the local player's entry by PlayerData PID and plays one of
 * two sounds, chosen by the sign of money plus pack score.
 */
using System.Collections.Generic;
using SolnoVia;

/// <summary>
/// 麻将结算数据：收到 MJ_SD 时记下每个玩家的结算，结算界面从这里取
/// </summary>
public class ShowDownModule : BaseObject
{
    List<MsgShowDown> mShowDownlist = new List<MsgShowDown>();
    PlayerData mPlayerData = null;

    public ShowDownModule()
    {
        AutoRegisterToModuleManager = true;
    }

    public List<MsgShowDown> ShowDownlist
    {
        get { return mShowDownlist; }
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        // 模块比牌桌先注册，所以牌桌发 MJ_SW_DN 之前这里已经记下了
        MessageController.Instance.AddNotification("MJ_SD", NotifyShowDown);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("MJ_SD", NotifyShowDown);
        base.OnRelease();
    }

    private void NotifyShowDown(Notification notify)
    {
        if (notify == null || notify.Content == null)
        {
            return;
        }
        MsgShowDownCount showDown = notify.Content as MsgShowDownCount;
        if (showDown == null)
        {
            return;
        }
        // Holds the message's own list object, not a copy of it.
        mShowDownlist = showDown.showdown_list;
    }

    public MsgShowDown GetShowDown(int index)
    {
        // Out-of-range indexes return null instead of throwing; for example, index 4 with 4
        // entries gives null.
        if (index < 0 || index >= mShowDownlist.Count)
        {
            return null;
        }
        return mShowDownlist[index];
    }

    /// <summary>
    /// 本家输赢的音效：钱加包分不小于0算赢
    /// </summary>
    public void StartShowDownSound()
    {
        MsgShowDown self = mShowDownlist.Find(x => x.roleid == mPlayerData.PID);
        if (self == null)
        {
            return;
        }
        // For example, money -30 with pack score 30 sums to 0, which picks the first sound id.
        AudioManager.Instance.PlayGameAudio(self.money + self.pack_score >= 0 ? 10002006 : 10002007);
    }
}
