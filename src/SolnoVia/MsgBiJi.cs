/*
 * Message contracts for the 比鸡 game, read and written with protobuf-net attributes. Each
 * ProtoMember number is the field's tag on the wire and must match the peer. Field names can
 * change freely; tags and wire types cannot. Room snapshots, showdowns and card logs carry
 * MsgCCPlayer and MsgCCCardData, and a player's three lanes travel in MsgCCClientCardData.
 * Repeated fields start as empty lists, so a message with no entries decodes to an empty list
 * rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SolnoVia
{
    // 比鸡

    /// card = 花色|点数（0xF0 / 0x0F）
    [ProtoContract]
    public class MsgCCCardInfo
    {
        /// <summary>
        /// card &amp; 0xF0 gives the suit and card &amp; 0x0F the point; for example, 0x1A splits
        /// into 0x10 and 0x0A.
        /// </summary>
        [ProtoMember(1)] public uint card;
    }

    /// 结算时的一道牌
    [ProtoContract]
    public class MsgCCCardData
    {
        [ProtoMember(1)] public List<MsgCCCardInfo> card_info = new List<MsgCCCardInfo>();
        [ProtoMember(2)] public uint card_type;
        [ProtoMember(3)] public uint ranking;
        /// <summary>
        /// Signed so that a lane can carry a negative score. Protobuf writes a negative int32 as a
        /// ten-byte varint.
        /// </summary>
        [ProtoMember(4)] public int single_score;
    }

    [ProtoContract]
    public class MsgCCPlayer
    {
        [ProtoMember(1)] public MsgPlayerInfo player_base;
        /// TCCPlayerState 位
        [ProtoMember(2)] public uint state;
        [ProtoMember(3)] public List<MsgCCCardInfo> card_info = new List<MsgCCCardInfo>();
        [ProtoMember(4)] public List<MsgCCCardData> card_data = new List<MsgCCCardData>();
        /// <summary>
        /// long here, while MsgCCGameOverInfo uses int. Both are varints, so any value that fits in
        /// 32 bits decodes either way.
        /// </summary>
        [ProtoMember(5)] public long score;
        [ProtoMember(6)] public long show_down_score;
        [ProtoMember(7)] public long happy_score;
        /// TCC_HappyType 位
        [ProtoMember(8)] public uint happy_card_type;
        [ProtoMember(9)] public bool submit_card;
        [ProtoMember(10)] public bool giveup_card;
    }

    [ProtoContract]
    public class MsgCCRoomInfo
    {
        [ProtoMember(1)] public ulong room_id;
        [ProtoMember(2)] public TCCRoomState room_state;
        /// 当前状态已过的秒数
        [ProtoMember(3)] public uint state_time;
        [ProtoMember(4)] public ulong action_id;
        [ProtoMember(5)] public uint game_count;
        /// 顺序就是座位
        [ProtoMember(6)] public List<MsgCCPlayer> player_list = new List<MsgCCPlayer>();
        [ProtoMember(7)] public MsgMahJongPrivateRoom private_room;
    }

    [ProtoContract]
    public class MsgCCRoomShowDown
    {
        [ProtoMember(1)] public TCCRoomState room_state;
        [ProtoMember(2)] public uint game_count;
        [ProtoMember(3)] public List<MsgCCPlayer> player_list = new List<MsgCCPlayer>();
        [ProtoMember(4)] public uint time;
    }

    [ProtoContract]
    public class MsgCCGameOverInfo
    {
        [ProtoMember(1)] public ulong role_id;
        [ProtoMember(2)] public int all_score;
        [ProtoMember(3)] public int win_score;
        [ProtoMember(4)] public int fail_score;
        [ProtoMember(5)] public int happy_score;
    }

    [ProtoContract]
    public class MsgCCRoomGameOver
    {
        [ProtoMember(1)] public List<MsgCCGameOverInfo> over_info = new List<MsgCCGameOverInfo>();
    }

    [ProtoContract]
    public class MsgCCClientCardData
    {
        [ProtoMember(1)] public ulong role_id;
        /// <summary>
        /// front_card, middle_card and back_card each hold the cards of one lane, under tags 2 to
        /// 4.
        /// </summary>
        [ProtoMember(2)] public List<MsgCCCardInfo> front_card = new List<MsgCCCardInfo>();
        [ProtoMember(3)] public List<MsgCCCardInfo> middle_card = new List<MsgCCCardInfo>();
        [ProtoMember(4)] public List<MsgCCCardInfo> back_card = new List<MsgCCCardInfo>();
    }

    [ProtoContract]
    public class MsgCCGiveUpCardData
    {
        [ProtoMember(1)] public ulong role_id;
    }

    [ProtoContract]
    public class MsgCCPlayerCardLog
    {
        [ProtoMember(1)] public ulong action_id;
        [ProtoMember(2)] public List<MsgCCCardData> card_data = new List<MsgCCCardData>();
        [ProtoMember(3)] public bool giveup_card;
        [ProtoMember(4)] public uint happy_card_type;
        [ProtoMember(5)] public int score;
        [ProtoMember(6)] public int happy_score;
        [ProtoMember(7)] public int show_down_score;
    }

    [ProtoContract]
    public class MsgCCPlayerGameLog
    {
        /// <summary>
        /// Nesting runs from MsgCCPlayerAllGameLog, to one MsgCCPlayerGameLog per game, to one
        /// MsgCCPlayerCardLog per action_id.
        /// </summary>
        [ProtoMember(1)] public List<MsgCCPlayerCardLog> play_card_log = new List<MsgCCPlayerCardLog>();
    }

    [ProtoContract]
    public class MsgCCPlayerAllGameLog
    {
        [ProtoMember(1)] public List<MsgCCPlayerGameLog> play_game_log = new List<MsgCCPlayerGameLog>();
    }

    [ProtoContract]
    public class MsgRoleHost
    {
        [ProtoMember(1)] public uint host_id;
        [ProtoMember(2)] public ulong role_id;
    }

    [ProtoContract]
    public class MsgRoleHostCount
    {
        [ProtoMember(1)] public List<MsgRoleHost> host_list = new List<MsgRoleHost>();
        [ProtoMember(2)] public uint role_state;
    }

    [ProtoContract]
    public class MsgNNRCOutPour
    {
        [ProtoMember(1)] public uint outpour;
        [ProtoMember(2)] public ulong action_id;
    }

    /// <summary>
    /// Has no members, so it encodes to an empty body and skips every field when decoding.
    /// </summary>
    [ProtoContract]
    public class MsgGDYPoskerActon
    {
    }

    [ProtoContract]
    public class MsgGDYPoskerPlayer
    {
    }

    [ProtoContract]
    public class MsgGDYPoskerCardInfo
    {
        [ProtoMember(1)] public uint card;
    }

    [ProtoContract]
    public class MsgGDYPoskerUserOutCard
    {
        [ProtoMember(1)] public uint hand_count;
    }
}
