/*
 * Keeps the player's mail in the local database and drives the mail UI from it. A MAIL list from
 * the server is written into the system or the common table by its private flag. Claims go out as
 * MAIL_CR or MAIL_SR, and a MAIL_CR reply marks the common mail as received in the database. Every
 * change ends in RefreshMail, which refreshes the UI and recomputes the hall red point from a
 * fresh database read. Reward claims also ask the backpack and player modules to fetch items and
 * money again.
 */
using System.Collections.Generic;
using System.IO;
using Net;
using SolnoVia;

/// <summary>
/// 邮件模块：服务器发来的邮件存进本地库（t_system_mail / t_common_mail），界面从库里读。
/// 系统邮件领取成功走 ERR COMMON_MAIL_ERR_GET_ATTACHMENT_SUCC（HandleCommonError → DeleteSystemMail），
/// 玩家邮件领取成功回 MAIL_CR。
/// </summary>
public class MailModule : BaseObject
{
    private PlayerData mPlayerData;

    public MailModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        // Fetched before the callbacks are registered, because every handler and query uses
        // mPlayerData.PID as the database key.
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        NetManager.GetInstance().AddCallback("MAIL", RevcMailList);
        NetManager.GetInstance().AddCallback("MAIL_CR", RevcCommonReward);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// 请求邮件列表
    /// </summary>
    public void SendRequestMail()
    {
        NetManager.GetInstance().SendMsgToServer("MAIL");
    }

    /// <summary>
    /// 领取玩家邮件的附件
    /// </summary>
    public void SendCommonReward(ulong mailId)
    {
        MsgInt msg = new MsgInt();
        msg.value = (long)mailId;
        NetManager.GetInstance().SendMsgToServer("MAIL_CR", msg);
    }

    /// <summary>
    /// 领取系统邮件的附件
    /// </summary>
    public void SendSystemReward(ulong mailId)
    {
        MsgInt msg = new MsgInt();
        msg.value = (long)mailId;
        NetManager.GetInstance().SendMsgToServer("MAIL_SR", msg);
    }

    /// <summary>
    /// 一键领取：每封有附件没领的邮件各发一次领取
    /// </summary>
    public void AllReceiveMail()
    {
        foreach (RecvMailData data in GetMailList())
        {
            // Uses the same test as IsShowRedPoint. Nothing changes locally here, so calling it
            // again before the replies arrive sends the same requests again.
            if (data.IsNoticeType() || !data.IsReward() || data.IsRevcState())
            {
                continue;
            }
            if (data.IsPrivateMail)
            {
                SendCommonReward(data.MailID);
            }
            else
            {
                SendSystemReward(data.MailID);
            }
        }
    }

    /// <summary>
    /// 本地删掉一封系统邮件（领取成功或服务器已没有这封）
    /// </summary>
    public void DeleteSystemMail(ulong mailId)
    {
        // The reward fields are read before the row is deleted, because afterwards the row can no
        // longer be found. An unknown id only leads to the delete and the refresh.
        foreach (RecvMailData recv in db.UnityDBCS.GetInstance().querySystemMail(mPlayerData.PID))
        {
            if (recv.MailID == mailId)
            {
                RefreshReward(recv);
            }
        }
        db.UnityDBCS.GetInstance().onDeleteSysteMail(mPlayerData.PID, mailId);
        RefreshMail(null);
    }

    /// <summary>
    /// 系统邮件在前，玩家邮件在后
    /// </summary>
    public List<RecvMailData> GetMailList()
    {
        // Rebuilt from two database queries on each call, so it matches what the handlers last
        // saved.
        List<RecvMailData> list = db.UnityDBCS.GetInstance().querySystemMail(mPlayerData.PID);
        list.AddRange(db.UnityDBCS.GetInstance().queryCommonMail(mPlayerData.PID));
        return list;
    }

    /// <summary>
    /// 有附件没领就显示红点
    /// </summary>
    public bool IsShowRedPoint()
    {
        foreach (RecvMailData data in GetMailList())
        {
            if (!data.IsNoticeType() && data.IsReward() && !data.IsRevcState())
            {
                return true;
            }
        }
        return false;
    }

    //MAIL：新邮件插进库（已有的插入失败，保留本地状态）
    void RevcMailList(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgMailList data = Game.Serial.Deserialize(stream, null, typeof(MsgMailList)) as MsgMailList;
        foreach (MsgMail mail in data.mails)
        {
            RecvMailData recv = new RecvMailData();
            recv.RoleID = mPlayerData.PID;
            recv.MailID = mail.mail_id;
            // Null text fields become empty strings before the row is saved.
            recv.Title = mail.title ?? string.Empty;
            recv.Rontent = mail.content ?? string.Empty;
            recv.ItemID = mail.item_id;
            recv.ItemNum = mail.item_num;
            recv.Money = mail.money;
            recv.IsPrivateMail = mail.is_private;
            recv.IsNotice = mail.is_notice;
            recv.IsRevc = mail.is_received;
            // The private flag picks the table. Private mail goes to the common table that MAIL_CR
            // updates, and the rest goes to the system table that DeleteSystemMail removes from.
            if (recv.IsPrivateMail)
            {
                db.UnityDBCS.GetInstance().onSaveCommonMail(recv);
            }
            else
            {
                db.UnityDBCS.GetInstance().onSaveSystemMail(recv);
            }
        }
        RefreshMail(null);
    }

    //MAIL_CR：玩家邮件附件已领
    void RevcCommonReward(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgInt data = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        // The id comes back as a long and is cast to ulong so it can be compared with the stored
        // MailID, the reverse of the cast in SendCommonReward.
        ulong mailId = (ulong)data.value;
        foreach (RecvMailData recv in db.UnityDBCS.GetInstance().queryCommonMail(mPlayerData.PID))
        {
            if (recv.MailID == mailId)
            {
                recv.IsRevc = true;
                db.UnityDBCS.GetInstance().onRefreshCommonMail(recv);
                RefreshReward(recv);
            }
        }
        // Passing the boxed id makes RefreshMail send REFFLAGUI for this one row instead of a full
        // refresh.
        RefreshMail(mailId);
    }

    /// <summary>
    /// 领到附件后重新要道具数量和金币
    /// </summary>
    private void RefreshReward(RecvMailData recv)
    {
        // An item id of 0 means there is no item attachment. Otherwise the backpack asks again for
        // that item, with the id narrowed to int.
        if (recv.ItemID != 0)
        {
            ModuleManager.Instance.GetModule<BackPackModule>().SendRefreshItem((int)recv.ItemID);
        }
        if (recv.Money > 0)
        {
            ModuleManager.Instance.GetModule<PlayerModule>().SendAskPlayerData();
        }
    }

    /// <summary>
    /// 刷新邮件界面和大厅红点；mailId 不为空时只隐藏那一行的领取按钮
    /// </summary>
    private void RefreshMail(object mailId)
    {
        // The notification name depends only on whether mailId is null. The red point is
        // recomputed afterwards from the database, so it reflects any save made just before.
        Notification notify = new Notification(mailId == null ? "REFGUI" : "REFFLAGUI", this, mailId);
        notify.Send();
        Notification redPoint = new Notification(IsShowRedPoint() ? "HALL_SHOW_MAIL_RED_POINT" : "HALL_HIDE_MAIL_RED_POINT", this, null);
        redPoint.Send();
    }
}
