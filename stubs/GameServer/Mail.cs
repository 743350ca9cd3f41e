// Stand-in for the game server: the mailbox (MAIL, MAIL_SR, MAIL_CR), kept in memory only.
using System;
using System.Collections.Generic;
using SolnoVia;

namespace GameServer
{
    public static class Mail
    {
        public const uint WELCOME_ROOM_CARDS = 5;                                      // 欢迎邮件带的房卡
        public static Dictionary<ulong, List<MsgMail>> Boxes = new Dictionary<ulong, List<MsgMail>>();   // pid → 邮箱
        static ulong mNextMailId = 1;

        public static void Register()
        {
            Server.Commands["MAIL"] = RevcRequestMail;
            Server.Commands["MAIL_SR"] = RevcSystemReward;
            Server.Commands["MAIL_CR"] = RevcCommonReward;
        }

        /// 玩家的邮箱，第一次打开时放一封带房卡的欢迎邮件
        public static List<MsgMail> GetBox(Account account)
        {
            List<MsgMail> box;
            if (!Boxes.TryGetValue(account.mPid, out box))
            {
                box = new List<MsgMail>();
                box.Add(new MsgMail
                {
                    mail_id = mNextMailId++,
                    title = "欢迎",
                    content = "欢迎来到比鸡麻将，送你几张房卡",
                    item_id = Account.ROOM_CARD,
                    item_num = WELCOME_ROOM_CARDS,
                });
                Boxes.Add(account.mPid, box);
            }
            return box;
        }

        // C→S MAIL，S→C MAIL MsgMailList{整个邮箱}
        static void RevcRequestMail(Session session, byte[] body)
        {
            MsgMailList list = new MsgMailList();
            list.mails.AddRange(GetBox(session.mAccount));
            session.Send("MAIL", list);
        }

        // C→S MAIL_SR MsgInt{系统邮件 id}：领取后删掉，回 ERR GET_ATTACHMENT_SUCC + id；找不到回 ERR DELETE_ATTACHMENT_FAIL + id
        static void RevcSystemReward(Session session, byte[] body)
        {
            ulong mailId = (ulong)Session.Read<MsgInt>(body).value;
            MsgMail mail = Claim(session.mAccount, mailId, false);
            if (mail != null)
            {
                GetBox(session.mAccount).Remove(mail);
            }
            TErrorType code = mail != null ? TErrorType.COMMON_MAIL_ERR_GET_ATTACHMENT_SUCC : TErrorType.COMMON_MAIL_ERR_DELETE_ATTACHMENT_FAIL;
            byte[] err = new byte[12];
            BitConverter.TryWriteBytes(new Span<byte>(err, 0, 4), (int)code);
            BitConverter.TryWriteBytes(new Span<byte>(err, 4, 8), mailId);
            session.Send("ERR", err);
        }

        // C→S MAIL_CR MsgInt{玩家邮件 id}：领取后标成已领，回 MAIL_CR MsgInt{id}
        static void RevcCommonReward(Session session, byte[] body)
        {
            MsgInt msg = Session.Read<MsgInt>(body);
            if (Claim(session.mAccount, (ulong)msg.value, true) != null)
            {
                session.Send("MAIL_CR", msg);
            }
        }

        /// 把附件加到账号上；邮件不存在、已领或没有附件时返回 null
        static MsgMail Claim(Account account, ulong mailId, bool isPrivate)
        {
            MsgMail mail = GetBox(account).Find(m => m.mail_id == mailId && m.is_private == isPrivate);
            if (mail == null || mail.is_notice || mail.is_received)
            {
                return null;
            }
            if (mail.item_id != 0)
            {
                ulong count;
                account.mItems.TryGetValue(mail.item_id, out count);
                account.mItems[mail.item_id] = count + mail.item_num;
            }
            account.mMoney += mail.money;
            mail.is_received = true;
            return mail;
        }
    }
}
