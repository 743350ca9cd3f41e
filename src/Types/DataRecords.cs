/*
 * Plain data holders for client-side records: mail, activity images, notices, marquee lines, chat
 * and mahjong config entries, gifts and bundles. All fields are public, and many strings start out
 * empty rather than null. RecvMailData adds three small queries over its own fields, and Gift has
 * a constructor that copies its five arguments.
 */
using UnityEngine;

/// 邮件（也是本地库 t_common_mail / t_system_mail 的行，键 RoleID+MailID）
public class RecvMailData
{
    public ulong RoleID;
    public ulong MailID;
    public string Title = string.Empty;
    public string Rontent = string.Empty;
    public uint ItemID;             // 附件道具
    public uint ItemNum;
    public long Money;              // 附件金币
    public bool IsPrivateMail;      // 玩家邮件；否则是系统邮件
    public bool IsNotice;           // 公告：没有领取按钮
    public bool IsRevc;             // 附件已领取

    public bool IsNoticeType()
    {
        return IsNotice;
    }

    /// <summary>
    /// An attachment exists when an item id is set or the money is positive. ItemID 0 with Money
    /// 500 counts as a reward; ItemID 0 with Money 0 or a negative amount does not. ItemNum is not
    /// checked, so an item id with a count of 0 still counts.
    /// </summary>
    public bool IsReward()
    {
        return ItemID != 0 || Money > 0;
    }

    public bool IsRevcState()
    {
        return IsRevc;
    }
}

/// 活动图片（本地库 t_notice 的行，键 name）
public class NoticeInfo
{
    public string name = string.Empty;
    /// <summary>
    /// MD5 and texture have no initializer, so on a new record both are null while name is empty.
    /// </summary>
    public string MD5;
    public Texture2D texture;
    public bool IsLoad;
}

/// 公告
public class NoticeData
{
    public string content = string.Empty;
}

/// 邀请
public class InviteData
{
    public string content = string.Empty;
}

/// 后台跑马灯（时间是服务器时间，秒）
public class HorceLampData
{
    public string Content = string.Empty;
    public string View = string.Empty;
    public long OpenTime;
    public long CloseTime;      // 0 = 不过期
    public long WaitTime;       // 两次播放的间隔
}

/// 跑马灯一条
public class PaoMaDengDate
{
    public ulong pid;
    public string content = string.Empty;
    public bool isSystem;
}

/// 玩家发的跑马灯
public class CommonPaoMaDengData : PaoMaDengDate
{
}

/// 系统跑马灯
public class SystemPaoMaDengData : PaoMaDengDate
{
}

/// 表情和语音（ChatConfig 的 face / voice）
public class ChatFace
{
    public int face_id;
    public string face_name;
    public string face_animation;
    public string name;
    public string name1;
    public int face_time;
    public int face_speed;
    public bool face_loop;
    public int face_man;
    public int face_wuman;
    public int face_man1;
    public int face_wuman1;
}

/// 语音音量段（ChatConfig 的 volume）
public class VolumeData
{
    public int value;
    public int min;
    public int max;
}

/// ChatConfig 的 change_text
public class ChangeText
{
    public int value;
    public string Chat;
}

/// 麻将桌的座位（MahJongConfig 的 Prefab/seat）
public class SeatData
{
    public int seat;
    public int game_type;
    public int challeng_type;
    public Vector3 pos;
    public Vector3 ang;
    public string direction;
    public Vector3 pos1;
    public int shit_index;
}

/// 胡牌类型（MahJongConfig 的 hu）
public class HuType
{
    public string name;
    public int id;
    public int Multiple;    // 番数
}

/// 麻将背面（MahJongConfig 的 CPBack）
public class MahjongNormalBack
{
    public int GameType;
    public int CPU;
    public string normalbg;
}

/// 送礼物：从 from 飞到 to
public class Gift
{
    public Vector3 from;
    public Vector3 to;
    public int ItemID;
    public ulong RecvPid;       // 收礼的人
    public string GameType;

    /// <summary>
    /// Vector3 is a struct, so from and to are stored as copies. Later changes to the caller's
    /// vectors do not alter the path recorded here.
    /// </summary>
    public Gift(Vector3 from, Vector3 to, int itemID, ulong recvPid, string gameType)
    {
        this.from = from;
        this.to = to;
        ItemID = itemID;
        RecvPid = recvPid;
        GameType = gameType;
    }
}

public class ItemSpend
{
}

public class MissionData
{
}

/// 资源包（本地库 t_bundle 的行，键 Name）
public class MTBundle
{
    public string Name = string.Empty;
}
