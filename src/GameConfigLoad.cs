using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;
using MahJong;

public partial class GameConfig {
    /// <summary>
    /// Keyed by room_type and filled only from room_config elements. Dictionary.Add throws on a
    /// repeated key, so each room_type must appear once in the file or Load stops partway.
    /// </summary>
    private Dictionary<string, RoomData> mRoomData = new Dictionary<string, RoomData>();
    /// <summary>
    /// Keyed by game_type, with one GameData per distinct game_type. The first room_config of a
    /// type creates the entry and later rooms of that type only extend its roomList.
    /// </summary>
    private Dictionary<string, GameData> mGameData = new Dictionary<string, GameData>();
    /// <summary>
    /// Holds the same GameData objects as mGameData, but in the order each game_type first appears
    /// in the file, which the dictionary does not guarantee.
    /// </summary>
    List<GameData> mGameList = new List<GameData>();  //游戏列表

    /// <summary>
    /// These single data objects are created once and never replaced. Load overwrites their fields
    /// in place, so a reference taken from a getter before a reload sees the new values afterwards.
    /// </summary>
    MailData mMailData = new MailData();

    FriendNumData mFriendNumData = new FriendNumData();

    BonusData mBonusData = new BonusData();

    SafeSaveMoneyData mSafeSaveMoneyData = new SafeSaveMoneyData();

    InputData mInputData = new InputData();

    Formula mFormula = new Formula();

    CoolingsData mCoolingData = new CoolingsData();

    VisitorData mVisitorData = new VisitorData();

    BackpackData mBackpackData = new BackpackData();

    GameUrlData mGameUrl = new GameUrlData();

    SMSData mSMSData = new SMSData();

    AlipayData mAlipayData = new AlipayData();

    PaoMaDengShowData mPMDShowData = new PaoMaDengShowData();
    JiFenClearData mJiFenClearData = new JiFenClearData();

    /// <summary>
    /// Public as well as returned by GetVipPlusData, and both give the same object.
    /// </summary>
    public VipPlusData mVipPlusData = new VipPlusData();

    #region Property
    /// <summary>
    /// Created lazily on first access and never replaced. Creating it reads no file, so the getters
    /// hold only default values until Load has run.
    /// </summary>
    private static GameConfig mInst = null;
    public static GameConfig Instance {
        get {
            if (mInst == null) {
                mInst = new GameConfig();
            }
            return mInst;
        }
    }
    #endregion

    #region PublicFunc
    //获取游戏网址数据
    public GameUrlData GetGameUrl() {
        return mGameUrl;
    }
    //获取游戏数据
    public GameData GetGameConfig(string game_type) {
        // An unknown game_type gives null rather than an exception, so callers must check the
        // result.
        if (!mGameData.ContainsKey(game_type)) {
            return null;
        }

        return mGameData[game_type];
    }

    //获取房间配置
    public RoomData GetRoomConfig(string room_type) {
        // Follows the same null-on-miss rule as GetGameConfig, keyed by the room_type attribute of
        // room_config.
        if (!mRoomData.ContainsKey(room_type)) {
            return null;
        }

        return mRoomData[room_type];
    }
    //获取救济金数据
    public BonusData GetBonusData() {
        return mBonusData;
    }
    //获取vip数据
    public VipPlusData GetVipPlusData() {
        return mVipPlusData;
    }
    //获取访客数据
    public VisitorData GetVisitorData() {
        return mVisitorData;
    }
    //获取背包数据
    public BackpackData GetBackpackData() {
        return mBackpackData;
    }
    //获取输入数据
    public InputData GetInputData() {
        return mInputData;
    }
    //获取冷却时间
    public CoolingsData GetCoolingData() {
        return mCoolingData;
    }
    //获取保险箱数据
    public SafeSaveMoneyData GetSafeSaveMoneyData() {
        return mSafeSaveMoneyData;
    }
    //获取短信验证数据
    public SMSData GetSMSData()
    {
        return mSMSData;
    }
    //获取支付宝数据
    public AlipayData GetAlipayData() {
        return mAlipayData;
    }
    //获取游戏列表
    public List<GameData> GetGameList() {
        // Returns the live list, not a copy, so callers share it and see it emptied and refilled
        // by a later Load.
        return mGameList;
    }
    //获取邮件数据
    public MailData GetMailData() {
        return mMailData;
    }

    public FriendNumData GetFriendNumData()
    {
        return mFriendNumData;
    }

    public JiFenClearData GetJiFenClearData()
    {
        return mJiFenClearData;
    }
    public Formula GetFormulaData()
    {
        return mFormula;
    }
    #endregion
    public void Load()
    {
        // When LoadXml gives null, or the document has no first child, nothing is cleared, so
        // values from any earlier Load stay in place.
        XmlDocument xml = StaticFunction.LoadXml("Config/GameConfig");
        if (xml == null)
        {
            return;
        }

        // The first top-level node is skipped and its next sibling is used as the container whose
        // children are the entries; in a file that begins with an XML declaration, that sibling is
        // the document element.
        XmlNode root = xml.FirstChild;
        if (root == null)
        {
            return;
        }

        // Only the room and game collections are cleared, because rooms are added rather than
        // overwritten. Every other data object keeps its previous values for any element the new
        // file lacks.
        mRoomData.Clear();
        mGameData.Clear();
        mGameList.Clear();
        root = root.NextSibling;
        XmlNodeList nodeList = root.ChildNodes;
        for (int index = 0; index < nodeList.Count; ++index)
        {
            // Comments and text nodes become null here. Each parser starts with a null check, so
            // they are passed over without a guard in this loop.
            XmlElement node = nodeList[index] as XmlElement;
            // Each element is offered to every parser and each one acts only on its own tag name,
            // so the order of these calls does not matter.
            AnalysisRoomData(node);
            AnalysisSystemData(node);
            AnalyGameUrl(node);
            AnalyPaoMaDengShowData(node);
            AnalysisFormulaData(node);
            AnalysisVipPlusData(node);
            AnalysisFriendLimit(node);
            AnalyBonusData(node);
            AnalySafaSaveMoneyData(node);
            AnalyInputData(node);
            AnalysisCooling(node);
            AnalyVisitorData(node);
            AnalyBackpackData(node);
            AnalyJiFenClearData(node);
        }
    }

    /// <summary>
    /// Copies the value attribute of each recognised child of the formula element into the matching
    /// mFormula field as raw text, without parsing. Children with any other name are ignored.
    /// </summary>
    void AnalysisFormulaData(XmlElement node)
    {
        if (node == null)
            return;
        if(node.Name!="formula")
            return;

       XmlNodeList sonNodeList = node.ChildNodes;
        for (Int32 i = 0; i < sonNodeList.Count; ++i)
        {
            XmlNode root = sonNodeList[i];
            if (root == null)
                continue;

            if (root.Name == "lv_bouns_plus_money")
            {
                // Attributes["value"] gives null when the attribute is absent, and reading .Value
                // then throws, so every recognised child must carry a value attribute.
                mFormula.lv_bouns_plus_money = root.Attributes["value"].Value;
                continue;
            }
            if (root.Name == "get_son")
            {
                mFormula.get_son = root.Attributes["value"].Value;
                continue;
            } 
            if (root.Name == "get_bet_1")
            {
                mFormula.get_bet_1 = root.Attributes["value"].Value;
                continue;
            }
            if (root.Name == "get_bet_2")
            {
                mFormula.get_bet_2 = root.Attributes["value"].Value;
                continue;
            }
            if (root.Name == "get_bet_3")
            {
                mFormula.get_bet_3 = root.Attributes["value"].Value;
                continue;
            }
            if (root.Name == "get_bet_4")
            {
                mFormula.get_bet_4 = root.Attributes["value"].Value;
                continue;
            }
            if (root.Name == "get_bet_5")
            {
                mFormula.get_bet_5 = root.Attributes["value"].Value;
                continue;
            }
        }
    }

    void AnalysisVipPlusData(XmlElement node)
    {
        if (node == null)
            return;
        if (node.Name != "vip_time_plus")
            return;

        // All three attributes are required. InvariantCulture makes a dot the decimal separator
        // whatever the device locale, so "1.5" reads as one and a half everywhere.
        mVipPlusData.shop_plus     =   Convert.ToDouble(node.Attributes["shop_plus"].Value, CultureInfo.InvariantCulture);
        mVipPlusData.bonus_plus    =   Convert.ToDouble(node.Attributes["bonus_plus"].Value, CultureInfo.InvariantCulture);
        mVipPlusData.signin_plus   =   Convert.ToDouble(node.Attributes["signin_plus"].Value, CultureInfo.InvariantCulture);

    }

    public void AnalysisRoomData(XmlElement node) {
        if (node == null) {
            return;
        }

        if (node.Name != "room_config") {
            return;
        }

        // Only game_type and room_type are checked here. Every other attribute read below must
        // also be present, except flower_name, which is optional.
        if (node.Attributes["game_type"] == null || node.Attributes["room_type"] == null) {
            return;
        }

        RoomData data = new RoomData();
        //房间数据
        data.game_type = node.Attributes["game_type"].Value;
        data.room_type = node.Attributes["room_type"].Value;
        data.chall_type = node.Attributes["challenge_type"].Value;
        data.room_name = node.Attributes["room_name"].Value;
        data.room_icon = node.Attributes["room_icon"].Value;
        data.room_back = node.Attributes["room_bg"].Value;
        data.game_name = node.Attributes["game_name"].Value;
        // Convert.ToInt32 on a string throws FormatException for non-integer text, so "10.5" is
        // rejected rather than rounded.
        data.enter_score = Convert.ToInt32(node.Attributes["enter_score"].Value);
        data.room_scenes = node.Attributes["enter_game_scene"].Value;
        // When flower_name is absent the field keeps whatever default RoomData gives it.
        if (node.Attributes["flower_name"] != null)
        {
            data.flower_name = node.Attributes["flower_name"].Value;//添加花牌的界面（目前仅限于花费房间使用）
        }
        // The room is registered before the game lookup, so it is stored even when its game
        // already exists and the method returns early below.
        mRoomData.Add(data.room_type, data);

        //游戏数据
        string game_type = node.Attributes["game_type"].Value;
        // For a game_type already seen, only this room_type is appended, and the game_icon and
        // game_bg of later rooms are not read. For example, rooms A then B of game X give one
        // GameData with roomList [A, B] and the icon from A.
        if (mGameData.ContainsKey(game_type)) {
            mGameData[game_type].roomList.Add(data.room_type);
            return;
        }

        GameData gamedata = new GameData();
        gamedata.game_type = node.Attributes["game_type"].Value;
        gamedata.game_name = game_type;
        // game_icon and game_bg are read only here, so they are required on the first room_config
        // of each game.
        gamedata.game_icon = node.Attributes["game_icon"].Value;
        gamedata.game_back = node.Attributes["game_bg"].Value;

        gamedata.roomList.Add(data.room_type);
        mGameData.Add(game_type, gamedata);
        // The same object goes into both the dictionary and the ordered list, so later roomList
        // additions are visible through either.
        mGameList.Add(gamedata);
    }

    void AnalysisSystemData(XmlElement node) {
        if (node == null) {
            return;
        }
        if (node.Name != "mail_config") {
            return;
        }
        // Reads mail_show_max_num as a whole number from the mail_config element.
        mMailData.mMailMaxShowNum = Convert.ToInt32(node.Attributes["mail_show_max_num"].Value);
    }

    void AnalyJiFenClearData(XmlElement node)
    {
        if (node == null)
        {
            return;
        }
        if (node.Name != "use_item_score_clear")
        {
            return;
        }
        // Stores the id attribute of use_item_score_clear; the attribute is required and must be
        // an integer.
        mJiFenClearData.id = Convert.ToInt32(node.Attributes["id"].Value);
    }

    void AnalysisFriendLimit(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "friend_config")
        {
            return;
        }

        // The init_num attribute is stored as mFriendMaxShowNum.
        mFriendNumData.mFriendMaxShowNum = Convert.ToInt32(rootNode.Attributes["init_num"].Value);
    }

    void AnalyBonusData(XmlElement rootNode) {
        if (rootNode == null)
            return;
        if (rootNode.Name != "free_money")
            return;

        // Minutes are multiplied by 60 and 10 is added, so bonus_time_minute="5" gives 5*60+10 =
        // 310. The value is parsed as a double, so fractions work too: 0.5 gives 40.
        mBonusData.bonus_Time = Convert.ToDouble(rootNode.Attributes["bonus_time_minute"].Value, CultureInfo.InvariantCulture) * 60 + 10;
        mBonusData.bonus_Money = Convert.ToInt32(rootNode.Attributes["bonus_money"].Value);
        mBonusData.bonus_Count = Convert.ToInt32(rootNode.Attributes["bonus_day_max_cnt"].Value);
    }

    void AnalySafaSaveMoneyData(XmlElement rootNode) {
        if (rootNode == null)
            return;
        if (rootNode.Name != "safe_box")
            return;

        // The three money amounts are parsed as Int64, so values beyond the Int32 range fit.
        // save_rate is a double read with the invariant culture.
        mSafeSaveMoneyData.self_Money_Min = Convert.ToInt64(rootNode.Attributes["self_money_min"].Value);
        mSafeSaveMoneyData.free_Save_Rate_Money = Convert.ToInt64(rootNode.Attributes["free_save_rate_money"].Value);
        mSafeSaveMoneyData.max_Save_Rate_Money = Convert.ToInt64(rootNode.Attributes["max_save_rate_money"].Value);
        mSafeSaveMoneyData.save_Rate = Convert.ToDouble(rootNode.Attributes["save_rate"].Value, CultureInfo.InvariantCulture);
    }

    void AnalyInputData(XmlElement rootNode) {
        if (rootNode == null)
            return;
        if (rootNode.Name != "input")
            return;

        // All three length limits must be present as integers on the input element.
        mInputData.name_max_long = Convert.ToInt32(rootNode.Attributes["name_max_long"].Value);
        mInputData.note_max_long = Convert.ToInt32(rootNode.Attributes["note_max_long"].Value);
        mInputData.safe_psw_max_long = Convert.ToInt32(rootNode.Attributes["safe_psw_max_long"].Value);
    }

    void AnalysisCooling(XmlElement rootNode) {
        if (rootNode == null) {
            return;
        }
        if (rootNode.Name != "cooling_config") {
            return;
        }

        // cooling_time must be a whole number and is stored unchanged.
        mCoolingData.cooling_Time = Convert.ToInt32(rootNode.Attributes["cooling_time"].Value);
    }

    void AnalyVisitorData(XmlElement rootNode) {
        if (rootNode == null) {
            return;
        }
        if (rootNode.Name != "view_player_num") {
            return;
        }
        // Reads the value attribute of view_player_num as an integer.
        mVisitorData.visitor_number = Convert.ToInt32(rootNode.Attributes["value"].Value);
    }

    void AnalyBackpackData(XmlElement rootNode) {
        if (rootNode == null) {
            return;
        }
        if (rootNode.Name != "backpack") {
            return;
        }
        // The size attribute becomes MaxSize.
        mBackpackData.MaxSize = Convert.ToInt32(rootNode.Attributes["size"].Value);
    }

    void AnalyPaoMaDengShowData(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "use_item_pao_ma_deng")
        {
            return;
        }
        // Both count and id are required, and id is stored as horn_id.
        mPMDShowData.count = Convert.ToInt32(rootNode.Attributes["count"].Value);
        mPMDShowData.horn_id = Convert.ToInt32(rootNode.Attributes["id"].Value);
    }

    /// <summary>
    /// Returns the same object that AnalyPaoMaDengShowData fills.
    /// </summary>
    public PaoMaDengShowData GetPaoMaDengShowData()
    {
        return mPMDShowData;
    }

    /// <summary>
    /// Each http_api_formal element supplies one URL, chosen by its name attribute, so the file
    /// carries one such element per endpoint.
    /// </summary>
    void AnalyGameUrl(XmlElement node) {
        if (node == null) {
            return;
        }

        if (node.Name != "http_api_formal") {
            return;
        }


        // GetAttribute returns an empty string, not null, when the attribute is absent, and such
        // elements are skipped by the check below.
        string name = node.GetAttribute("name");
        if (string.IsNullOrEmpty(name)) {
            return;
        }

        // A CompareTo result of 0 means the names match. A name that matches no branch is ignored,
        // and a repeated name overwrites the URL stored earlier.
        if (name.CompareTo("retmsg") == 0) {
            mGameUrl.retmsg_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("login") == 0) {
            mGameUrl.login_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("sms") == 0) {
            // The sms entry writes to mSMSData rather than mGameUrl, and also needs an
            // SMS_NtervalTime attribute holding an integer for int.Parse.
            mSMSData.url = node.Attributes["url"].Value;
            mSMSData.SMS_NtervalTime = int.Parse(node.Attributes["SMS_NtervalTime"].Value);
        } else if (name.CompareTo("bind") == 0) {
            mGameUrl.bind_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("alipay") == 0) {
            mGameUrl.alipay_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("use_key") == 0) {
            mGameUrl.usekey_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("pay") == 0) {
            mGameUrl.pay_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("report") == 0) {
            mGameUrl.report_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("loadhead") == 0) {
            // The loadhead entry is stored in the uphead field.
            mGameUrl.uphead = node.Attributes["url"].Value;
        } else if (name.CompareTo("activity") == 0) {
            mGameUrl.activity_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("sms_bind") == 0) {
            mGameUrl.sms_bind_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("sms_bind_check") == 0) {
            mGameUrl.sms_bind_check = node.Attributes["url"].Value;
        } else if (name.CompareTo("server_cfg") == 0) {
            mGameUrl.server_cfg_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("sms_check") == 0) {
            mGameUrl.sms_check_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("sms_repwd") == 0) {
            mGameUrl.sms_repwd_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("wechat_pay") == 0) {
            mGameUrl.wechat_pay_url = node.Attributes["url"].Value;
        } else if (name.CompareTo("wechat_info") == 0) {
            mGameUrl.wechat_info = node.Attributes["url"].Value;
        } else if (name.CompareTo("pay_ios") == 0) {
            mGameUrl.pay_ios_url = node.Attributes["url"].Value;
        }
    }
}


/// <summary>
/// Holds one create_room row of the cost table, filled by AnalysiCreateRoomData. comsume_item_num
/// is read from the attribute spelled consume_item_num.
/// </summary>
public class CreateRoomData
{
    public int id;                   //id
    public string room_type;         //房间类型
    public int game_count;           //游戏局数
    public int comsume_item_num;     //消耗品数量（全局支付）
    public int aa_item_num;          //消耗品数量（aa支付）
    public int dk_item_num;          //消耗品数量（代开支付）
    public int item_id;              //消耗物品id
};

public class GameCreateRoomCost
{
    /// <summary>
    /// Lists for each room_type hold rows in file order, so one room type can offer several rows
    /// with different ids and game counts.
    /// </summary>
    private Dictionary<string, List<CreateRoomData>> mCreateRoomDict = new Dictionary<string, List<CreateRoomData>>();   //根据房间类型筛选
    /// <summary>
    /// When an id repeats, the later row replaces the earlier one here, while both rows stay in
    /// their room_type list and in mCreateRoomData.
    /// </summary>
    private Dictionary<int, CreateRoomData> mRoomIDDict = new Dictionary<int, CreateRoomData>();   //根据房间id筛选

    /// <summary>
    /// Every parsed row in file order, cleared at the start of each Load.
    /// </summary>
    private List<CreateRoomData> mCreateRoomData = new List<CreateRoomData>();
    #region Property
    private static GameCreateRoomCost mInst = null;
    /// <summary>
    /// Created lazily on first access and empty until Load runs.
    /// </summary>
    public static GameCreateRoomCost Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new GameCreateRoomCost();
            }
            return mInst;
        }
    }
    #endregion
    #region PublicMthod

    //根据房间类型获取创建房间数据
    public List<CreateRoomData> GetCreateRoomData(string chooseType)
    {
        // An unknown room_type gives null, so callers must check before iterating.
        if (mCreateRoomDict.ContainsKey(chooseType))
        {
            return mCreateRoomDict[chooseType];
        }
        return null;
    }

    //根据房间id获取创建房间局数
    public int GetCreateRoomBureauNumber(uint ID)
    {
        // Convert.ToInt32 on a uint throws OverflowException above Int32.MaxValue. An unknown id
        // returns 0, the same as a row whose game_count is 0.
        int tempID = Convert.ToInt32(ID);
        if (mRoomIDDict.ContainsKey(tempID))
        {
            return mRoomIDDict[tempID].game_count;
        }
        return 0;
    }

    //根据房间id获取全额支付需要消耗的房卡数
    public int GetCreatePrivateRoomCard(uint ID)
    {
        // Uses the same lookup as GetCreateRoomBureauNumber but returns comsume_item_num, again 0
        // when the id is unknown.
        int tempID = Convert.ToInt32(ID);
        if (mRoomIDDict.ContainsKey(tempID))
        {
            return mRoomIDDict[tempID].comsume_item_num;
        }
        return 0;
    }
    #endregion

    #region OverrideMthod
    public void Load()
    {
        // The layout is handled as in GameConfig.Load: the first top-level node is skipped and its
        // next sibling's children are read.
        XmlDocument xml = StaticFunction.LoadXml("Config/GameCreateRoomCost");
        if (xml == null)
        {
            return;
        }

        XmlNode root = xml.FirstChild;
        if (root == null)
        {
            return;
        }
        mCreateRoomData.Clear();
        root = root.NextSibling;
        XmlNodeList nodeList = root.ChildNodes;
        for (int index = 0; index < nodeList.Count; ++index)
        {
            XmlElement node = nodeList[index] as XmlElement;
            // Non-element children such as comments are skipped before parsing.
            if (node == null)
                continue;

            AnalysiCreateRoomData(node);
        }
    }
    #endregion

    #region PrivateMethod
    void AnalysiCreateRoomData(XmlElement root)
    {
        if (root == null)
        {
            return;
        }
        if (root.Name != "create_room")
        {
            return;
        }

        CreateRoomData data = new CreateRoomData();
        // All seven attributes are required, and each numeric one must parse as an integer.
        data.id = Convert.ToInt32(root.Attributes["id"].Value);
        data.room_type = root.Attributes["room_type"].Value;
        data.game_count = Convert.ToInt32(root.Attributes["game_count"].Value);
        data.comsume_item_num = Convert.ToInt32(root.Attributes["consume_item_num"].Value);
        data.aa_item_num = Convert.ToInt32(root.Attributes["aa_item_num"].Value);
        data.dk_item_num = Convert.ToInt32(root.Attributes["dk_item_num"].Value);
        data.item_id = Convert.ToInt32(root.Attributes["item_id"].Value);
        mCreateRoomData.Add(data);

        // Appends to the existing list for this room_type, or starts a new list holding just this
        // row.
        if (mCreateRoomDict.ContainsKey(data.room_type))
        {
            mCreateRoomDict[data.room_type].Add(data);
        }
        else
        {
            List<CreateRoomData> tempList = new List<CreateRoomData>();
            tempList.Add(data);
            mCreateRoomDict.Add(data.room_type, tempList);
        }

        // The indexer assignment lets a repeated id replace the earlier row instead of throwing as
        // Add would.
        if (mRoomIDDict.ContainsKey(data.id))
        {
            mRoomIDDict[data.id] = data;
        }
        else
        {
            mRoomIDDict.Add(data.id, data);
        }
    }
    #endregion
};


/// <summary>
/// Maps a dice face, taken from the id attribute of a shai_zi element, to a texture name.
/// </summary>
public class StaticDiceTexture{
	public Int32 dot;
    public string tex;
};

/// <summary>
/// Filled from the single shaizi_anmi element; a later such element overwrites an earlier one.
/// </summary>
public class DynamicDiceTexture{
	public Int32 speed;
    public string tex;
};

/// <summary>
/// Maps a card value to its texture and to two audio ids, read from the man and wuman attributes.
/// </summary>
public class MahJongTexture {
	public Int32 card;
    public string tex;

    public Int32 manAudioID;
    public Int32 wumanAudioID;
};

/// <summary>
/// Maps a wik value to a texture name.
/// </summary>
public class UserChoiceTexture {
	public Int32 wik;
    public string tex;
};

public class MahJongCardConfig{
    /// <summary>
    /// Keyed by dot. When a dot repeats, the first entry is kept.
    /// </summary>
    Dictionary<Int32, StaticDiceTexture> mStaticDiceData = new Dictionary<Int32, StaticDiceTexture>();
    /// <summary>
    /// Keyed by card value. A repeated value makes Add throw and stops Load.
    /// </summary>
    Dictionary<Int32, MahJongTexture> mMahJongTexture = new Dictionary<Int32, MahJongTexture>();
    Dictionary<Int32, UserChoiceTexture> mUserChoiceTexture = new Dictionary<Int32, UserChoiceTexture>();
    /// <summary>
    /// A single object that Reset does not clear; it keeps its old values until a shaizi_anmi
    /// element overwrites them.
    /// </summary>
    DynamicDiceTexture mDynamicDiceData = new DynamicDiceTexture();
	#region Property

	private static MahJongCardConfig mInst = null;
	public static MahJongCardConfig Instance{
		get{
			if(mInst == null){
                mInst = new MahJongCardConfig();
			}
			return mInst;
		}
	}

    /// <summary>
    /// Returns the stored object itself, so callers see updates from a later Load.
    /// </summary>
    public DynamicDiceTexture DynamicDiceData {
        get {
            return mDynamicDiceData;
        }
    }

	#endregion


	#region PublicFunc

    /// <summary>
    /// Returns string.Empty for an unknown dot and also guards against a null entry.
    /// </summary>
    public string GetStaticDiceTexture(UInt32 dot) {
        // The unsigned argument is cast to Int32 to match the dictionary key type.
        if (!mStaticDiceData.ContainsKey((Int32)dot))
        {
            return string.Empty;
        }

        StaticDiceTexture data = mStaticDiceData[(Int32)dot];
        if (data == null)
        {
            return string.Empty;
        }

        return data.tex;
    }

    /// <summary>
    /// TryGetValue finds the entry in a single lookup; an unknown card gives string.Empty.
    /// </summary>
    public string GetMahJongTexture(UInt32 card) {
		MahJongTexture data = null;
        if (!mMahJongTexture.TryGetValue((Int32)card, out data))
        {
            return string.Empty;
        }

        return data.tex;
    }

    /// <summary>
    /// Returns the stored object or null. Changes a caller makes to it alter the shared table.
    /// </summary>
    public MahJongTexture GetMahJongData(UInt32 card)
    {
        MahJongTexture data = null;
        if (!mMahJongTexture.TryGetValue((Int32)card, out data))
        {
            return null;
        }

        return data;
    }


    /// <summary>
    /// Follows the same lookup pattern as GetMahJongTexture, keyed by the wik value.
    /// </summary>
    public string GetUserChoiceTexture(UInt32 wik) {
		UserChoiceTexture data = null;
        if (!mUserChoiceTexture.TryGetValue((Int32)wik, out data))
        {
            return string.Empty;
        }

        return data.tex;
    }

	#endregion


	#region OverrideMthod


    /// <summary>
    /// Clears the three dictionaries only; mDynamicDiceData is left as it is.
    /// </summary>
    void Reset() {
        mStaticDiceData.Clear();
        mMahJongTexture.Clear();
        mUserChoiceTexture.Clear();
       
    }

	public void Load()
    {
        XmlDocument xml = StaticFunction.LoadXml("Config/MahJongCardData");
        if (xml == null)
        {
            return;
        }

        XmlNode root = xml.FirstChild;
        if (root == null)
        {
            return;
        }

        // Reset runs only after the document is found, so a failed load keeps the old tables.
        Reset();
        root = root.NextSibling;
        XmlNodeList nodeList = root.ChildNodes;
        for (Int32 index = 0; index < nodeList.Count; ++index)
        {
            XmlElement node = nodeList[index] as XmlElement;
            // This null check is needed because the four parsers below read root.Name without
            // checking for null.
            if (node == null)
            {
                continue;
            }
            // Each parser acts only on its own element name, so one element feeds at most one of
            // them.
            AnalysisDice(node);
            AnalysisAnmi(node);
            AnalysiMahJongCar(node);
            AnalysiUserChoice(node);
        }

    }

    void AnalysisDice(XmlElement root) {
        if (root.Name != "shai_zi") {
            return;
        }
        StaticDiceTexture data = new StaticDiceTexture();
        data.dot = Convert.ToInt32(root.Attributes["id"].Value);
        data.tex = root.Attributes["tex"].Value;

        // A repeated dice id is ignored rather than throwing, unlike cards and wik entries.
        if (!mStaticDiceData.ContainsKey(data.dot)) {
            mStaticDiceData.Add(data.dot, data);
        }
    }

    void AnalysisAnmi(XmlElement root) {
        if (root.Name != "shaizi_anmi") {
            return;
        }

        // tex and speed are overwritten in place on the shared object.
        mDynamicDiceData.tex = root.Attributes["tex"].Value;
        mDynamicDiceData.speed = Convert.ToInt32(root.Attributes["speed"].Value);
    }

    
    void AnalysiMahJongCar(XmlElement root) {
        if (root.Name != "card") {
            return;
        }
        MahJongTexture data = new MahJongTexture();
        data.card = Convert.ToInt32(root.Attributes["value"].Value);
        data.tex = root.Attributes["tex"].Value;
        data.manAudioID = Convert.ToInt32(root.Attributes["man"].Value);
        data.wumanAudioID = Convert.ToInt32(root.Attributes["wuman"].Value);

        // Add throws on a repeated card value, so each card value must appear once.
        mMahJongTexture.Add(data.card, data);
    }

    void AnalysiUserChoice(XmlElement root) {
        if (root.Name != "wik") {
            return;
        }
        UserChoiceTexture data = new UserChoiceTexture();
        data.wik = Convert.ToInt32(root.Attributes["value"].Value);
        data.tex = root.Attributes["tex"].Value;

        // Add throws on a repeated wik value, so each value must appear once.
        mUserChoiceTexture.Add(data.wik, data);
    }
	#endregion
}

public class ChiHuData {
    public String name = string.Empty;
    public UInt32 val;

    //麻将加花系列
    public Int32 putong_flower_num;
    public Int32 jinyuanzi_flower_num;
    public Int32 changkaitou_flower_num;

    //胡牌的时候需要播放的胡牌音效，根据性别和胡牌方式进行播放
    public int man_audio_id;
    public int woman_audio_id;

    //判断需不需要播胡牌音效
    public bool IsExistAudio()
    {
        // Returns true only when both ids are nonzero. For example, man 3 and woman 0 give false,
        // so no win sound is played for either gender.
        return man_audio_id != 0 && 0 != woman_audio_id;
    }
};

//每个玩家所对应的类型
public class MahJongShowDownEvent {
    public String name = string.Empty;
    public String des = string.Empty;
    public UInt32 val;
    public Int32 number;
    public Dictionary<Int32, Int32> scoreDict;
    /// <summary>
    /// count starts at 1, while the other numeric fields start at 0.
    /// </summary>
    public Int32 count = 1;
};

//麻将播放的特效基类
public class MahJongEffectData
{
    /// <summary>
    /// Every field starts at zero. The subclasses below add no members, so one effect kind is told
    /// from another only by its runtime type.
    /// </summary>
    public Int32 seats = 0;     //特效放置的位置
    public Int32 type = 0; //对应麻将优化师程所对应的动画类型
    public float scale = 0.0f;  //动画的比例
    public float duration = 0.0f;   //动画播放的时间
    /// <summary>
    /// new Vector3() is (0, 0, 0).
    /// </summary>
    public Vector3 position = new Vector3(); //特效对应的位置
};

//麻将碰特效
public class MahJongPengSpineEffectData : MahJongEffectData
{

}

//麻将杠特效
public class MahJongGangSpineEffectData : MahJongEffectData
{
    
};

//麻将报听特效
public class MahJongTingSpineEffectData : MahJongEffectData
{

};

//麻将补花特效
public class MahJongMendFlowerEffectData : MahJongEffectData
{

};

//麻将花杠特效
public class MahJongFlowerGangSpineEffectData : MahJongEffectData
{

};

//麻将胡牌特效
public class MahJongHuSpineEffectData : MahJongEffectData
{

};

//麻将自摸特效
public class MahJongZiMoSpineEffectData : MahJongEffectData
{

};

//麻将抢杠胡特效
public class MahJongQiangGangHuSpineEffectData : MahJongEffectData
{

};

//麻将开始特效
public class MahJongStartGameSpineEffectData : MahJongEffectData
{

};

//等待开始游戏特效
public class MahJongWaitGameSpineEffectData : MahJongEffectData
{

};

public class MahjongDragItemData
{
    public Single position_y;  //牌拖拽到该点播放打出牌的动画
};



//麻将房间配置
public class MahJongRoomData
{
    public string room_type;   //房间类型
    public int room_kind = 0;     //房间类型
    public int flower_num;        //奖码几张
    public int flower_score_money;  //奖码分数(金币用于显示)
    public string spine_name;  //房间动画对应的名字
    public float spint_scale;  //房间动画对应的大小
    public string effect_name; //回看和正式对应放置房间动态骨骼的路径
    public int base_flower;  //奖花数量
};

//麻将杠牌分数
public class MahJongGangScore
{
    /// <summary>
    /// kind starts at 0 explicitly; the other int fields are also 0 by C# default until assigned.
    /// </summary>
    public int kind = 0;
    public int gang_ming_score;   //明杠分数
    public int gang_an_score;     //暗杠分数
    public int gang_flower_score; //花杠分数
    public int gang_ming_hui_score;     //抢明杠胡分数
    public int gang_an_hui_score;   //抢暗杠胡分数
};

//麻将罚分
public class MahJongAmerceScore
{
    /// <summary>
    /// kind starts at 0, and the three penalty scores default to 0 until assigned.
    /// </summary>
    public int kind = 0;
    public int out_card_score;    //打出去分数
    public int with_card_score;    //带在身上分数
    public int series_card_score;    //连在一起分数
};

//麻将杠开和炸码
public class MahJongOtherScore
{
    /// <summary>
    /// kind starts at 0, and the other score fields default to 0 until assigned.
    /// </summary>
    public int kind = 0;
    public int ming_bar_score;    //明杠开花分数
    public int an_bar_score;      //暗杠开花分数
    public int leibaota_score;   //报听炸弹塔分数
};

//单局补花数据
public class MahJongOtherMahJongScore
{
    /// <summary>
    /// kind starts at 0, and both score fields default to 0 until assigned.
    /// </summary>
    public int kind = 0;
    public int sanzhijian_score;      //三支箭分数
    public int sixifeng_score;   //四喜分数
};

//麻将通用数据
public class MahJongCommonData
{
    public float bar_show_time;   //杠牌显示时间
    public float amerce_show_time;   //补花显示时间
    public float duration_time;   //进入场景干什么的时间
    public float send_card_down_time;    //发牌下降的时间
    public float start_position_y;    //发牌位置
    public float end_position_y;    //结束位置
    public float send_card_time;   //发牌牌移动时间
    public float send_move_up;   //发牌移动的上升距离

    public float transition_move_time;   //手牌抬起牌下落的间距
    public float transition_delay_time;  //手牌抬起牌下落的时间
    public float transition_scale_times; //手牌抬起牌下落的缩放比例

    public float ahold_up_move_time;     //明牌抬起时间
    public float ahold_down_move_time;   //明牌下落时间
    public float ahold_move_one_card_time; //明牌一张牌左右移动的时间
    public float ahold_move_up;       //明牌抬起间距
    public float ahold_insert_time;  //插入一张牌时间
    public float ahold_init_pos_y;   //明牌y初始化位置
    public float ahold_init_pos_x;   //明牌x初始化位置
    public float flower_show_time;   //判断花牌结算时间
    public float ahold_add_position; //明牌增加的间距
    public float ahold_shake_position;   //明牌震动的间距

    public Single river_add_position;   //牌河调整时所出现的曲线长度
    public Single river_up_move_positon;    //牌河提示的间距
    public Single river_duration_time;   //牌河调整牌时间
    public float fly_card_dutation_time;    //自己出牌飞出牌的时间
    public float fly_card_scale;    //自己出牌飞的缩放大小
};

//麻将初始化数据
public class MahJongInitData
{
    public Int32 seats;                 //位置
    public Int32 depth;             //深度
    /// <summary>
    /// Each vector starts at the origin until assigned.
    /// </summary>
    public Vector3 init_position = new Vector3();       //手牌定位
    public Vector3 card_space_position = new Vector3(); //手牌间距
    public Vector2 ahold_init_position = new Vector2(); //明牌定位
    public float bar_move_time;     //杠牌移牌动画的时间
    public float touch_move_time;           //接触碰撞移动的时间
    public float ahold_down_position;   //明牌的下降高度
    public Vector3 parent_position = new Vector3();     //每一对牌对应的位置
    
};

//麻将创建房间时间显示
public class MahJongStateTime
{
    /// <summary>
    /// Both times are unsigned, so they cannot hold negative values.
    /// </summary>
    public UInt32 free_room;
    public UInt32 private_room;    //房间时间
};

//当前运气为的区域计分（一帽三箭）
public class MahJongtCarryScoreData
{
    public int jinyuanzi_score;      //当局的加分和奖码是要除以2
    public int changkaitou_score;    //金元子得到的分数左右互斥（左右联动）
    public int max_jinyuanzi;   //金元子最大的张数区段
    public int min_jinyuanzi;  //金元子最小的张数区段
    public int min_changkaitou;    //长开头最小张数区段
};
