/*
 * Loads tip message strings from the Config/MessageConfig XML resource into two string-keyed
 * tables and serves them from a lazily created shared instance. The same file defines
 * ActivityConfig, which parses XML text supplied by the caller for a view URL and a notice flag.
 * Both loaders walk the children of a root node and pass each element to parsers that act only on
 * their own element name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

/// <summary>
/// 游戏常用资源类 XML文件
/// </summary>
public class MessageConfig
{
    private Dictionary<string, string> mDictTipsMessageData = new Dictionary<string, string>();
    private Dictionary<string, string> mDictTipsMessageData1 = new Dictionary<string, string>();
    private Dictionary<string, string> mDictCreateCostData = new Dictionary<string, string>();

    static MessageConfig mInst = null;
    public static MessageConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new MessageConfig();
            }
            return mInst;
        }
    }

    /// <summary>
    /// Returns null for a key that no tips_message_string element supplied.
    /// </summary>
    public string GetTipMessageData(string key)
    {
        if(!mDictTipsMessageData.ContainsKey(key))
        {
            return null;
        }
        return mDictTipsMessageData[key];
    }

    /// <summary>
    /// Same lookup against the table filled from tips_message_string_1 elements.
    /// </summary>
    public string GetTipMessageData1(string key)
    {
        if(!mDictTipsMessageData1.ContainsKey(key))
        {
            return null;
        }
        return mDictTipsMessageData1[key];
    }

    //按消息id取tips文字，没有时为null
    public string GetString(int id)
    {
        // The id becomes its decimal text, so 1001 looks up the key "1001", in the first table
        // only.
        return GetTipMessageData(id.ToString());
    }

    /// <summary>
    /// Returns early if the resource or its first node is missing.
    /// </summary>
    public void Load()
    {
        XmlDocument xDoc = StaticFunction.LoadXml("Config/MessageConfig");
        if (xDoc == null)
        {
            return;
        }

        XmlNode root_node = xDoc.FirstChild;
        if (root_node == null)
        {
            return;
        }
        mDictTipsMessageData.Clear();

        // Steps over the first top-level node and reads the children of the node after it.
        root_node = root_node.NextSibling; // resources
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            XmlElement chatelem = xNodeList[i] as XmlElement;
            if (null == chatelem)
            {
                continue;
            }
            // The two parsers match different element names, so an element fills at most one
            // table.
            AnalysisTipMessageData(chatelem);
            AnalysisTipMessageData1(chatelem);
        }
    }

    //tips消息
    void AnalysisTipMessageData(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "tips_message_string")
        {
            return;
        }
        string id = rootNode.Attributes["id"].Value;
        string str = rootNode.Attributes["str"].Value;
        // A repeated id throws from Dictionary.Add and stops the load.
        mDictTipsMessageData.Add(id, str);
    }

    //tips消息1
    void AnalysisTipMessageData1(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "tips_message_string_1")
        {
            return;
        }
        string id = rootNode.Attributes["id"].Value;
        string str = rootNode.Attributes["str"].Value;
        mDictTipsMessageData1.Add(id, str);
    }

    //创建房间消耗解析
    private void AnalysisCreateCost(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "game_cost")
        {
            return;
        }
        string id = rootNode.Attributes["id"].Value;
        string str = rootNode.Attributes["str"].Value;
        mDictCreateCostData.Add(id, str);
    }
}

public class ActivityConfig
{
    static ActivityConfig instance = null;

    public static ActivityConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ActivityConfig();
            }
            return instance;
        }
    }

    /// <summary>
    /// Both values are reset by every Load call before any parsing.
    /// </summary>
    string mViewUrl = string.Empty;
    int mOpenNoticeView = 0;

    /// <summary>
    /// 界面展示URL
    /// </summary>
    public string viewUrl
    {
        get
        {
            return mViewUrl;
        }
    }

    /// <summary>
    /// 是否弹出公告界面
    /// </summary>
    public int openNoticeView
    {
        get
        {
            return mOpenNoticeView;
        }
    }

    /// <summary>
    /// Because of the reset, a null text or a text with no view element leaves the empty URL and 0;
    /// if the text fails to parse, LoadXml throws after the reset.
    /// </summary>
    public void Load(string text)
    {
        mViewUrl = string.Empty;
        mOpenNoticeView = 0;

        if (text == null)
        {
            return;
        }

        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced in the text are not fetched.
        xDoc.XmlResolver = null;
        xDoc.LoadXml(text);
        // The children of the document's first node are read directly, without the step to its
        // next sibling that the file loaders take.
        XmlNode root_node = xDoc.FirstChild;
        if (root_node == null)
        {
            return;
        }
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            XmlElement chatelem = xNodeList[i] as XmlElement;
            if (null == chatelem)
            {
                continue;
            }
            AnalysisView(chatelem);
        }
    }

    void AnalysisView(XmlElement node)
    {
        if (node == null)
        {
            return;
        }

        //界面请求
        if (node.Name == "view")
        {
            // node["url"] picks the first child element named url; its InnerText is taken as is,
            // including any surrounding whitespace.
            XmlElement _dec = node["url"];
            if (_dec != null)
            {
                mViewUrl = _dec.InnerText;
            }

            _dec = node["open_notice"];
            if (_dec != null)
            {
                // int.Parse throws FormatException on non-integer text; a later view element
                // overwrites both values.
                mOpenNoticeView = int.Parse(_dec.InnerText);
            }
        }
    }
}
