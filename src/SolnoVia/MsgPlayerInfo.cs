/*
 * Defines the player-info message so that one message can carry only some of its fields. Each
 * member keeps its value in a private field that may be null: a nullable number, or a string that
 * is null. While nothing is stored, the public property reads 0 or "", and the matching Specified
 * property reports and controls whether a value is stored. protobuf-net consults those Specified
 * properties to leave unstored members out. Reading a member off the wire goes through its setter,
 * which stores it. So after deserializing, the Specified flags show which fields the message
 * actually carried.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SolnoVia
{
    /// <summary>
    /// 玩家信息：每个字段有 xxxSpecified，部分更新只改收到的字段
    /// </summary>
    [ProtoContract]
    public class MsgPlayerInfo
    {
        /// <summary>
        /// Null means absent. Any stored value counts as present, zero included, so assigning pid =
        /// 0 marks the field present and a zero pid is written out.
        /// </summary>
        private ulong? _pid;
        [ProtoMember(1)]
        public ulong pid { get { return _pid ?? 0; } set { _pid = value; } }
        /// <summary>
        /// Only a change of state acts. Setting true on an absent field stores the getter's current
        /// value, which is 0. Setting false on a present field drops it. The other two cases do
        /// nothing. Example: after pid = 5, pidSpecified = true keeps 5, while pidSpecified = false
        /// clears it and pid then reads 0.
        /// </summary>
        public bool pidSpecified { get { return _pid != null; } set { if (value == (_pid == null)) _pid = value ? pid : (ulong?)null; } }

        private uint? _uid;
        [ProtoMember(2)]
        public uint uid { get { return _uid ?? 0; } set { _uid = value; } }
        public bool uidSpecified { get { return _uid != null; } set { if (value == (_uid == null)) _uid = value ? uid : (uint?)null; } }

        /// <summary>
        /// String members use null itself as the absent marker, so no nullable wrapper is needed;
        /// the getter hides the null by returning an empty string.
        /// </summary>
        private string _name;
        [ProtoMember(3)]
        public string name { get { return _name ?? ""; } set { _name = value; } }
        /// <summary>
        /// Setting this true on an absent name stores "", so an empty name is then written out.
        /// Assigning name = null makes the field absent again.
        /// </summary>
        public bool nameSpecified { get { return _name != null; } set { if (value == (_name == null)) _name = value ? name : null; } }

        private string _username;
        [ProtoMember(4)]
        public string username { get { return _username ?? ""; } set { _username = value; } }
        public bool usernameSpecified { get { return _username != null; } set { if (value == (_username == null)) _username = value ? username : null; } }

        private long? _money;
        [ProtoMember(5)]
        public long money { get { return _money ?? 0; } set { _money = value; } }
        public bool moneySpecified { get { return _money != null; } set { if (value == (_money == null)) _money = value ? money : (long?)null; } }

        private uint? _sex;
        [ProtoMember(6)]
        public uint sex { get { return _sex ?? 0; } set { _sex = value; } }
        public bool sexSpecified { get { return _sex != null; } set { if (value == (_sex == null)) _sex = value ? sex : (uint?)null; } }

        private uint? _level;
        [ProtoMember(7)]
        public uint level { get { return _level ?? 0; } set { _level = value; } }
        public bool levelSpecified { get { return _level != null; } set { if (value == (_level == null)) _level = value ? level : (uint?)null; } }

        private ulong? _exp;
        [ProtoMember(8)]
        public ulong exp { get { return _exp ?? 0; } set { _exp = value; } }
        public bool expSpecified { get { return _exp != null; } set { if (value == (_exp == null)) _exp = value ? exp : (ulong?)null; } }

        private ulong? _rmb;
        [ProtoMember(9)]
        public ulong rmb { get { return _rmb ?? 0; } set { _rmb = value; } }
        public bool rmbSpecified { get { return _rmb != null; } set { if (value == (_rmb == null)) _rmb = value ? rmb : (ulong?)null; } }

        private ulong? _safe_box;
        [ProtoMember(10)]
        public ulong safe_box { get { return _safe_box ?? 0; } set { _safe_box = value; } }
        public bool safe_boxSpecified { get { return _safe_box != null; } set { if (value == (_safe_box == null)) _safe_box = value ? safe_box : (ulong?)null; } }

        private uint? _last_ip;
        [ProtoMember(11)]
        public uint last_ip { get { return _last_ip ?? 0; } set { _last_ip = value; } }
        public bool last_ipSpecified { get { return _last_ip != null; } set { if (value == (_last_ip == null)) _last_ip = value ? last_ip : (uint?)null; } }

        private uint? _vip_time;
        [ProtoMember(12)]
        public uint vip_time { get { return _vip_time ?? 0; } set { _vip_time = value; } }
        public bool vip_timeSpecified { get { return _vip_time != null; } set { if (value == (_vip_time == null)) _vip_time = value ? vip_time : (uint?)null; } }

        private uint? _vip_level;
        [ProtoMember(13)]
        public uint vip_level { get { return _vip_level ?? 0; } set { _vip_level = value; } }
        public bool vip_levelSpecified { get { return _vip_level != null; } set { if (value == (_vip_level == null)) _vip_level = value ? vip_level : (uint?)null; } }

        private double? _vip_exp;
        [ProtoMember(14)]
        public double vip_exp { get { return _vip_exp ?? 0; } set { _vip_exp = value; } }
        public bool vip_expSpecified { get { return _vip_exp != null; } set { if (value == (_vip_exp == null)) _vip_exp = value ? vip_exp : (double?)null; } }

        private ulong? _flag_bit;
        [ProtoMember(15)]
        public ulong flag_bit { get { return _flag_bit ?? 0; } set { _flag_bit = value; } }
        public bool flag_bitSpecified { get { return _flag_bit != null; } set { if (value == (_flag_bit == null)) _flag_bit = value ? flag_bit : (ulong?)null; } }

        private uint? _channel_id;
        [ProtoMember(16)]
        public uint channel_id { get { return _channel_id ?? 0; } set { _channel_id = value; } }
        public bool channel_idSpecified { get { return _channel_id != null; } set { if (value == (_channel_id == null)) _channel_id = value ? channel_id : (uint?)null; } }

        private string _dynamic_msg;
        [ProtoMember(17)]
        public string dynamic_msg { get { return _dynamic_msg ?? ""; } set { _dynamic_msg = value; } }
        /// <summary>
        /// As with name, this string counts as present whenever it is non-null, even when it is
        /// empty.
        /// </summary>
        public bool dynamic_msgSpecified { get { return _dynamic_msg != null; } set { if (value == (_dynamic_msg == null)) _dynamic_msg = value ? dynamic_msg : null; } }

        private uint? _create_time;
        [ProtoMember(18)]
        public uint create_time { get { return _create_time ?? 0; } set { _create_time = value; } }
        public bool create_timeSpecified { get { return _create_time != null; } set { if (value == (_create_time == null)) _create_time = value ? create_time : (uint?)null; } }

        private uint? _head_portrait;
        [ProtoMember(19)]
        public uint head_portrait { get { return _head_portrait ?? 0; } set { _head_portrait = value; } }
        public bool head_portraitSpecified { get { return _head_portrait != null; } set { if (value == (_head_portrait == null)) _head_portrait = value ? head_portrait : (uint?)null; } }

        private uint? _get_bonus_count;
        [ProtoMember(20)]
        public uint get_bonus_count { get { return _get_bonus_count ?? 0; } set { _get_bonus_count = value; } }
        public bool get_bonus_countSpecified { get { return _get_bonus_count != null; } set { if (value == (_get_bonus_count == null)) _get_bonus_count = value ? get_bonus_count : (uint?)null; } }

        private uint? _reward_7day_time;
        [ProtoMember(21)]
        public uint reward_7day_time { get { return _reward_7day_time ?? 0; } set { _reward_7day_time = value; } }
        public bool reward_7day_timeSpecified { get { return _reward_7day_time != null; } set { if (value == (_reward_7day_time == null)) _reward_7day_time = value ? reward_7day_time : (uint?)null; } }

        private ulong? _checkin_7day_count;
        [ProtoMember(22)]
        public ulong checkin_7day_count { get { return _checkin_7day_count ?? 0; } set { _checkin_7day_count = value; } }
        public bool checkin_7day_countSpecified { get { return _checkin_7day_count != null; } set { if (value == (_checkin_7day_count == null)) _checkin_7day_count = value ? checkin_7day_count : (ulong?)null; } }

        private uint? _last_get_bonus_time;
        [ProtoMember(23)]
        public uint last_get_bonus_time { get { return _last_get_bonus_time ?? 0; } set { _last_get_bonus_time = value; } }
        public bool last_get_bonus_timeSpecified { get { return _last_get_bonus_time != null; } set { if (value == (_last_get_bonus_time == null)) _last_get_bonus_time = value ? last_get_bonus_time : (uint?)null; } }

        private uint? _like;
        [ProtoMember(24)]
        public uint like { get { return _like ?? 0; } set { _like = value; } }
        public bool likeSpecified { get { return _like != null; } set { if (value == (_like == null)) _like = value ? like : (uint?)null; } }

        /// <summary>
        /// Reading room_id on an absent field gives 0, the same as a stored 0. Code that must tell
        /// "not sent" from a real value has to check room_idSpecified.
        /// </summary>
        private ulong? _room_id;
        [ProtoMember(25)]
        public ulong room_id { get { return _room_id ?? 0; } set { _room_id = value; } }
        public bool room_idSpecified { get { return _room_id != null; } set { if (value == (_room_id == null)) _room_id = value ? room_id : (ulong?)null; } }

        /// <summary>
        /// This repeated member has no Specified companion. An empty list writes nothing, so a
        /// receiver cannot tell an empty list from one that was left out.
        /// </summary>
        [ProtoMember(26)]
        public List<MsgViewPlayersList> view_player_list = new List<MsgViewPlayersList>();
    }

    [ProtoContract]
    public class MsgViewPlayersList
    {
    }
}
