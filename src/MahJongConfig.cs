/*
 * Loads mahjong table settings from the Config/game_config XML resource into static tables that
 * all code shares. The lazily created instance serves Load and the room, seat-count, common,
 * state-time and showdown getters; static getters serve the rest. Load clears every table, resets
 * the common data to null, then passes each element of the resources node to all eight parsers.
 * Most parsers read fixed attributes, but the mahjong_* elements are copied into data objects by
 * reflection, matching attribute names to field names. Prefab and CP elements also load
 * GameObjects through Resources.Load, and Prefab children fill the seat table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using SolnoVia;

public class FaPaiTime
{
    /// <summary>
    /// Parsed from the time attribute of a faPai element using the invariant culture.
    /// </summary>
    public float mTime = 0.0f;
}

public class MahJongConfig
{
    //开牌的时间设置
	public static float		OPEN_MAHJONG_TIME = 0.5f;
    public static int       CreateID = 0;
    //座位信息
    public static Dictionary<int, SeatData> mDictSeatDefine = new Dictionary<int, SeatData>();
    /// <summary>
    /// Keyed by the back texture name; a duplicate is logged and skipped.
    /// </summary>
    public static Dictionary<string, MahjongNormalBack> mDictNormalBackTexture = new Dictionary<string, MahjongNormalBack>();
    /// <summary>
    /// Both prefab tables are keyed "Game_CPU": Game 3 with CPU 1 gives "3_1".
    /// </summary>
    public static Dictionary<string, GameObject> mDictFabFMahjong = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> mDictFabFPlayerMahjong = new Dictionary<string, GameObject>();
    public static Dictionary<int, string> mDictMJMultiples = new Dictionary<int, string>();
    /// <summary>
    /// gametype maps to a table of act text to audio id, with one inner table per SeatAudio
    /// element.
    /// </summary>
    public static Dictionary<int, Dictionary<string, int>> mDicAudioGroup = new Dictionary<int, Dictionary<string, int>>();
    public static Dictionary<int, FaPaiTime> mDicFaPaiTime = new Dictionary<int, FaPaiTime>();
    /// <summary>
    /// Keyed by the name attribute of each hu element.
    /// </summary>
    public static Dictionary<string, HuType> mHuType = new Dictionary<string, HuType>();
    //房间、座位初始化、通用、状态时间、结算事件
    static Dictionary<string, MahJongRoomData> mDictRoomData = new Dictionary<string, MahJongRoomData>();
    /// <summary>
    /// Keyed by the seats field that reflection fills from each mahjong_init element.
    /// </summary>
    static Dictionary<int, MahJongInitData> mDictInitData = new Dictionary<int, MahJongInitData>();
    /// <summary>
    /// Stays null until a mahjong_common element is parsed; Load resets it, so a file without one
    /// leaves it null, and with several the last one wins.
    /// </summary>
    static MahJongCommonData mCommonData = null;
    /// <summary>
    /// Keyed by the enum value parsed from the state attribute.
    /// </summary>
    static Dictionary<TMahJongState, MahJongStateTime> mDictStateTime = new Dictionary<TMahJongState, MahJongStateTime>();
    /// <summary>
    /// Keyed by the val field that reflection fills from each mahjong_showdown_event element.
    /// </summary>
    static Dictionary<uint, MahJongShowDownEvent> mDictShowDownEvent = new Dictionary<uint, MahJongShowDownEvent>();

    static MahJongConfig mInst = null;
    /// <summary>
    /// The instance has no fields of its own; every table is static, so instance and static getters
    /// read the same data.
    /// </summary>
    public static MahJongConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new MahJongConfig();
            }
            return mInst;
        }
    }

    /// <summary>
    /// Returns before clearing anything if the resource or its first node is missing, so the
    /// previous tables survive.
    /// </summary>
    public void Load()
    {
        XmlDocument xDoc = StaticFunction.LoadXml("Config/game_config");
        if (xDoc == null)
        {
            return;
        }

        XmlNode root_node = xDoc.FirstChild;
        if (root_node == null)
        {
            return;
        }
        //清理
        mDictSeatDefine.Clear();
        mDictNormalBackTexture.Clear();
        mDictFabFMahjong.Clear();
        mDictFabFPlayerMahjong.Clear();
        mDictMJMultiples.Clear();
        mDicFaPaiTime.Clear();
        mDicAudioGroup.Clear();
        mHuType.Clear();
        mDictRoomData.Clear();
        mDictInitData.Clear();
        mCommonData = null;
        mDictStateTime.Clear();
        mDictShowDownEvent.Clear();

        root_node = root_node.NextSibling; // resources
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            XmlElement roomelem = xNodeList[i] as XmlElement;
            if (null == roomelem)
            {
                continue;
            }
            // Each parser matches one element name that no other parser uses, so the call order
            // has no effect.
            AnalySeatAudio(roomelem);
            AnalyFaPaiTime(roomelem);
            AnalyHuType(roomelem);
            AnalyMJMultiples(roomelem);//额外倍数
            AnalysisResourcePrefabfilename(roomelem);
            AnalysisResourcePrefabPlayer(roomelem);

            AnalysisResourceBackship(roomelem);
            AnalysisMahJongData(roomelem);
        }
    }

    /// <summary>
    /// The null check comes first because Dictionary.ContainsKey throws ArgumentNullException on a
    /// null key.
    /// </summary>
    public MahJongRoomData GetMahJongRoomData(string room_type)
    {
        if (room_type == null || !mDictRoomData.ContainsKey(room_type))
        {
            return null;
        }
        return mDictRoomData[room_type];
    }

    /// <summary>
    /// Looked up by seat count; null when no mahjong_init element had that count.
    /// </summary>
    public MahJongInitData GetMahJongInitData(int seats)
    {
        if (!mDictInitData.ContainsKey(seats))
        {
            return null;
        }
        return mDictInitData[seats];
    }

    /// <summary>
    /// Can be null; see the reset in Load.
    /// </summary>
    public MahJongCommonData GetMahJongCommonData()
    {
        return mCommonData;
    }

    /// <summary>
    /// Returns the live static dictionary, which Load clears and refills.
    /// </summary>
    public Dictionary<uint, MahJongShowDownEvent> GetMahjongShowDownEventData()
    {
        return mDictShowDownEvent;
    }

    /// <summary>
    /// 状态倒计时(秒)；私人房(room_kind 1)取 private_room，其余取 free_room，没配置的状态为0
    /// </summary>
    public uint GetStateTime(TMahJongState state, string room_type)
    {
        if (!mDictStateTime.ContainsKey(state))
        {
            return 0;
        }
        // With free_room 10 and private_room 15 for a state, a room_type whose room_kind is 1 gets
        // 15, while any other kind, an unknown room_type or a null one gets 10.
        MahJongRoomData room = GetMahJongRoomData(room_type);
        return (room != null && room.room_kind == 1) ? mDictStateTime[state].private_room : mDictStateTime[state].free_room;
    }

    //解析麻将房间、座位、通用数据、状态时间、结算事件，属性名即字段名
    private static void AnalysisMahJongData(XmlElement rootNode)
    {
        // Each branch fills a new object from all of the element's attributes, then keys it by one
        // of that object's own fields, so the key is whatever that field holds after
        // AnalysisFields; a repeated key throws from Dictionary.Add.
        if (rootNode.Name == "mahjong_room")
        {
            MahJongRoomData data = new MahJongRoomData();
            AnalysisFields(data, rootNode);
            mDictRoomData.Add(data.room_type, data);
        }
        else if (rootNode.Name == "mahjong_init")
        {
            MahJongInitData data = new MahJongInitData();
            AnalysisFields(data, rootNode);
            mDictInitData.Add(data.seats, data);
        }
        else if (rootNode.Name == "mahjong_common")
        {
            mCommonData = new MahJongCommonData();
            AnalysisFields(mCommonData, rootNode);
        }
        else if (rootNode.Name == "mahjong_state_time")
        {
            MahJongStateTime data = new MahJongStateTime();
            AnalysisFields(data, rootNode);
            // state is parsed by enum member name, case-sensitively; a name that matches no
            // TMahJongState member throws ArgumentException, and a numeric string is taken as the
            // underlying value.
            mDictStateTime.Add((TMahJongState)Enum.Parse(typeof(TMahJongState), rootNode.Attributes["state"].Value), data);
        }
        else if (rootNode.Name == "mahjong_showdown_event")
        {
            MahJongShowDownEvent data = new MahJongShowDownEvent();
            AnalysisFields(data, rootNode);
            // The key is the uint val field, so GetMahjongShowDownEventData callers look entries
            // up by that number.
            mDictShowDownEvent.Add(data.val, data);
        }
    }

    //把属性写进同名字段；Vector2/Vector3 写成 "x,y" / "x,y,z"，没有同名字段的属性(如 state)跳过
    private static void AnalysisFields(object data, XmlElement rootNode)
    {
        foreach (XmlAttribute attr in rootNode.Attributes)
        {
            // GetField without binding flags finds public fields only, static or instance; private
            // fields and properties are never set.
            System.Reflection.FieldInfo field = data.GetType().GetField(attr.Name);
            if (field == null)
            {
                continue;
            }
            // The split runs for every attribute but is used only for vector fields: "1,2.5,0"
            // becomes Vector3(1, 2.5, 0). Fewer parts than the vector needs throws
            // IndexOutOfRangeException, and extra parts are ignored.
            string[] v = attr.Value.Split(',');
            if (field.FieldType == typeof(Vector3))
            {
                field.SetValue(data, new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture)));
            }
            else if (field.FieldType == typeof(Vector2))
            {
                field.SetValue(data, new Vector2(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture)));
            }
            else
            {
                // Other field types go through Convert.ChangeType with the invariant culture, so
                // "0.5" on a float field gives 0.5 on any machine and "abc" on an int field throws
                // FormatException.
                field.SetValue(data, Convert.ChangeType(attr.Value, field.FieldType, CultureInfo.InvariantCulture));
            }
        }
    }
    
    /// <summary>
    /// GameType ~ 发牌的时间
    /// </summary>
    public static Dictionary<int, FaPaiTime> GetDefineFaPaiTime()
    {
        // Keyed by the integer gametype attribute; returns the live table.
        return mDicFaPaiTime;
    }
    
    public static Dictionary<int, SeatData> GetDictSeatDefine()
    {
        return mDictSeatDefine;
    }

    public static Dictionary<string, MahjongNormalBack> GetNormalbacList()
    {
        return mDictNormalBackTexture;
    }

    //预置的麻将
    public static Dictionary<string, GameObject> GetFabmMahjong()
    {
        return mDictFabFMahjong;
    }

    //预置的小麻将
    public static Dictionary<string, GameObject> GetFabmPlayerMahjong()
    {
        return mDictFabFPlayerMahjong;
    }

    /// <summary>
    /// Returns an empty string for an index that has no extraMultiple element.
    /// </summary>
    public static string GetMahJongMultiples(int index)
    {
        if (!mDictMJMultiples.ContainsKey(index))
        {
            return "";
        }
        return mDictMJMultiples[index];
    }

    //解析发牌的时间
    private static void AnalyFaPaiTime(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "faPai")
        {
            return;
        }
        FaPaiTime tf = new FaPaiTime();
        int gametype = Convert.ToInt32(rootNode.Attributes["gametype"].Value);
        tf.mTime = float.Parse(rootNode.Attributes["time"].Value, CultureInfo.InvariantCulture);
        // A repeated gametype is logged and the first time kept, whereas most tables here throw on
        // a repeat.
        if (!mDicFaPaiTime.ContainsKey(gametype))
        {
            mDicFaPaiTime.Add(gametype, tf);
        }
        else
        {
            Debug.LogError("GameType已经存在："+gametype);
        }
    }
 
    private static void AnalyHuType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if(rootNode.Name != "hu" )
        {
            return;
        }
        HuType handtype = new HuType();
        handtype.name = rootNode.Attributes["name"].Value;
        handtype.id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        // The fan attribute is stored as Multiple.
        handtype.Multiple = Convert.ToInt32(rootNode.Attributes["fan"].Value);
        // Keyed by the name text; a repeated name throws from Dictionary.Add.
        mHuType.Add(handtype.name, handtype);
    }

    private static void AnalyMJMultiples(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if(rootNode.Name != "extraMultiple")
        {
            return;
        }
        int index = Convert.ToInt32(rootNode.Attributes["index"].Value);
        string name = rootNode.Attributes["name"].Value;
        mDictMJMultiples.Add(index, name);
    }

    //解析行为对应的音频
    private static void AnalySeatAudio(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "SeatAudio")
        {
            return;
        }
        int gametype = Convert.ToInt32(rootNode.Attributes["gametype"].Value);
        Dictionary<string, int> dicAudio = new Dictionary<string, int>();
        // foreach casts every child node to XmlElement, so a comment inside SeatAudio throws
        // InvalidCastException; each child needs act and id attributes.
        foreach (XmlElement info in rootNode.ChildNodes)
        {
            string key = info.Attributes["act"].Value;
            int value = Convert.ToInt32(info.Attributes["id"].Value);
            // A repeated act inside one SeatAudio element throws from Dictionary.Add.
            dicAudio.Add(key, value);
        }
        mDicAudioGroup.Add(gametype, dicAudio);
    }
    
    /// <summary>
    /// 解析预制的CPU的名字
    /// </summary>
    private static void AnalysisResourcePrefabfilename(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "Prefab")
        {
            return;
        }
        int GameType = Convert.ToInt32(rootNode.Attributes["Game"].Value);
        int CPU = Convert.ToInt32(rootNode.Attributes["CPU"].Value);
        string prefabfilename = rootNode.Attributes["name"].Value;
        // Each child element describes one seat: its position, angle, direction, second position
        // and index.
        foreach (XmlElement seatElem in rootNode.ChildNodes)
        {
            int seat = Convert.ToInt32(seatElem.Attributes["Seat"].Value);
            Vector3 pos = new Vector3(float.Parse(seatElem.Attributes["Pos_X"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Pos_Y"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Pos_Z"].Value, CultureInfo.InvariantCulture));
            Vector3 ang = new Vector3(float.Parse(seatElem.Attributes["Ang_X"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Ang_Y"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Ang_Z"].Value, CultureInfo.InvariantCulture));
            string Direction = seatElem.Attributes["Direction"].Value;
            Vector3 pos1 = new Vector3(float.Parse(seatElem.Attributes["Pos1_X"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Pos1_Y"].Value, CultureInfo.InvariantCulture), float.Parse(seatElem.Attributes["Pos1_Z"].Value, CultureInfo.InvariantCulture));
            int shit_index = Convert.ToInt32(seatElem.Attributes["ShitIndex"].Value);

            SeatData seatData = new SeatData();
            seatData.game_type = GameType;
            seatData.challeng_type = CPU;
            seatData.seat = seat;
            seatData.pos = pos;
            seatData.ang = ang;
            seatData.direction = Direction;
            seatData.pos1 = pos1;
            seatData.shit_index = shit_index;
            // Seats are keyed by seat number alone across all Prefab elements, so a seat number
            // repeated in another Prefab element is logged and the earlier entry kept, whatever
            // its game type or CPU.
            if (mDictSeatDefine.ContainsKey(seat))
            {
                Debug.LogError("已经存在該對麻將:"+seat);
            }
            else
            {
                mDictSeatDefine.Add(seatData.seat, seatData);
            }
        }
        // Game 2 with CPU 1 gives "2_1"; a second Prefab element with the same pair throws from
        // Dictionary.Add.
        string key = string.Format("{0}_{1}", GameType, CPU);
        // Resources.Load returns null when nothing is found at that path, and the null is still
        // stored under the key.
        GameObject obj = Resources.Load("Mahjong/" + prefabfilename) as GameObject;
        mDictFabFMahjong.Add(key, obj);
    }

    /// <summary>
    /// 预置麻将
    /// </summary>
    private static void AnalysisResourcePrefabPlayer(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "CP")
        {
            return;
        }
        int GameType = Convert.ToInt32(rootNode.Attributes["Game"].Value);
        int CPU = Convert.ToInt32(rootNode.Attributes["CPU"].Value);
        string ListOutmjprefab = rootNode.Attributes["name"].Value;
        string key = string.Format("{0}_{1}", GameType, CPU);
        // Same key form as the Prefab table; a missing resource is stored as null and a repeated
        // key throws.
        GameObject fprefab = Resources.Load("Mahjong/PlayerMahjong/"+ListOutmjprefab) as GameObject;
        mDictFabFPlayerMahjong.Add(key,fprefab);
    }

    /// <summary>
    /// 解析麻将默认背面资源,用于播报
    /// </summary>
    private static void AnalysisResourceBackship(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "CPBack")
        {
            return;
        }
        MahjongNormalBack normalback = new MahjongNormalBack();
        normalback.GameType = Convert.ToInt32(rootNode.Attributes["Game"].Value);
        normalback.CPU = Convert.ToInt32(rootNode.Attributes["CPU"].Value);
        normalback.normalbg = rootNode.Attributes["name"].Value;
        // Keyed by the name text; a repeat is logged and the earlier entry kept.
        if (!mDictNormalBackTexture.ContainsKey(rootNode.Attributes["name"].Value))
        {
            mDictNormalBackTexture.Add(normalback.normalbg, normalback);
        }
        else
        {
            Debug.LogError("重複的麻將背面資源 :" + normalback.normalbg);
        }
    }
}
