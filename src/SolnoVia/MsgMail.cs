/*
 * Protobuf contracts for mail: MsgMail carries one mail with an optional attachment (item id and
 * count, or money) and its flags, and MsgMailList wraps a list of them.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SolnoVia
{
    // 邮件（本项目自定：C→S MAIL，S→C MAIL MsgMailList；领取 C→S MAIL_SR / MAIL_CR MsgInt{邮件 id}）

    [ProtoContract]
    public class MsgMail
    {
        [ProtoMember(1)] public ulong mail_id;
        [ProtoMember(2)] public string title;
        [ProtoMember(3)] public string content;
        [ProtoMember(4)] public uint item_id;
        [ProtoMember(5)] public uint item_num;
        [ProtoMember(6)] public long money;
        [ProtoMember(7)] public bool is_private;   // 玩家邮件（否则系统邮件）
        [ProtoMember(8)] public bool is_notice;    // 公告，没有附件可领
        [ProtoMember(9)] public bool is_received;  // 附件已领取
    }

    [ProtoContract]
    public class MsgMailList
    {
        /// <summary>
        /// Starts empty, so a list message that carries no mails still yields an empty list rather
        /// than null.
        /// </summary>
        [ProtoMember(1)] public List<MsgMail> mails = new List<MsgMail>();
    }
}
