/*
 * Parses the Config/ClientConfig XML resource into the shared ClientConfig instance. The result is
 * a set of keyed tables (document, name, effect and score strings, audio ids, descriptions, room
 * titles, gift animation settings and card audio) plus single settings objects for GM access,
 * remote logging, image, share ids, private rooms and shop requests. The small classes at the top
 * are those settings records. Load clears the keyed tables, then passes every element of the
 * resources node to each parser, which acts only on its own element name. The settings objects are
 * never recreated: their fields are overwritten whenever their element appears, so the last such
 * element wins and an absent one leaves earlier values in place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

/// <summary>
/// isCanOpenGMGUI is an integer flag from the gm row; 1 makes Game load GMModule.
/// </summary>
public class GMData
{
    public int isCanOpenGMGUI = 0;
}
/// <summary>
/// 购买列表请求数据
/// </summary>
public class ShopRequestData
{
    /// <summary>
    /// Filled from the time attribute of shop_request; stays 0 when that element is absent.
    /// </summary>
    public int time = 0;
}

public class PrivateRoomData
{
    public int id;
    public int jinyuanzi_sub = 0;
    public int changkaitou_sub = 0;
}

public class ShareID
{
    /// <summary>
    /// Filled from the hall_id, mail_id, win_id and moneyless_id attributes of the ShareID element.
    /// </summary>
    public int hallID = 0;
    public int mailID = 0;
    public int winID = 0;
    public int moneylessID = 0;
}

public class ImageData
{
    public string name = string.Empty;
}

public class PlayerTitle
{
    /// <summary>
    /// GetPlayerTitle matches a score against Min and Max with both ends inclusive.
    /// </summary>
    public string GameType = string.Empty;
    public long Min = 0;
    public long Max = 0;
    public string Title = string.Empty;
}

public class GiftSpineData
{
    /// <summary>
    /// One record per game_type text, read from GiftSpine attributes of the same names.
    /// </summary>
    public float scale = 0.0f;
    public float speed = 0.0f;
    public float offset_x = 0.0f;
    public float offset_y = 0.0f;
    public float life_time = 0.0f;
}

public class MengCardAudio
{
    /// <summary>
    /// id is the lookup key; wuman and man are integers read straight from attributes of the same
    /// names.
    /// </summary>
    public int id = 0;
    public int wuman = 0;
    public int man = 0;
}

public class ClientConfig
{
    private Dictionary<int, string> mDictDocument = new Dictionary<int, string>();
    private Dictionary<int, string> mDictBonusSprite = new Dictionary<int, string>();
    /// <summary>
    /// A game type maps to a list of score bands that GetPlayerTitle searches in list order.
    /// </summary>
    private Dictionary<string, List<PlayerTitle>> mDictPlayerTitle = new Dictionary<string,List<PlayerTitle>>();
    private Dictionary<string, string> mDictGameTypeImage = new Dictionary<string, string>();
    private Dictionary<int, string> mDictNameString = new Dictionary<int, string>();
    private Dictionary<int, string> mDictEffectString = new Dictionary<int, string>();
    private Dictionary<string, int> mDictAudioInt = new Dictionary<string, int>();
    private Dictionary<int, string> mDicShowScore = new Dictionary<int, string>();
    //Gift
    private Dictionary<string, GiftSpineData> mDictGiftSpineData = new Dictionary<string, GiftSpineData>();
    private Dictionary<int, MengCardAudio> mDicMengCard = new Dictionary<int, MengCardAudio>();
    private Dictionary<string, string> mDicDes = new Dictionary<string, string>();

    /// <summary>
    /// These objects live as long as the instance; the getters hand out the same objects, so
    /// callers see values written by a later Load.
    /// </summary>
    private GMData mGMData = new GMData();
    private RemoteLogData mRemoteLogData = new RemoteLogData();
    private ImageData mImageData = new ImageData();
    private ShareID mShareID = new ShareID();
    private PrivateRoomData mPrivateRoomData = new PrivateRoomData();
    private ShopRequestData mShopRequestData = new ShopRequestData();

    private Dictionary<int, string> mDicCreatRoomTitle = new Dictionary<int, string>();
    static ClientConfig mInst = null;
    /// <summary>
    /// Created on first access and shared by every caller afterwards.
    /// </summary>
    public static ClientConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new ClientConfig();
            }
            return mInst;
        }
    }

    public PrivateRoomData GetPrivateRoomData()
    {
        return mPrivateRoomData;
    }

    /// <summary>
    /// Returns null when no GiftSpine element had this game_type; the lookup matches the text
    /// exactly, including case.
    /// </summary>
    public GiftSpineData GetGiftSpineData(string str)
    {
        if(mDictGiftSpineData.ContainsKey(str))
        {
            return mDictGiftSpineData[str];
        }
        return null;
    }

    /// <summary>
    /// Unknown ids give the placeholder 未知, never null.
    /// </summary>
    public string GetNameString(int id)
    {
        if (mDictNameString.ContainsKey(id))
        {
            return mDictNameString[id];
        }
        return "未知";
    }

    public string GetEffectString(int id)
    {
        if (mDictEffectString.ContainsKey(id))
        {
            return mDictEffectString[id];
        }
        return "未知";
    }

    /// <summary>
    /// -1 marks a missing key, so a configured id of 0 stays distinguishable.
    /// </summary>
    public int GetAudioID(string key)
    {
        if (mDictAudioInt.ContainsKey(key))
        {
            return mDictAudioInt[key];
        }
        return -1;
    }
    
    public string GetDocString(int id)
    {
        if (!mDictDocument.ContainsKey(id))
        {
            return "未知";
        }
        return mDictDocument[id];
    }

    public string GetDesString(string roomType)
    {
        if (!mDicDes.ContainsKey(roomType))
        {
            return "未知";
        }
        return mDicDes[roomType];
    }

    public ShopRequestData GetShopRequestData()
    {
        return mShopRequestData;
    }

    /// <summary>
    /// Walks the bands for GameType in list order and returns the first whose range holds JiFen,
    /// both ends inclusive: with bands 0-99 and 100-499, a score of 100 gives the second title and
    /// -5 gives 未知. An unknown game type also gives 未知.
    /// </summary>
    public string GetPlayerTitle(string GameType,long JiFen)
    {
        if (!mDictPlayerTitle.ContainsKey(GameType))
        {
            return "未知";
        }
        List<PlayerTitle> PlayerTitleList = mDictPlayerTitle[GameType];
        int Tmp = PlayerTitleList.Count;
        for (int i = 0; i < Tmp; i++)
        {
            long Min = PlayerTitleList[i].Min;
            long Max = PlayerTitleList[i].Max;
            if (Min <= JiFen && Max >= JiFen)
            {
                return PlayerTitleList[i].Title;
            }
         }
        return "未知";
    }

    public string GetGameTypeSpriteName(string GameType)
    {
        if (!mDictGameTypeImage.ContainsKey(GameType))
        {
            return "未知";
        }
        return mDictGameTypeImage[GameType];
    }

    public MengCardAudio GetMengCardAudio(int id)
    {
        if (!mDicMengCard.ContainsKey(id))
        {
            return null;
        }
        return mDicMengCard[id];
    }

    /// <summary>
    /// Returns null for a missing id, unlike the string getters above that return 未知.
    /// </summary>
    public string GetBonusString(int id)
    {
        if (!mDictBonusSprite.ContainsKey(id))
        {
            return null;
        }
        return mDictBonusSprite[id];
    }

    /// <summary>
    /// Returns an empty string, not null, for an id with no score element.
    /// </summary>
    public string GetPrivateRoomScore(int Id)
    {
        if (!mDicShowScore.ContainsKey(Id))
        {
            return string.Empty;
        }
        return mDicShowScore[Id];
    }

    public GMData GetGMData()
    {
        return mGMData;
    }

    public RemoteLogData GetRemoteLogData()
    {
        return mRemoteLogData;
    }

    public ShareID GetShareID()
    {
        return mShareID;
    }

    public ImageData GetImageData()
    {
        return mImageData;
    }

    /// <summary>
    /// Returns an empty string for a room type with no title element.
    /// </summary>
    public string GetTitlePath(int roomType)
    {
        if (!mDicCreatRoomTitle.ContainsKey(roomType))
        {
            return string.Empty;
        }
        return mDicCreatRoomTitle[roomType];
    }

    /// <summary>
    /// 执行解析
    /// </summary>
    public void Load()
    {
        XmlDocument xDoc = StaticFunction.LoadXml("Config/ClientConfig");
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
        mDictDocument.Clear();
        mDictBonusSprite.Clear();
        mDictPlayerTitle.Clear();
        mDictGameTypeImage.Clear();
        mDictNameString.Clear();
        mDictEffectString.Clear();
        mDictGiftSpineData.Clear();
        mDictAudioInt.Clear();
		mDicShowScore.Clear();
        mDicMengCard.Clear();
        mDicDes.Clear();
        mDicCreatRoomTitle.Clear();

        // Steps over the first top-level node and reads the children of the node after it.
        root_node = root_node.NextSibling;
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            // Non-element nodes such as comments are skipped.
            XmlElement roomelem = xNodeList[i] as XmlElement;
            if (null == roomelem)
            {
                continue;
            }

            // The call order does not matter: each parser compares the element name with its own
            // name and returns unless they match, and no two parsers share a name.
            AnalysisDocument(roomelem);
            AnalyImageData(roomelem);
            AnalyGameTypeImage(roomelem);
            AnalyShareID(roomelem);
            AnalysisNameString(roomelem);
            AnalysisGiftSpineData(roomelem);
            AnalysisEffectString(roomelem);
            AnalysisAudioID(roomelem);
            AnalysisShopRequestData(roomelem);
            AnalysisPrivateRoomData(roomelem);
            AnalysisPrivateScore(roomelem);
            AnalysisMengCardAudio(roomelem);
            AnalysDes(roomelem);
            AnalysTitle(roomelem);
            AnalyGMData(roomelem);
            AnalyRemoteLogData(roomelem);
        }
    }

    //创建房间标题
    void AnalysTitle(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "title")
        {
            return;
        }
        // Keyed by the integer type attribute; a repeated type throws from Dictionary.Add and
        // stops the load.
        int type = Convert.ToInt32(rootNode.Attributes["type"].Value);
        string title = rootNode.Attributes["str"].Value;
        mDicCreatRoomTitle.Add(type, title);
    }
    //解析客户端购买数据请求
    void AnalysisShopRequestData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "shop_request")
        {
            return;
        }
        // Overwrites the single shared object, so the last shop_request element wins.
        mShopRequestData.time = Convert.ToInt32(rootNode.Attributes["time"].Value);
    }

    //解析游戏内效果text
    void AnalysisEffectString(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "effect")
        {
            return;
        }
        int id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        string str = rootNode.Attributes["str"].Value;
        mDictEffectString.Add(id, str);
    }

    //解析音效
    void AnalysisAudioID(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "audio")
        {
            return;
        }
        // The key is the attribute text, matched exactly, including case, by GetAudioID.
        string key = rootNode.Attributes["key"].Value;
        int audioid = Convert.ToInt32(rootNode.Attributes["value"].Value);
        mDictAudioInt.Add(key, audioid);
    }

    void AnalysisGiftSpineData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "GiftSpine")
        {
            return;
        }
        // Keyed by the game_type text; a second GiftSpine element for the same game type throws.
        string _Type = rootNode.Attributes["game_type"].Value;
        GiftSpineData GiftSpineData = new GiftSpineData();
        // float.Parse uses the invariant culture, so a value like "1.5" is read the same way on
        // every machine.
        GiftSpineData.scale = float.Parse(rootNode.Attributes["scale"].Value, CultureInfo.InvariantCulture);
        GiftSpineData.speed = float.Parse(rootNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
        GiftSpineData.offset_x = float.Parse(rootNode.Attributes["offset_x"].Value, CultureInfo.InvariantCulture);
        GiftSpineData.offset_y = float.Parse(rootNode.Attributes["offset_y"].Value, CultureInfo.InvariantCulture);
        GiftSpineData.life_time = float.Parse(rootNode.Attributes["life_time"].Value, CultureInfo.InvariantCulture);
        mDictGiftSpineData.Add(_Type, GiftSpineData);
    }

    //解析游戏名字
    void AnalysisNameString(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "name_string")
        {
            return;
        }
        int id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        string str = rootNode.Attributes["str"].Value;
        mDictNameString.Add(id, str);
    }

    void AnalysisDocument(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "doc")
        {
            return;
        }
        int id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        String str = rootNode.Attributes["str"].Value;
        mDictDocument.Add(id, str);
    }

    void AnalysDes(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return ;
        }
        if (rootNode.Name != "des")
        {
            return;
        }
        // Keyed by the roomType attribute text, which GetDesString matches exactly.
        string str = rootNode.Attributes["roomType"].Value;
        string desc = rootNode.Attributes["str"].Value;
        mDicDes.Add(str, desc);
    }

    //解析开启GM权限
    void AnalyGMData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "gm")
        {
            return;
        }
        // The bool attribute holds an integer, not true or false: "1" stores 1, and text such as
        // "true" throws FormatException.
        mGMData.isCanOpenGMGUI = Convert.ToInt32(rootNode.Attributes["bool"].Value);
    }

    //解析远程日志的地址
    void AnalyRemoteLogData(XmlElement rootNode)
    {
        // Load passes only non-null elements, so the name check alone is enough here.
        if (rootNode.Name != "remote_log")
        {
            return;
        }
        // host and port overwrite the shared RemoteLogData object each time a remote_log element
        // is read.
        mRemoteLogData.host = rootNode.Attributes["host"].Value;
        mRemoteLogData.port = Convert.ToInt32(rootNode.Attributes["port"].Value);
    }

    //解析率额创建房间的数据
    void AnalysisPrivateRoomData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "privateroom")
        {
            return;
        }
        // All three values overwrite the shared PrivateRoomData object, so a later privateroom
        // element replaces an earlier one.
        mPrivateRoomData.id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        mPrivateRoomData.jinyuanzi_sub = Convert.ToInt32(rootNode.Attributes["jinyuanzi_sub"].Value);
        mPrivateRoomData.changkaitou_sub = Convert.ToInt32(rootNode.Attributes["changkaitou_sub"].Value);
    }

    //解析私人得分显示
    void AnalysisPrivateScore(XmlElement roomNode)
    {
        if (null == roomNode)
        {
            return;
        }
        if (roomNode.Name != "score")
        {
            return;
        }
        // The score text is stored as written and returned by GetPrivateRoomScore.
        int id = Convert.ToInt32(roomNode.Attributes["id"].Value);
        string score = roomNode.Attributes["str"].Value;
        mDicShowScore.Add(id, score);
    }
    void AnalysisMengCardAudio(XmlElement roomNode)
    {
        if (null == roomNode)
        {
            return;
        }
        if (roomNode.Name != "meng_audio")
        {
            return;
        }
        // A repeated id throws from Dictionary.Add.
        MengCardAudio _MengCardAudio = new MengCardAudio();
        _MengCardAudio.id = Convert.ToInt32(roomNode.Attributes["id"].Value);
        _MengCardAudio.wuman = Convert.ToInt32(roomNode.Attributes["wuman"].Value);
        _MengCardAudio.man = Convert.ToInt32(roomNode.Attributes["man"].Value);
        mDicMengCard.Add(_MengCardAudio.id, _MengCardAudio);
    }
    void AnalyImageData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "image")
        {
            return;
        }
        // Only the name field is set, and the last image element wins.
        mImageData.name = rootNode.Attributes["name"].Value;
    }
    //解析GameType对应的小图片
    void AnalyGameTypeImage(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "gametype_image")
        {
            return;
        }
        // Keyed by the game_type text, which GetGameTypeSpriteName matches exactly.
        string type = rootNode.Attributes["game_type"].Value;
        string value = rootNode.Attributes["sprite_name"].Value;
        mDictGameTypeImage.Add(type, value);
    }

    //解析玩家称号
    void AnalyPlayerTitle(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "player_title")
        {
            return;
        }
        PlayerTitle _PlayerTitle = new PlayerTitle();
        string GameType = rootNode.Attributes["game_type"].Value;
        _PlayerTitle.GameType = GameType;
        _PlayerTitle.Title = rootNode.Attributes["str"].Value;
        _PlayerTitle.Min = Convert.ToInt32(rootNode.Attributes["min"].Value);
        _PlayerTitle.Max = Convert.ToInt32(rootNode.Attributes["max"].Value);
        if (mDictPlayerTitle.ContainsKey(GameType))
        {
            mDictPlayerTitle[GameType].Add(_PlayerTitle);
        }
        else
        {
            List<PlayerTitle> _PlayerTitleList = new List<PlayerTitle>();
            _PlayerTitleList.Add(_PlayerTitle);
            mDictPlayerTitle.Add(GameType, _PlayerTitleList);
        }
    }

    //解析玩家图片
    void AnalyBonusData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "bonus")
        {
            return;
        }
        int id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        string str = rootNode.Attributes["str"].Value;
        mDictBonusSprite.Add(id, str);
    }

    /// <summary>
    /// 分享ID解析
    /// </summary>
    void AnalyShareID(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "ShareID")
        {
            return;
        }
        // Each share id is overwritten in the single shared object; a non-integer attribute throws
        // FormatException.
        mShareID.hallID = Convert.ToInt32(rootNode.Attributes["hall_id"].Value);
        mShareID.mailID = Convert.ToInt32(rootNode.Attributes["mail_id"].Value);
        mShareID.winID = Convert.ToInt32(rootNode.Attributes["win_id"].Value);
        mShareID.moneylessID = Convert.ToInt32(rootNode.Attributes["moneyless_id"].Value);
    }
}
