/*
 * Loads player settings from the Config/PlayerInfo XML resource into a lazily created shared
 * instance. The data comprises range tables that map money, score and VIP level to a type id,
 * key-value tables, spine resource data, player settings and a table of icon and path names. Load
 * clears the tables, then passes every element of the resources node to all nine parsers, each
 * acting only on its own element names. The range lookups walk their lists in file order and
 * return the first row whose half-open Min..Max range holds the value. PlayerSet is reused and
 * only overwritten, and Load never touches the transition-scene flag.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using System.Globalization;

public class SpineResData
{
    /// <summary>
    /// Filled from a sexInfo element: res_name, scale (invariant culture), atlasname and
    /// mahjong_animpoint.
    /// </summary>
    public string del_name = string.Empty;
    public float del_scale = 0.0f;
    public int del_animpoint = 0;
    public string atlasname = "";
}

/// <summary>
/// 玩家设置
/// </summary>
public class PlayerSet
{
    /// <summary>
    /// Both values come from the user_set attributes of the same names; the last such element wins.
    /// </summary>
    public int del_ershou = 0;
    public int jinyuanzi_fanhui = 0;
}

public class PlayerMoneyType
{
    /// <summary>
    /// BunusType holds the type attribute text and IdType the bunusType number; for
    /// open_parivate_room rows, Min holds value, IdType holds key and Max stays 0.
    /// </summary>
    public string BunusType = string.Empty;
    public int Min = 0;
    public int Max = 0;
    public int IdType = 0;
}

public class PlayerConfig
{

    /// <summary>
    /// Money rows in file order, searched by GetGoldBonusType.
    /// </summary>
    private List<PlayerMoneyType> mListPlayerMoenyType = new List<PlayerMoneyType>();
    private List<PlayerMoneyType> mListPlayerJiFenType = new List<PlayerMoneyType>();
    private List<PlayerMoneyType> mListPlayerVipType = new List<PlayerMoneyType>();
    private List<PlayerMoneyType> mListPlayerOpenPrivateRoom = new List<PlayerMoneyType>();
    private Dictionary<int, List<PlayerMoneyType>> mDictPlayerOpenPrivateRoom = new Dictionary<int, List<PlayerMoneyType>>();
    private Dictionary<int, int> mDictJiFenDefine = new Dictionary<int, int>();
    private Dictionary<int, int> mDictVIPDefine = new Dictionary<int, int>();
    private Dictionary<int, SpineResData> mDictSpineRes = new Dictionary<int, SpineResData>();
    private Dictionary<string, string> mDictResString = new Dictionary<string, string>();   //性别、方位图标名等，键为 元素名+id

    //重连是否需要过度场景
    private bool mNeedLoadTransitionScene = true;
    /// <summary>
    /// Reused object, overwritten field by field by user_set elements and not reset by Load.
    /// </summary>
    private PlayerSet mPlayerSet = new PlayerSet();
    static PlayerConfig mInst = null;
    public static PlayerConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new PlayerConfig();
            }
            return mInst;
        }
    }

    /// <summary>
    /// 是否需要读取过度场景
    /// </summary>
    public bool NeeDloadTransitionScene
    {
        // Starts true and changes only through this setter; Load leaves it as is.
        set { mNeedLoadTransitionScene = value; }
        get { return mNeedLoadTransitionScene; }
    }

    public PlayerSet GetPlayerSet()
    {
        return mPlayerSet;
    }

    //获取通过资金得到的VIP
    public int GetGoldBonusType(int Money)
    {
        // Min is inclusive and Max exclusive: with rows 0-100 type 1 and 100-500 type 2, 99 gives
        // 1, 100 gives 2 and 500 gives 0, as does any value no row covers or an empty list.
        for (int i = 0, size = mListPlayerMoenyType.Count; i < size; i++)
        {
            if (mListPlayerMoenyType[i].Min <= Money && mListPlayerMoenyType[i].Max > Money)
            {
                return mListPlayerMoenyType[i].IdType;
            }
        }
        return 0;
    }

    //获取通过积分得到的段位
    public int GetScoreBonusType(int Score)
    {
        // Same half-open first-match rule over the scoreInfo rows.
        for (int i = 0, size = mListPlayerJiFenType.Count; i < size; i++)
        {
            if (mListPlayerJiFenType[i].Min <= Score && mListPlayerJiFenType[i].Max > Score)
            {
                return mListPlayerJiFenType[i].IdType;
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取玩家VIP等级
    /// </summary>
    public int GetVipDataType(int VipLv)
    {
        // Same half-open first-match rule over the vip rows.
        for (int i = 0, size = mListPlayerVipType.Count; i < size; i++)
        {
            if (mListPlayerVipType[i].Min <= VipLv && mListPlayerVipType[i].Max > VipLv)
            {
                return mListPlayerVipType[i].IdType;
            }
        }
        return 0;
    }

    /// <summary>
    /// 通过积分获得段位
    /// </summary>
    public int GetJiFenDefine(int Key)
    {
        // Uses the indexer directly, so a key with no scoreTypeInfo element throws
        // KeyNotFoundException instead of returning a default.
        return mDictJiFenDefine[Key];
    }

    public int GetVipDefine(int Key)
    {
        // A key with no vip_buns_rate element throws KeyNotFoundException.
        return mDictVIPDefine[Key];
    }

    //性别图标
    public string GetSexString(int sex)
    {
        // Builds the key from element name and number: sex 1 becomes "sex_string1", the key
        // AnalyResString stored for a sex_string element with id 1.
        return GetResString("sex_string" + sex);
    }

    //麻将方位图标(1东 2南 3西 4北)
    public string GetDirectString(int direct)
    {
        // direct 3 becomes "direct_string3"; an unconfigured value gives an empty string.
        return GetResString("direct_string" + direct);
    }

    //头像贴图路径
    public string GetHeadString(int id)
    {
        // Key "head_string" plus the id, built the same way as the sex and direction keys.
        return GetResString("head_string" + id);
    }

    string GetResString(string key)
    {
        // Returns an empty string, not null, for a missing key.
        if (!mDictResString.ContainsKey(key))
        {
            return string.Empty;
        }
        return mDictResString[key];
    }

    public void Load()
    {
        // Returns before clearing anything if the resource or its first node is missing.
        XmlDocument xDoc = StaticFunction.LoadXml("Config/PlayerInfo");
        if (xDoc == null)
        {
            return;
        }
        XmlNode root_node = xDoc.FirstChild;
        if (root_node == null)
        {
            return;
        }
        mDictSpineRes.Clear();
        mListPlayerMoenyType.Clear();
        mListPlayerJiFenType.Clear();
        mListPlayerVipType.Clear();
        mListPlayerOpenPrivateRoom.Clear();
        mDictPlayerOpenPrivateRoom.Clear();
        mDictJiFenDefine.Clear();
        mDictVIPDefine.Clear();
        mDictResString.Clear();

        root_node = root_node.NextSibling; // resources
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            XmlElement roomelem = xNodeList[i] as XmlElement;
            if (null == roomelem)
            {
                continue;
            }

            // Each parser matches element names that no other parser uses, so the call order has
            // no effect.
            AnalySpineData(roomelem);
            AnalyPlayerMoneyType(roomelem);
            AnalyPlayerJiFenType(roomelem);
            AnalyPlayerVipType(roomelem);
            AnalyPlayerOpenPrivateRoom(roomelem);
            AnalyPlayerJiFenTypeDefine(roomelem);
            AnalyPlayerVipTypeDefine(roomelem);
            AnalyPlayerSet(roomelem);
            AnalyResString(roomelem);
        }
    }

    //解析整体的Spine
    void AnalySpineData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "sexInfo")
        {
            return;
        }
        int Sex = Convert.ToInt32(rootNode.Attributes["type"].Value);
        SpineResData data = new SpineResData();
        data.del_name = rootNode.Attributes["res_name"].Value;
        // The scale is parsed with the invariant culture, so "0.8" reads the same on any machine.
        data.del_scale = float.Parse(rootNode.Attributes["scale"].Value, CultureInfo.InvariantCulture);
        data.atlasname = rootNode.Attributes["atlasname"].Value;
        data.del_animpoint = Convert.ToInt32(rootNode.Attributes["mahjong_animpoint"].Value);

        // Keyed by the type attribute; a repeated type throws from Dictionary.Add.
        mDictSpineRes.Add(Sex, data);
    }

    // 解析玩家类型,通过金币值来获得
    void AnalyPlayerMoneyType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "moneyInfo")
        {
            return;
        }
        PlayerMoneyType tr = new PlayerMoneyType();
        tr.Min = Convert.ToInt32(rootNode.Attributes["min"].Value);
        tr.Max = Convert.ToInt32(rootNode.Attributes["max"].Value);
        // The bunusType attribute goes to IdType, the number the range lookups return, and the
        // type attribute to the text field BunusType.
        tr.IdType = Convert.ToInt32(rootNode.Attributes["bunusType"].Value);
        tr.BunusType = rootNode.Attributes["type"].Value;
        mListPlayerMoenyType.Add(tr);
    }

    // 解析玩家类型,通过积分值来获得
    void AnalyPlayerJiFenType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "scoreInfo")
        {
            return;
        }
        PlayerMoneyType tr = new PlayerMoneyType();
        tr.Min = Convert.ToInt32(rootNode.Attributes["min"].Value);
        tr.Max = Convert.ToInt32(rootNode.Attributes["max"].Value);
        tr.IdType = Convert.ToInt32(rootNode.Attributes["bunusType"].Value);
        tr.BunusType = rootNode.Attributes["type"].Value;
        mListPlayerJiFenType.Add(tr);
    }

    void AnalyPlayerVipType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "vip")
        {
            return;
        }
        PlayerMoneyType _PlayerMoneyType = new PlayerMoneyType();
        _PlayerMoneyType.Min = Convert.ToInt32(rootNode.Attributes["min"].Value);
        _PlayerMoneyType.Max = Convert.ToInt32(rootNode.Attributes["max"].Value);
        _PlayerMoneyType.IdType = Convert.ToInt32(rootNode.Attributes["bunusType"].Value);
        _PlayerMoneyType.BunusType = rootNode.Attributes["type"].Value;
        mListPlayerVipType.Add(_PlayerMoneyType);
    }

    void AnalyPlayerOpenPrivateRoom(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "open_parivate_room")
        {
            return;
        }
        PlayerMoneyType _PlayerMoneyType = new PlayerMoneyType();
        // The value attribute is stored in Min and the key attribute in IdType.
        _PlayerMoneyType.Min = Convert.ToInt32(rootNode.Attributes["value"].Value);
        _PlayerMoneyType.IdType = Convert.ToInt32(rootNode.Attributes["key"].Value);
        _PlayerMoneyType.BunusType = rootNode.Attributes["type"].Value;
        mListPlayerOpenPrivateRoom.Add(_PlayerMoneyType);
    }

    /// <summary>
    /// 通过积分值来获取称呼
    /// </summary>
    void AnalyPlayerJiFenTypeDefine(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "scoreTypeInfo")
        {
            return;
        }
        int Key = Convert.ToInt32(rootNode.Attributes["key"].Value);
        int value = Convert.ToInt32(rootNode.Attributes["value"].Value);
        mDictJiFenDefine.Add(Key, value);
    }

    void AnalyPlayerVipTypeDefine(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "vip_buns_rate")
        {
            return;
        }
        int key = Convert.ToInt32(rootNode.Attributes["id"].Value);
        int value = Convert.ToInt32(rootNode.Attributes["rate"].Value);
        mDictVIPDefine.Add(key, value);
    }

    void AnalyPlayerSet(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "user_set")
        {
            return;
        }
        mPlayerSet.del_ershou = Convert.ToInt32(rootNode.Attributes["del_ershou"].Value);
        mPlayerSet.jinyuanzi_fanhui = Convert.ToInt32(rootNode.Attributes["jinyuanzi_fanhui"].Value);
    }

    //解析性别、方位、头像的资源名
    void AnalyResString(XmlElement rootNode)
    {
        // Three element names share one table; prefixing the element name to the id keeps equal
        // ids of different kinds apart, so sex_string 1 and head_string 1 become "sex_string1" and
        // "head_string1".
        if (rootNode.Name != "sex_string" && rootNode.Name != "direct_string" && rootNode.Name != "head_string")
        {
            return;
        }
        // A repeated name-and-id pair throws from Dictionary.Add.
        mDictResString.Add(rootNode.Name + rootNode.Attributes["id"].Value, rootNode.Attributes["str"].Value);
    }
}
