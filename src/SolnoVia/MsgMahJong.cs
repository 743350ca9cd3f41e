/*
 * Contracts for the mahjong table. MsgMahJongRoom is the full room, with MsgMahJongPlayer entries
 * and their weaves as MsgCardData. Turn events such as discards, actions, flower replacement and
 * listening come as separate messages, and MsgShowDownCount carries each player's result. Card
 * values use the suit|point layout in the file comment. ProtoMember numbers are the wire tags and
 * must not change.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SolnoVia
{
    // 麻将：card = 花色|点数（0xF0 / 0x0F）

    [ProtoContract]
    public class MsgMahJongRoom
    {
        [ProtoMember(1)] public ulong room_id;
        [ProtoMember(2)] public string room_type;
        /// <summary>
        /// Decoded as TMahJongState, so it compares directly with the state constants. When the
        /// field is absent it reads as 0, the wait-start state.
        /// </summary>
        [ProtoMember(3)] public TMahJongState room_state;
        [ProtoMember(4)] public uint game_count;
        [ProtoMember(5)] public uint game_circle;
        [ProtoMember(6)] public ulong banker_id;
        [ProtoMember(7)] public ulong action_id;
        [ProtoMember(8)] public uint hui_card;
        [ProtoMember(9)] public uint send_card;
        [ProtoMember(10)] public uint surplus_hand_num;
        [ProtoMember(11)] public uint param1;
        [ProtoMember(12)] public uint base_flower;
        /// <summary>
        /// Each entry uses the suit|point layout, so card &amp; 0x0F is the point.
        /// </summary>
        [ProtoMember(13)] public List<uint> hand_card = new List<uint>();
        [ProtoMember(14)] public List<MsgMahJongPlayer> player_list = new List<MsgMahJongPlayer>();
        [ProtoMember(15)] public MsgMahJongPrivateRoom private_room;
    }

    [ProtoContract]
    public class MsgMahJongPlayer
    {
        [ProtoMember(1)] public MsgPlayerInfo player_info;
        /// <summary>
        /// Bits from TMahJongRoleState; for example, 4 is trustee.
        /// </summary>
        [ProtoMember(2)] public uint state;
        /// <summary>
        /// TDirection has no 0 member, so an omitted td reads as an unnamed 0.
        /// </summary>
        [ProtoMember(3)] public TDirection td;
        [ProtoMember(4)] public uint hand_num;
        [ProtoMember(5)] public uint flower_num;
        [ProtoMember(6)] public uint CathCount;
        [ProtoMember(7)] public List<uint> river_card = new List<uint>();
        [ProtoMember(8)] public List<MsgCardData> weave_card = new List<MsgCardData>();
    }

    /// 一组牌：wik 是组合类型，barkind 是杠的类型
    [ProtoContract]
    public class MsgCardData
    {
        [ProtoMember(1)] public uint card;
        /// <summary>
        /// Bits from enumWeaveKind; one value may combine several kinds.
        /// </summary>
        [ProtoMember(2)] public uint wik;
        [ProtoMember(3)] public uint barkind;
        [ProtoMember(4)] public ulong srcid;
        [ProtoMember(5)] public ulong tarid;
    }

    [ProtoContract]
    public class MsgRoleScore
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public long score;
    }

    [ProtoContract]
    public class MsgWeaveCard
    {
        [ProtoMember(1)] public List<MsgCardData> carddata = new List<MsgCardData>();
        [ProtoMember(2)] public List<uint> hand_card = new List<uint>();
        [ProtoMember(3)] public uint hand_num;
        [ProtoMember(4)] public List<MsgRoleScore> role_score = new List<MsgRoleScore>();
    }

    [ProtoContract]
    public class MsgOutCard
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public uint card;
        [ProtoMember(3)] public int index;
        [ProtoMember(4)] public List<uint> listen_card = new List<uint>();
        [ProtoMember(5)] public List<MsgRoleScore> role_score = new List<MsgRoleScore>();
        /// <summary>
        /// Both lists pair a role id with a score, as in MsgRoleScore.
        /// </summary>
        [ProtoMember(6)] public List<MsgRoleScore> amerce = new List<MsgRoleScore>();
    }

    [ProtoContract]
    public class MsgUserAction
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public uint card;
        [ProtoMember(3)] public uint wik;
        [ProtoMember(4)] public List<uint> gang_card = new List<uint>();
        [ProtoMember(5)] public uint flower_bar_count;
        [ProtoMember(6)] public uint flower_num;
        [ProtoMember(7)] public uint surplus_hand_num;
        [ProtoMember(8)] public TMahJongState room_state;
    }

    [ProtoContract]
    public class MsgUserPower
    {
        [ProtoMember(1)] public uint handle_card;
        [ProtoMember(2)] public uint wik;
    }

    [ProtoContract]
    public class MsgUserOperate
    {
        [ProtoMember(1)] public uint wik;
        [ProtoMember(2)] public uint card;
    }

    [ProtoContract]
    public class MsgBones
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public List<uint> dotCoun = new List<uint>();
    }

    [ProtoContract]
    public class MsgMendFlower
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public uint flower_bar_count;
        [ProtoMember(3)] public uint surplus_hand_num;
    }

    [ProtoContract]
    public class MsgListen
    {
        [ProtoMember(1)] public ulong id;
        [ProtoMember(2)] public uint state;
    }

    [ProtoContract]
    public class MsgFlowerData
    {
        [ProtoMember(1)] public ulong roleid;
        [ProtoMember(2)] public List<uint> card = new List<uint>();
    }

    [ProtoContract]
    public class MsgFlowerList
    {
        [ProtoMember(1)] public List<MsgFlowerData> flower_list = new List<MsgFlowerData>();
    }

    [ProtoContract]
    public class MsgRoleCathecticCount
    {
        [ProtoMember(1)] public ulong role_id;
        [ProtoMember(2)] public uint cathectic_count;
    }

    [ProtoContract]
    public class MsgShowDownEvent
    {
        [ProtoMember(1)] public uint event_id;
        [ProtoMember(2)] public uint count;
    }

    [ProtoContract]
    public class MsgShowDown
    {
        [ProtoMember(1)] public ulong roleid;
        [ProtoMember(2)] public List<uint> hand_card = new List<uint>();
        [ProtoMember(3)] public uint hu_card;
        /// <summary>
        /// The nullable backing field separates "never set" from 0. protobuf-net writes hukind only
        /// while hukindSpecified is true.
        /// </summary>
        private uint? _hukind;
        [ProtoMember(4)]
        public uint hukind { get { return _hukind ?? 0; } set { _hukind = value; } }
        /// <summary>
        /// Setting true on an unset field stores 0, and setting false clears the field. Setting the
        /// value it already reports changes nothing: with _hukind at 5, true keeps 5 and false
        /// makes it null.
        /// </summary>
        public bool hukindSpecified { get { return _hukind != null; } set { if (value == (_hukind == null)) _hukind = value ? hukind : (uint?)null; } }
        [ProtoMember(5)] public long money;
        [ProtoMember(6)] public long pack_score;
        /// 8 = 假八
        [ProtoMember(7)] public uint hard_flower;
        /// <summary>
        /// One entry per event, pairing event_id with its count.
        /// </summary>
        [ProtoMember(8)] public List<MsgShowDownEvent> event_count = new List<MsgShowDownEvent>();
    }

    [ProtoContract]
    public class MsgShowDownCount
    {
        [ProtoMember(1)] public uint game_count;
        [ProtoMember(2)] public bool game_over;
        [ProtoMember(3)] public TMahJongState room_state;
        /// <summary>
        /// One MsgShowDown per role, keyed by roleid rather than by position.
        /// </summary>
        [ProtoMember(4)] public List<MsgShowDown> showdown_list = new List<MsgShowDown>();
    }
}
