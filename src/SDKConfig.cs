/*
 * Reads SDK settings from the Config/SDKConfig resource into a shared instance. Each child element
 * of the data element is offered to three parsers, and each parser acts only on its own element
 * name. shareSDK elements fill a dictionary keyed by their shareSDK attribute. A buglySDK element
 * overwrites the single Bugly record, and a TalkingSDK element overwrites the TalkingData record.
 */
using System.Xml;
using System.Collections.Generic;

public class SDKConfig
{
    private static SDKConfig mInst = null;
    public static SDKConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new SDKConfig();
            }
            return mInst;

        }
    }

    private Dictionary<string, ShareSDKData> mShareSDKList = new Dictionary<string, ShareSDKData>();
    private BuglySDKData mBuglySDKData = new BuglySDKData();
    
    //talking
    private TalkingData mTalkingData = new TalkingData();
    /// <summary>
    /// Returns null when no shareSDK element had this name, including when none were loaded.
    /// </summary>
    public ShareSDKData GetShareSDKData(string name)
    {
        for (int i = 0; i < mShareSDKList.Count; i++)
        {
            if (mShareSDKList.ContainsKey(name))
            {
                return mShareSDKList[name];
            }
        }
        return null;
    }

    //获取talking 
    public TalkingData GetTalkingData()
    {
        return mTalkingData;
    }

    /// <summary>
    /// The name is not used. There is one Bugly record, which holds the values of the last buglySDK
    /// element read.
    /// </summary>
    public BuglySDKData GetBuglySDKData(string name)
    {
        return mBuglySDKData;
    }

    public void Load()
    {
        XmlDocument doc = StaticFunction.LoadXml("Config/SDKConfig");
        if (doc == null)
        {
            return;
        }
        XmlNode root = doc.FirstChild;
        if (root == null)
        {
            return;
        }
        // The data element is the second top-level node of the file.
        root = root.NextSibling;
        XmlNodeList nodesNodeList = root.ChildNodes;
        for (int i = 0; i < nodesNodeList.Count; ++i)
        {
            XmlElement nodes = nodesNodeList[i] as XmlElement;
            if (nodes == null)
            {
                continue;
            }
            AnalysisShareSDK(nodes);
            AnalysisBuglySDK(nodes);
            AnalyTalkingSDK(nodes);
        }
    }

    //分析talkingsdk
    private void AnalyTalkingSDK(XmlElement rootNode)
    {
        if (rootNode == null)
        {
            return;
        }
        if (rootNode.Name != "TalkingSDK")
        {
            return;
        }
        // A missing attribute makes the indexer return null, so reading Value throws.
        mTalkingData.appid = rootNode.Attributes["appid"].Value;
        mTalkingData.channelId = rootNode.Attributes["channelId"].Value;
    }

    private void AnalysisShareSDK(XmlElement root)
    {
        if (root.Name != "shareSDK")
            return;
        ShareSDKData shareSDKData = new ShareSDKData();
        shareSDKData.name = root.Attributes["shareSDK"].Value;
        shareSDKData.appid = root.Attributes["appid"].Value;
        shareSDKData.appSecret = root.Attributes["appSecret"].Value;

        // Dictionary.Add throws on a repeated name. Load never clears this dictionary, so a second
        // Load throws on the first name.
        mShareSDKList.Add(shareSDKData.name, shareSDKData);
    }
    
    public void AnalysisBuglySDK(XmlElement root)
    {
        if (root.Name != "buglySDK")
            return;
        // The Bugly name is read from an attribute called shareSDK, as in AnalysisShareSDK.
        mBuglySDKData.name = root.Attributes["shareSDK"].Value;
        mBuglySDKData.appid = root.Attributes["appid"].Value;
        mBuglySDKData.appSecret = root.Attributes["appSecret"].Value;
    }
}
