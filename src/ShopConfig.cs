/*
 * Reads recharge packages and shop settings from the Config/ClientConfig XML resource, the same
 * resource ClientConfig parses, into a lazily created shared instance. Each RechargeType,
 * RechargeType1, RechargeType2 and RechargeType3 element is parsed twice with the same three
 * attributes: once into an Apple-named table and once into a third-party table, so each pair of
 * tables holds the same rows. Rows are keyed 0, 1, 2 and so on in the order their elements appear.
 * The third-party getters build a new list on each call, keeping only rows whose currency text is
 * exactly "1"; the settings objects are reused and overwritten by their elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 商店的类型
/// </summary>
public class ShopType
{
    /// <summary>
    /// mr and fkcard take the acp and third attribute texts of shop_type.
    /// </summary>
    public string mr = string.Empty;
    public string fkcard = string.Empty;
    /// <summary>
    /// Read as integers from the RefreshFriendTime1 and RefreshFriendTime2 attributes.
    /// </summary>
    public int RefreshFriendTime1 = 0;
    public int RefreshFriendTime2 = 0;
}

/// <summary>
/// 商版本的类型
/// </summary>
public class ShopVersionType
{
    /// <summary>
    /// Read from the acp attribute of shop_version.
    /// </summary>
    public int mVersion = 0;
}

public class RechargeData
{
    /// <summary>
    /// Read from the noNemu attribute of recharge_request; null until that element is loaded.
    /// </summary>
    public string NoMember;
}

public class HornData
{
    /// <summary>
    /// Read from the lv1, num1, lv2 and num2 attributes of hornplus.
    /// </summary>
    public int HornLv1 = 0;
    public int HornNum1 = 0;
    public int HornLv2 = 0;
    public int HornNum2 = 0;
}

/// <summary>
/// 找回密码商品详情
/// </summary>
public class RetrievePWdData
{
    /// <summary>
    /// Filled from the zhaohuimima_zc element.
    /// </summary>
    public int FKValue = 0;
    public int FKPrice = 0;
    public int PayType = 0;
    public string AssetsData = string.Empty;
    public string Suppliers = string.Empty;
}

/// <summary>
/// 账号转移
/// </summary>
public class AccountTransferData
{
    /// <summary>
    /// Filled from the zhuanzhang_zc element; DescData comes from mathdes.
    /// </summary>
    public int FKValue = 0;
    public int FKPrice = 0;
    public int PayType = 0;
    public string AssetsData = string.Empty;
    public string DescData = string.Empty;
    public string Suppliers = string.Empty;
}

/// <summary>
/// 语音更换
/// </summary>
public class ChangeVoiceData
{
    public string DescData = string.Empty;
    public string AssetsData = string.Empty;
    /// <summary>
    /// Filled by splitting comma-separated attribute text; each piece becomes one entry.
    /// </summary>
    public List<string> DescDataNeed = new List<string>();
    public List<string> AssetsDataNeed = new List<string>();
}

/// <summary>
/// 补充工具
/// </summary>
public class FillToolData
{
    public string DescData = string.Empty;
    public string AssetsData = string.Empty;
}

/// <summary>
/// 游戏币 钻石 黄金卡 付款金额,获取几何
/// </summary>
public class PayForData
{
    /// <summary>
    /// PingguoPrice comes from acp_money, PingguoValue from the gold, jinka, rmb or diamond
    /// attribute depending on the element, and Suppliers from currency; the third-party tables use
    /// the same fields.
    /// </summary>
    public int PingguoValue = 0;
    public int PingguoPrice = 0;
    public string Suppliers = string.Empty;
}
public class ShopConfig
{
    //苹果 黄金卡
    private Dictionary<int, PayForData> mListPingguoGold = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListPingguoJinCard = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListPingguoMoney = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListPingguoZuanShi = new Dictionary<int, PayForData>();
    /// <summary>
    /// These hold the same rows as the four tables above; the four filtering properties below read
    /// only these.
    /// </summary>
    private Dictionary<int, PayForData> mListThirdGold = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListThirdJinCard = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListThirdMoney = new Dictionary<int, PayForData>();
    private Dictionary<int, PayForData> mListThirdZuanShi = new Dictionary<int, PayForData>();


    /// <summary>
    /// Reused for the life of the instance and overwritten by their elements; Load does not reset
    /// them.
    /// </summary>
    private ShopVersionType mShopVersionType = new ShopVersionType();
    private ShopType mShopType = new ShopType();
    private HornData mHornData = new HornData();
    private RechargeData mRechargeData = new RechargeData();
    private RetrievePWdData mRetrievePWdData = new RetrievePWdData();
    private AccountTransferData mAccountTransferData = new AccountTransferData();
    private ChangeVoiceData mChangeVoiceData = new ChangeVoiceData();
    private FillToolData mFillToolData = new FillToolData();
    static ShopConfig mInst = null;
    /// <summary>
    /// Created on first access and shared by every caller afterwards.
    /// </summary>
    public static ShopConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new ShopConfig();
            }
            return mInst;
        }
    }

    /// <summary>
    /// 获取金币数目 第三方
    /// </summary>
    public List<PayForData> GetThirdGoldAndJiFenCount
    {
        // Creates a new list on each call, so callers can change the list without touching the
        // table; the PayForData objects inside are the stored ones.
        get
        {
            List<PayForData> mIapDataList = new List<PayForData>();
            Dictionary<int, PayForData>.KeyCollection col = mListThirdGold.Keys;
            foreach (int i in col)
            {
                // Exact, case-sensitive match on the currency text: "1" is kept, while " 1" and
                // "01" are not.
                if (mListThirdGold[i].Suppliers == "1")
                {
                    PayForData data = mListThirdGold[i];
                    mIapDataList.Add(data);
                }
            }
            return mIapDataList;
        }
    }

    /// <summary>
    /// 获取金卡的数据 第三方
    /// </summary>
    public List<PayForData> GetThirdJinCardAndJiFenCount
    {
        get
        {
            // Same currency filter over the RechargeType1 rows.
            List<PayForData> mIapDataList = new List<PayForData>();
            Dictionary<int, PayForData>.KeyCollection col = mListThirdJinCard.Keys;
            foreach (int i in col)
            {
                if (mListThirdJinCard[i].Suppliers == "1")
                {
                    PayForData data = mListThirdJinCard[i];
                    mIapDataList.Add(data);
                }
            }

            return mIapDataList;
        }
    }


    /// <summary>
    /// 获取钞票
    /// </summary>
    public List<PayForData> GetThirdMoneyAndJiFenCount
    {
        get
        {
            // Same currency filter over the RechargeType2 rows.
            List<PayForData> mIapDataList = new List<PayForData>();
            Dictionary<int, PayForData>.KeyCollection col = mListThirdMoney.Keys;
            foreach (int i in col)
            {
                if (mListThirdMoney[i].Suppliers == "1")
                {
                    PayForData data = mListThirdMoney[i];
                    mIapDataList.Add(data);
                }
            }

            return mIapDataList;
        }
    }

    /// <summary>
    /// 获取钻石
    /// </summary>
    public List<PayForData> GetThirdDiamondsAndJiFenCount
    {
        get
        {
            // Same currency filter over the RechargeType3 rows.
            List<PayForData> mIapDataList = new List<PayForData>();
            Dictionary<int, PayForData>.KeyCollection col = mListThirdZuanShi.Keys;
            foreach (int i in col)
            {
                if (mListThirdZuanShi[i].Suppliers == "1")
                {
                    PayForData data = mListThirdZuanShi[i];
                    mIapDataList.Add(data);
                }
            }

            return mIapDataList;
        }
    }

    /// <summary>
    /// 获取商城的类型
    /// </summary>
    public ShopVersionType GetShopVersionType
    {
        get
        {
            // Returns the live object, which later Load calls overwrite in place.
            return mShopVersionType;
        }
    }

    /// <summary>
    /// 获取商城的类型
    /// </summary>
    public ShopType GetShopType
    {
        get
        {
            return mShopType;
        }
    }

    /// <summary>
    /// 获取喇叭的类型
    /// </summary>
    public HornData GetHornData
    {
        get
        {
            return mHornData;
        }
    }

    /// <summary>
    /// 渠道商充值成功获取资产
    /// </summary>
    public RechargeData GetRechargeData
    {
        get
        {
            return mRechargeData;
        }
    }

    /// <summary>
    /// 转账
    /// </summary>
    public AccountTransferData AccountTransferData
    {
        get
        {
            return mAccountTransferData;
        }
    }

    /// <summary>
    /// 更换语音
    /// </summary>
    public ChangeVoiceData ChangeVoiceData
    {
        get
        {
            return mChangeVoiceData;
        }
    }

    /// <summary>
    /// 补充工具
    /// </summary>
    public FillToolData FillToolData
    {
        get
        {
            return mFillToolData;
        }
    }

    /// <summary>
    /// 找回密码
    /// </summary>
    public RetrievePWdData RetrievePWdData
    {
        get
        {
            return mRetrievePWdData;
        }
    }

    public void Load()
    {
        // Same resource path as ClientConfig.Load; the two classes parse the file independently.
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

        // Only the eight package tables are cleared; the settings objects keep their values until
        // their elements overwrite them.
        mListPingguoGold.Clear();
        mListPingguoJinCard.Clear();
        mListPingguoMoney.Clear();
        mListPingguoZuanShi.Clear();
        mListThirdGold.Clear();
        mListThirdJinCard.Clear();
        mListThirdMoney.Clear();
        mListThirdZuanShi.Clear();

        // Steps over the first top-level node and reads the children of the node after it.
        root_node = root_node.NextSibling; // resources
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            XmlElement roomelem = xNodeList[i] as XmlElement;
            if (null == roomelem)
            {
                continue;
            }
            // A RechargeType element matches both AnalysisGoldType and AnalyThirdGoldType, and
            // likewise for types 1 to 3, so each such element adds one row to two tables.
            AnalyShopVersionType(roomelem);
            AnalyShopType(roomelem);
            AnalyHornData(roomelem);
            AnalyRechargeData(roomelem);
            //Gold acp
            AnalysisGoldType(roomelem);
            AnalyJinCardType(roomelem);
            AnalyMoneyType(roomelem);
            AnalyZuanShiType(roomelem);
            //Gold 渠道
            AnalyThirdGoldType(roomelem);
            AnalyJinCardThirdType(roomelem);
            AnalyMoneyThirdType(roomelem);
            AnalyZuanShiThirdType(roomelem);
            //transfer accounts
            AnalyRetrievePWdData(roomelem);
            AnalyAccountTransferData(roomelem);
            AnalyChangeVoiceData(roomelem);
            AnalyFillToolData(roomelem);
        }
    }

    ///ios 充值
    private void AnalysisGoldType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType")
        {
            return;
        }
        PayForData PayG = new PayForData();
        PayG.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayG.PingguoValue = Convert.ToInt32(rootNode.Attributes["gold"].Value);
        PayG.Suppliers = rootNode.Attributes["currency"].Value;

        // Keyed by load order, so two packages giving the same amount are both kept.
        mListPingguoGold.Add(mListPingguoGold.Count, PayG);
    }

    private void AnalyJinCardType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType1")
        {
            return;
        }
        PayForData PayJ = new PayForData();
        PayJ.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayJ.PingguoValue = Convert.ToInt32(rootNode.Attributes["jinka"].Value);
        PayJ.Suppliers = rootNode.Attributes["currency"].Value;
        // The third RechargeType1 element, for example, gets key 2.
        mListPingguoJinCard.Add(mListPingguoJinCard.Count, PayJ);
    }

    private void AnalyMoneyType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType2")
        {
            return;
        }
        PayForData PayM = new PayForData();
        PayM.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayM.PingguoValue = Convert.ToInt32(rootNode.Attributes["rmb"].Value);
        PayM.Suppliers = rootNode.Attributes["currency"].Value;
        mListPingguoMoney.Add(mListPingguoMoney.Count, PayM);
    }

    private void AnalyZuanShiType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType3")
        {
            return;
        }
        PayForData PayZ = new PayForData();
        PayZ.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayZ.PingguoValue = Convert.ToInt32(rootNode.Attributes["diamond"].Value);
        PayZ.Suppliers = rootNode.Attributes["currency"].Value;
        mListPingguoZuanShi.Add(mListPingguoZuanShi.Count, PayZ);
    }

    //第三方充值

    private void AnalyThirdGoldType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType")
        {
            return;
        }
        PayForData PayG = new PayForData();
        PayG.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayG.PingguoValue = Convert.ToInt32(rootNode.Attributes["gold"].Value);
        PayG.Suppliers = rootNode.Attributes["currency"].Value;

        // This count runs apart from the Apple table, but both see the same elements, so the keys
        // line up: the nth RechargeType element has key n-1 in each.
        mListThirdGold.Add(mListThirdGold.Count, PayG);
    }

    private void AnalyJinCardThirdType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType1")
        {
            return;
        }
        PayForData PayJ = new PayForData();
        PayJ.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayJ.PingguoValue = Convert.ToInt32(rootNode.Attributes["jinka"].Value);
        PayJ.Suppliers = rootNode.Attributes["currency"].Value;
        mListThirdJinCard.Add(mListThirdJinCard.Count, PayJ);
    }

    private void AnalyMoneyThirdType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType2")
        {
            return;
        }
        PayForData PayM = new PayForData();
        PayM.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayM.PingguoValue = Convert.ToInt32(rootNode.Attributes["rmb"].Value);
        PayM.Suppliers = rootNode.Attributes["currency"].Value;
        mListThirdMoney.Add(mListThirdMoney.Count, PayM);
    }

    private void AnalyZuanShiThirdType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "RechargeType3")
        {
            return;
        }
        PayForData PayZ = new PayForData();
        PayZ.PingguoPrice = Convert.ToInt32(rootNode.Attributes["acp_money"].Value);
        PayZ.PingguoValue = Convert.ToInt32(rootNode.Attributes["diamond"].Value);
        PayZ.Suppliers = rootNode.Attributes["currency"].Value;
        mListThirdZuanShi.Add(mListThirdZuanShi.Count, PayZ);
    }

    ///---------Shop Version---------
    private void AnalyShopVersionType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "shop_version")
        {
            return;
        }
        // The acp attribute must be an integer, or FormatException stops the load.
        mShopVersionType.mVersion = Convert.ToInt32(rootNode.Attributes["acp"].Value);
    }

    private void AnalyShopType(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "shop_type")
        {
            return;
        }
        // Overwrites the single shared object, so the last shop_type element wins.
        mShopType.mr = rootNode.Attributes["acp"].Value;
        mShopType.fkcard = rootNode.Attributes["third"].Value;
        mShopType.RefreshFriendTime1 = Convert.ToInt32(rootNode.Attributes["RefreshFriendTime1"].Value);
        mShopType.RefreshFriendTime2 = Convert.ToInt32(rootNode.Attributes["RefreshFriendTime2"].Value);
    }

    private void AnalyHornData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "hornplus")
        {
            return;
        }

        // Each level and count is overwritten in the shared HornData object.
        mHornData.HornLv1 = Convert.ToInt32(rootNode.Attributes["lv1"].Value);
        mHornData.HornNum1 = Convert.ToInt32(rootNode.Attributes["num1"].Value);
        mHornData.HornLv2 = Convert.ToInt32(rootNode.Attributes["lv2"].Value);
        mHornData.HornNum2 = Convert.ToInt32(rootNode.Attributes["num2"].Value);
    }

    private void AnalyRechargeData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "recharge_request")
        {
            return;
        }

        // The attribute is spelled noNemu in the file, and the name must match exactly.
        mRechargeData.NoMember = rootNode.Attributes["noNemu"].Value;
    }

    void AnalyRetrievePWdData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }

        if (rootNode.Name != "zhaohuimima_zc")
        {
            return;
        }
        // int.Parse throws FormatException on non-integer text, stopping the load here.
        mRetrievePWdData.FKValue = int.Parse(rootNode.Attributes["fkvalue"].Value);
        mRetrievePWdData.FKPrice = int.Parse(rootNode.Attributes["fkprice"].Value);
        mRetrievePWdData.PayType = int.Parse(rootNode.Attributes["paytype"].Value);
        mRetrievePWdData.AssetsData = rootNode.Attributes["mathfinish"].Value;
        mRetrievePWdData.Suppliers = rootNode.Attributes["currency"].Value;
    }

    void AnalyAccountTransferData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }

        if (rootNode.Name != "zhuanzhang_zc")
        {
            return;
        }
        // Same int.Parse rule; the last zhuanzhang_zc element wins.
        mAccountTransferData.FKValue = int.Parse(rootNode.Attributes["fkvalue"].Value);
        mAccountTransferData.FKPrice = int.Parse(rootNode.Attributes["fkprice"].Value);
        mAccountTransferData.PayType = int.Parse(rootNode.Attributes["paytype"].Value);
        mAccountTransferData.AssetsData = rootNode.Attributes["mathfinish"].Value;
        mAccountTransferData.DescData = rootNode.Attributes["mathdes"].Value;
        mAccountTransferData.Suppliers = rootNode.Attributes["currency"].Value;
    }

    /// <summary>
    /// 解析更换语音
    /// </summary>
    void AnalyChangeVoiceData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }

        if (rootNode.Name != "change_voice")
        {
            return;
        }
        mChangeVoiceData.AssetsData = rootNode.Attributes["mathfinish"].Value;
        mChangeVoiceData.DescData = rootNode.Attributes["mathdes"].Value;

        // Split on commas: "a,b,c" adds three entries, an empty attribute adds one empty entry,
        // and a trailing comma adds an empty last entry.
        string AssetsData = rootNode.Attributes["mathfinish_need"].Value;
        string[] AssetsDatas = AssetsData.Split(',');
        int count = AssetsDatas.Length;
        for (int AssIndex = 0; AssIndex < count; AssIndex++)
        {
            mChangeVoiceData.AssetsDataNeed.Add(AssetsDatas[AssIndex]);
        }

        // The descriptive list is split the same way; nothing ties its length to the assets list.
        string DescData = rootNode.Attributes["mathdes_need"].Value;
        string[] DescDatas = DescData.Split(',');
        int count1 = DescDatas.Length;
        for (int DescIndex = 0; DescIndex < count1; DescIndex++)
        {
            mChangeVoiceData.DescDataNeed.Add(DescDatas[DescIndex]);
        }
    }

    void AnalyFillToolData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }

        if (rootNode.Name != "fill_tool")
        {
            return;
        }
        // Both texts overwrite the shared FillToolData object; the last fill_tool element wins.
        mFillToolData.AssetsData = rootNode.Attributes["mathfinish"].Value;
        mFillToolData.DescData = rootNode.Attributes["mathdes"].Value;
    }
}
