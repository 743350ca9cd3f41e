/*
 * Contracts used across games: one-value wrappers for a number, a flag or a string, private-room
 * creation and entry, fight records, and rooms opened for others. ProtoMember numbers are the wire
 * tags. The same field name can sit under different tags in different contracts, so bytes written
 * for one contract cannot be read as another.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SolnoVia
{
    // 通用消息

    [ProtoContract]
    public class MsgInt
    {
        /// <summary>
        /// Named MsgInt but holds a 64-bit long.
        /// </summary>
        [ProtoMember(1)] public long value;
    }

    [ProtoContract]
    public class MsgBool
    {
        [ProtoMember(1)] public bool val;
    }

    [ProtoContract]
    public class MsgString
    {
        [ProtoMember(1)] public string str;
    }

    [ProtoContract]
    public class MsgUpdateValue
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public int ext32_0;
        [ProtoMember(3)] public int ext32_1;
        [ProtoMember(4)] public string str_0;
    }

    [ProtoContract]
    public class MsgOtherInfo
    {
        [ProtoMember(1)] public uint info;
    }

    /// GPS 也用它：prize_pool = pid，room_type = "lat$lng"
    [ProtoContract]
    public class MsgPrizePool
    {
        /// <summary>
        /// For GPS, prize_pool carries the player id and room_type carries the coordinates as
        /// "lat$lng"; splitting on '$' gives the two parts.
        /// </summary>
        [ProtoMember(1)] public ulong prize_pool;
        [ProtoMember(2)] public string room_type;
    }

    [ProtoContract]
    public class MsgRoleState
    {
        [ProtoMember(1)] public ulong role_id;
        [ProtoMember(2)] public uint state;
    }

    [ProtoContract]
    public class MsgRoleStateCount
    {
        /// <summary>
        /// One entry per role, each pairing role_id with its state.
        /// </summary>
        [ProtoMember(1)] public List<MsgRoleState> role_state = new List<MsgRoleState>();
    }

    [ProtoContract]
    public class MsgChat
    {
        [ProtoMember(1)] public ulong pid;
        [ProtoMember(2)] public string text;
    }

    [ProtoContract]
    public class MsgTipItem
    {
        [ProtoMember(1)] public ulong item_id;
        [ProtoMember(2)] public uint store_id;
        [ProtoMember(3)] public uint template_id;
        [ProtoMember(4)] public int count;
        /// <summary>
        /// rec_pids can list several receivers for one item, so a single message covers them all.
        /// </summary>
        [ProtoMember(5)] public List<ulong> rec_pids = new List<ulong>();
    }

    [ProtoContract]
    public class MsgTipItemUpdate
    {
        [ProtoMember(1)] public ulong send_pid;
        [ProtoMember(2)] public List<ulong> rec_pids = new List<ulong>();
        [ProtoMember(3)] public uint template_id;
    }

    // 私人房

    [ProtoContract]
    public class MsgCreatePrivateRoom
    {
        /// <summary>
        /// The tags differ from MsgMahJongPrivateRoom. Here room_type is tag 1 and consume_id tag
        /// 2; there consume_id is tag 1 and room_type tag 4. The fields match, but one cannot be
        /// decoded as the other.
        /// </summary>
        [ProtoMember(1)] public string room_type;
        [ProtoMember(2)] public uint consume_id;
        [ProtoMember(3)] public uint score;
        /// <summary>
        /// Bits from TGameSpecialKind; for example, 0x2000 is game_special_kind_aapay.
        /// </summary>
        [ProtoMember(4)] public uint special_kind;
        [ProtoMember(5)] public List<MsgOtherInfo> other_info_kind = new List<MsgOtherInfo>();
    }

    [ProtoContract]
    public class MsgEnterPrivateRoom
    {
        [ProtoMember(1)] public ulong room_id;
        [ProtoMember(2)] public string app_name;
    }

    [ProtoContract]
    public class MsgEnterGame
    {
        [ProtoMember(1)] public string room_type;
    }

    /// 房间的私人房设置，麻将和比鸡的房间信息都用它
    [ProtoContract]
    public class MsgMahJongPrivateRoom
    {
        [ProtoMember(1)] public uint consume_id;
        [ProtoMember(2)] public uint score;
        [ProtoMember(3)] public uint special_kind;
        [ProtoMember(4)] public string room_type;
        [ProtoMember(5)] public List<MsgOtherInfo> other_info_kind = new List<MsgOtherInfo>();
    }

    // 战绩 / 代开房

    [ProtoContract]
    public class MsgFightingRecord
    {
        [ProtoMember(1)] public ulong record_id;
        [ProtoMember(2)] public ulong room_id;
        [ProtoMember(3)] public string room_type;
        [ProtoMember(4)] public uint time;
        /// JSON: {"info":[{"name","id","score","type"}]}
        [ProtoMember(5)] public string content;
    }

    [ProtoContract]
    public class MsgFightingRecordCount
    {
        [ProtoMember(1)] public List<MsgFightingRecord> recordlist = new List<MsgFightingRecord>();
    }

    /// <summary>
    /// Has no members, so each list entry decodes as an empty object.
    /// </summary>
    [ProtoContract]
    public class MsgRecordInfoNode
    {
    }

    [ProtoContract]
    public class MsgRecordInfoList
    {
        [ProtoMember(1)] public List<MsgRecordInfoNode> record_info_list = new List<MsgRecordInfoNode>();
    }

    [ProtoContract]
    public class MsgTempRoomPlayer
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public string usename;
    }

    [ProtoContract]
    public class MsgTempRoomInfo
    {
        /// <summary>
        /// A signed long here, while MsgEnterPrivateRoom uses ulong. Both are varints, so ids below
        /// 2^63 read the same either way.
        /// </summary>
        [ProtoMember(1)] public long room_id;
        [ProtoMember(2)] public string game_type;
        [ProtoMember(3)] public uint consume_id;
        [ProtoMember(4)] public uint game_count;
        [ProtoMember(5)] public uint game_time;
        [ProtoMember(6)] public List<MsgOtherInfo> other_info_kind = new List<MsgOtherInfo>();
        [ProtoMember(7)] public List<MsgTempRoomPlayer> player_info = new List<MsgTempRoomPlayer>();
    }

    [ProtoContract]
    public class MsgTempList
    {
        [ProtoMember(1)] public List<MsgTempRoomInfo> info = new List<MsgTempRoomInfo>();
    }
}
