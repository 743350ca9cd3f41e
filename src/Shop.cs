/*
 * Provides the XML and table loading helpers used by the config classes, several empty prototype
 * classes found by name through reflection, plain records for SDK settings, and the shop and VIP
 * configuration loaders. ShopConfig and VipConfig are lazily created singletons. Their Load reads
 * an XML resource through StaticFunction.LoadXml, walks the child elements of its data element and
 * turns each matching element into a record. ShopConfig keys its records by ID and copies them
 * into a list on the first GetShopDataList call. GameTableParser reads text tables from Resources
 * and splits them into lines.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityEngine;

using SolnoVia;

public static class StaticFunction
{
    /// <summary>
    /// Returns null when the resource is missing or is not a TextAsset. Malformed XML makes LoadXml
    /// throw.
    /// </summary>
    public static XmlDocument LoadXml(string fileName)
    {
        TextAsset xml = ResourcesManager.Instance.GetResources(fileName) as TextAsset;
        if (xml != null)
        {
            XmlDocument doc = new XmlDocument();
            Game.Instance.Print(fileName);
            doc.LoadXml(xml.text);
            return doc;
        }
        else
        {
            return null;
	    }
    }

    /// <summary>
    /// Parses XML passed in as a string, and returns null for a null or empty string. Setting
    /// XmlResolver to null stops the parser from fetching external entities or DTDs.
    /// </summary>
    public static XmlDocument LoadXmlByServer(string xml)
    {
        if (!string.IsNullOrEmpty(xml))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return doc;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Converts a screen position to coordinates relative to the screen centre, divided by the
    /// panel's scale. Example: on a 1280x720 screen with panel scale 0.5, screen point (1000, 500)
    /// becomes ((1000 - 640) / 0.5, (500 - 360) / 0.5) = (720, 280).
    /// </summary>
    public static Vector3 GetNGUIPosition(BaseUI baseUI, Vector3 screenPos)
    {
        UIStretch uiStretch = baseUI.GetComponentInChildren<UIStretch>();
        // Without a UIStretch child, or without a UIPanel on it, the result is the origin, which
        // looks the same as a real centre point.
        if (uiStretch == null)
            return Vector3.zero;
        UIPanel panel = uiStretch.GetComponent<UIPanel>();
        if (panel == null)
            return Vector3.zero;
        float x = (screenPos.x - UnityEngine.Screen.width / 2f) / panel.transform.localScale.x;
        float y = (screenPos.y - UnityEngine.Screen.height / 2f) / panel.transform.localScale.y;
        return new Vector3(x, y, 0);
    }
}

//统计数据
public class StatisticsPrototype : BaseDataPrototype
{

}

//道具（神秘商店)
public class StoreItemPrototype : BaseDataPrototype
{
}

public class StuffProtoType : ItemPropertyType
{
    /// <summary>
    /// Runs the base initialisation first, then sets ItemType to Stuff over whatever the base set.
    /// </summary>
    protected override void InitProperTy()
    {
        base.InitProperTy();
        ItemType = ItemForBagType.Stuff;
    }
}
public class TestMethodPropsProtoType : BaseDataPrototype
{
}

//文字表
public class WordPrototype : BaseDataPrototype
{
}
public class ShareSDKData
{
    public string name = string.Empty;
    public string appid = string.Empty;
    public string appSecret = string.Empty;
}

public class BuglySDKData
{
    public string name = string.Empty;
    public string appid = string.Empty;
    public string appSecret = string.Empty;
}

public class TalkingData
{
    public string appid = string.Empty;
    public string channelId = string.Empty;
}
public class GameTableParser : MonoBehaviour
{
    public static string[] GetDataFromStaticTable(string path)
    {
        TextAsset text = (TextAsset)Resources.Load(path, typeof(TextAsset));
        // Splits on '\r' only, so in CRLF files every line after the first starts with '\n', and a
        // trailing line break adds a final empty element.
        string[] tmpDataList = text.text.Split('\r');
        return tmpDataList;
    }

    private static string GetCustomXmlPath(string xmlName)
    {
        // Example: xmlName Save gives <persistentDataPath>/Save.xml.
        return Application.persistentDataPath + "/" + xmlName + ".xml";
    }

    private static XmlDocument LoadCustomXml(string xmlName)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        try
        {
            xmlDocument.Load(GetCustomXmlPath(xmlName));
        }
        catch (System.Exception)
        {
            // Any load failure, such as a missing file or bad XML, yields null instead of an
            // exception.
            xmlDocument = null;
        }

        return xmlDocument;
    }

    private static void SaveCustomXml(string name)
    {

    }
}



public class ShopData
{
    public uint id;
    public string name;
    public string sku;
    public int weight;
    public float price;
    public int vipExp;
    public int money;
    public string type;
    public string icon;
    public float bonus;
    public uint time;
    public int rmb;
    public float rmbBonus;
    public string des;
    public string activityicon;
    public TPlayerFlagBit flag;
    /// <summary>
    /// The comparisons are exact and case-sensitive, matching the view_type strings the loaders
    /// accept.
    /// </summary>
    public bool IsShopMoney()
    {
        if (type == "SHOP")
        {
            return true;
        }
        return false;
    }
    public bool IsShopDiamond()
    {
        if (type == "SHOP_RMB")
        {
            return true;
        }
        return false;
    }
}

public class FirstPayData
{
    public uint id;
    public string flag = string.Empty;
    public float price;
    public int money;
    public string name = string.Empty;
}
public class ShopConfig
{
    private static ShopConfig mInst = null;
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

    private Dictionary<uint, ShopData> mShopDataDic = new Dictionary<uint, ShopData>();
    /// <summary>
    /// Filled from mShopDataDic on the first GetShopDataList call and returned as is afterwards.
    /// Load does not clear it, so records loaded later are not added to it.
    /// </summary>
    private List<ShopData> mShopDataList = new List<ShopData>();
    private FirstPayData mFirstPayData = new FirstPayData();
    public void Load()
    {
        XmlDocument doc = StaticFunction.LoadXml("Config/ShopConfig");
        if (doc == null)
        {
            return;
        }
        XmlNode root = doc.FirstChild;
        if (root == null)
        {
            return;
        }
        // Cleared only after the file is found, so a Load that finds no file keeps the previous
        // records.
        mShopDataDic.Clear();

        root = root.NextSibling;
        XmlNodeList nodesNodeList = root.ChildNodes;
        for (int i = 0; i < nodesNodeList.Count; ++i)
        {
            XmlElement nodes = nodesNodeList[i] as XmlElement;
            if (nodes == null)
            {
                continue;
            }
            // Only the iOS parser is called here.
            AnalysisItemInfo1(nodes);
        }
    }

    private void AnalysisItemInfo1(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "item")
        {
            return;
        }

        // An item is kept only when its platform attribute equals this enum's integer value.
        // Elements without the attribute are skipped.
        TSystemType osType = TSystemType.TSYSTEM_TYPE_IOS;

        if (rootNode.Attributes["platform"] == null)
        {
            return;
        }

        // Convert.ToInt32 throws on a platform value that is not numeric.
        if (System.Convert.ToInt32(rootNode.Attributes["platform"].Value) != (int)osType)
        {
            return;
        }

        string view_type = rootNode.Attributes["view_type"].Value;
        if (view_type != "SHOP" && view_type != "SHOP_RMB")
        {
            return;
        }

        ShopData shopData = new ShopData();
        // id, title, sku, weight, prices, base_rmb and icon must all be present. If one is
        // missing, reading Value on the null attribute throws.
        shopData.id = uint.Parse(rootNode.Attributes["id"].Value);
        shopData.name = rootNode.Attributes["title"].Value;
        shopData.sku = rootNode.Attributes["sku"].Value;
        shopData.weight = int.Parse(rootNode.Attributes["weight"].Value);
        // InvariantCulture keeps "0.99" parsing as 0.99 on devices whose locale uses a comma as
        // the decimal separator.
        shopData.price = float.Parse(rootNode.Attributes["prices"].Value, CultureInfo.InvariantCulture);
        shopData.type = rootNode.Attributes["view_type"].Value;
        shopData.rmb = int.Parse(rootNode.Attributes["base_rmb"].Value);
        if (rootNode.Attributes["rmb_bonus"] != null)
        {
            shopData.rmbBonus = float.Parse(rootNode.Attributes["rmb_bonus"].Value, CultureInfo.InvariantCulture);
        }
        if (rootNode.Attributes["description"] != null)
        {
            shopData.des = rootNode.Attributes["description"].Value;
        }
        if (rootNode.Attributes["add_vip_exp"] != null)
        {
            shopData.vipExp = int.Parse(rootNode.Attributes["add_vip_exp"].Value);
        }
        shopData.icon = rootNode.Attributes["icon"].Value;
        // Add throws on an id repeated within the file.
        mShopDataDic.Add(shopData.id, shopData);
    }
        
    /// <summary>
    /// Android variant: besides SHOP and SHOP_RMB items it keeps NEWBIE items. A NEWBIE item gets
    /// base money and a TPlayerFlagBit named by only_one, but no type, so IsShopMoney and
    /// IsShopDiamond are false for it.
    /// </summary>
    private void AnalysisItemInfo(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "item")
        {
            return;
        }

        TSystemType osType = TSystemType.TSYSTEM_TYPE_KING_ANDROID;

        if (rootNode.Attributes["platform"] == null)
        {
            return;
        }

        if (System.Convert.ToInt32(rootNode.Attributes["platform"].Value) != (int)osType)
        {
            return;
        }

        string view_type = rootNode.Attributes["view_type"].Value;
        if (view_type != "SHOP" && view_type != "SHOP_RMB")
        {
            if (view_type == "NEWBIE")
            {
                ShopData shopData = new ShopData();
                shopData.id = uint.Parse(rootNode.Attributes["id"].Value);
                shopData.price = float.Parse(rootNode.Attributes["prices"].Value, CultureInfo.InvariantCulture);
                shopData.money = int.Parse(rootNode.Attributes["base_money"].Value);
                // Enum.Parse accepts a member name or number and throws on anything else.
                shopData.flag = (TPlayerFlagBit)Enum.Parse(typeof(TPlayerFlagBit), rootNode.Attributes["only_one"].Value);

                shopData.name = rootNode.Attributes["title"].Value;
                shopData.sku = rootNode.Attributes["sku"].Value;

                mShopDataDic.Add(shopData.id, shopData);
            }
            return;    
        }

        ShopData shopData1 = new ShopData();
        shopData1.id = uint.Parse(rootNode.Attributes["id"].Value);
        shopData1.name = rootNode.Attributes["title"].Value;
        shopData1.sku = rootNode.Attributes["sku"].Value;
        shopData1.weight = int.Parse(rootNode.Attributes["weight"].Value);
        shopData1.price = float.Parse(rootNode.Attributes["prices"].Value, CultureInfo.InvariantCulture);
        shopData1.type = rootNode.Attributes["view_type"].Value;
        if (shopData1.IsShopMoney())
        {
            shopData1.money = int.Parse(rootNode.Attributes["base_money"].Value);
            if (rootNode.Attributes["bonus"] != null)
            {
                // For SHOP items the bonus attribute is stored in rmbBonus, and the bonus field
                // stays 0.
                shopData1.rmbBonus = float.Parse(rootNode.Attributes["bonus"].Value, CultureInfo.InvariantCulture);
            }
        }
        else if (shopData1.IsShopDiamond())
        {
            shopData1.rmb = int.Parse(rootNode.Attributes["base_rmb"].Value);
            if (rootNode.Attributes["rmb_bonus"] != null)
            {
                shopData1.rmbBonus = float.Parse(rootNode.Attributes["rmb_bonus"].Value, CultureInfo.InvariantCulture);
            }
        }
        if (rootNode.Attributes["description"] != null)
        {
            shopData1.des = rootNode.Attributes["description"].Value;
        }
        shopData1.icon = rootNode.Attributes["icon"].Value;
        mShopDataDic.Add(shopData1.id, shopData1);
    }

    public ShopData GetShopMoneyInfo(uint id)
    {
        if (!mShopDataDic.ContainsKey(id))
        {
            return null;
        }
        return mShopDataDic[id];
    }

    /// <summary>
    /// The list is built once. Its order is the dictionary's enumeration order, which Dictionary
    /// does not guarantee to match the file.
    /// </summary>
    public List<ShopData> GetShopDataList()
    {
        if (mShopDataList.Count > 0)
        {
            return mShopDataList;
        }
        var list = mShopDataDic.GetEnumerator();
        while (list.MoveNext())
        {
            ShopData shopData = list.Current.Value as ShopData;
            if (shopData == null)
            {
                continue;
            }
            mShopDataList.Add(shopData);
        }
        return mShopDataList;
    }
}

public class VipData
{
    public int level_up_exp;
    public double buy_money;
    public int bonus;
    public int buy_back_add_num;
}

public class VipConfig
{
    private static VipConfig mInst = null;
    public static VipConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new VipConfig();
            }
            return mInst;

        }
    }

    /// <summary>
    /// Holds one entry per level_up element, in file order.
    /// </summary>
    private List<VipData> mVipDataList = new List<VipData>();

    public List<VipData> GetVipList()
    {
        return mVipDataList;
    }

    public void Load()
    {
        XmlDocument doc = StaticFunction.LoadXml("Config/VIPConfig");
        if (doc == null)
        {
            return;
        }
        XmlNode root = doc.FirstChild;
        if (root == null)
        {
            return;
        }
        // Cleared only after the file has loaded, so repeated Load calls replace the list while a
        // missing file keeps the old one.
        mVipDataList.Clear();

        root = root.NextSibling;
        XmlNodeList nodesNodeList = root.ChildNodes;
        for (int i = 0; i < nodesNodeList.Count; ++i)
        {
            XmlElement nodes = nodesNodeList[i] as XmlElement;
            if (nodes == null)
            {
                continue;
            }
            AnalysisVipInfo(nodes);
        }
    }

    private void AnalysisVipInfo(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "level_up")
        {
            return;
        }
        VipData vipData = new VipData();
        // The integer attributes use Convert.ToInt32 with the current culture, while buy_money is
        // parsed with InvariantCulture.
        vipData.buy_back_add_num = System.Convert.ToInt32(rootNode.Attributes["buy_back_add_num"].Value);
        vipData.level_up_exp = System.Convert.ToInt32(rootNode.Attributes["level_up_exp"].Value);
        vipData.buy_money = System.Convert.ToDouble(rootNode.Attributes["buy_money"].Value, CultureInfo.InvariantCulture);
        vipData.bonus = System.Convert.ToInt32(rootNode.Attributes["bonus"].Value);

        mVipDataList.Add(vipData);
    }
}
