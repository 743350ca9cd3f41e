/*
 * Loads chat lookup tables from the Config/ChatConfig XML resource into one lazily created shared
 * instance and serves them through getters. Load clears every table, then passes each child
 * element of the resources node to all eight parsers in turn. Each parser acts only on its own
 * element name, and the eight names differ, so one element fills at most one table. When a key is
 * absent, getters return null, 0, an empty string or a placeholder text. Several getters return
 * the live collections, so anything Load clears is also cleared for callers still holding them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class ChatConfig
{
    //聊天表情
    private Dictionary<int, ChatFace> mDictChatFaceData = new Dictionary<int, ChatFace>();
    private Dictionary<string, string> mDictChatWordsData = new Dictionary<string, string>();
    private Dictionary<int, string> mDictChangeText = new Dictionary<int, string>();
    private Dictionary<int, string> mDictChatChannel = new Dictionary<int, string>();
    private Dictionary<int, int> mDictChannelTime = new Dictionary<int, int>();
    /// <summary>
    /// Voice entries reuse ChatFace, but AnalyChatVoice fills only id, str, speed, loop and the
    /// animation name; the face-only fields keep their defaults.
    /// </summary>
    private Dictionary<int, ChatFace> mDicChatVoiceData = new Dictionary<int, ChatFace>();
    /// <summary>
    /// Kept in the order the volume elements appear in the file; GetVolumeData takes the first row
    /// that matches, so earlier rows win where ranges overlap.
    /// </summary>
    private List<VolumeData> mListVolumeData = new List<VolumeData>();
    /// <summary>
    /// Buffer reused by GetTextKey; it is refilled on every call rather than allocated anew.
    /// </summary>
    private List<string> mListTextKey = new List<string>();  
    private Dictionary<int, PaoMaDengQuickData> mDicPaoMaDengQuick = new Dictionary<int, PaoMaDengQuickData>();

    static ChatConfig mInst = null;
    /// <summary>
    /// Created on first access and never replaced, so every caller shares the tables that Load
    /// fills.
    /// </summary>
    public static ChatConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new ChatConfig();
            }
            return mInst;
        }
    }

	/// <summary>
	/// Returns the same list object every time after clearing and refilling it with the quick-word
	/// ids, so a list kept from an earlier call changes when this is called again; with no quick
	/// words it comes back empty.
	/// </summary>
	public List<string> GetTextKey()
	{
		mListTextKey.Clear();
		foreach(string key in mDictChatWordsData.Keys)
		{
			mListTextKey.Add(key);
		}
		return mListTextKey;
	}

    /// <summary>
    /// Null means no face element with this id was loaded, so callers check before using the
    /// result.
    /// </summary>
    public ChatFace GetFaceString(int id)
    {
        if (!mDictChatFaceData.ContainsKey(id))
        {
            return null;
        }
        return mDictChatFaceData[id];
    }

    public ChatFace GetVoiceString(int id)
    {
        if (!mDicChatVoiceData.ContainsKey(id))
        {
            return null;
        }
        return mDicChatVoiceData[id];
    }

    public string GetChatChannel(int id)
    {
        if (!mDictChatChannel.ContainsKey(id))
        {
            return string.Empty;
        }
        return mDictChatChannel[id];
    }

    /// <summary>
    /// Returns 0 for a channel with no ChannelChat element, which callers cannot tell apart from a
    /// configured value of 0.
    /// </summary>
    public int GetChannelTextTime(int id)
    {
        if (!mDictChannelTime.ContainsKey(id))
        {
            return 0;
        }
        return mDictChannelTime[id];
    }

    /// <summary>
    /// Falls back to the fixed text 未知 instead of null, so the result is never null.
    /// </summary>
    public string GetChangeText(int id)
    {
        if (!mDictChangeText.ContainsKey(id))
        {
            return "未知";
        }
        return mDictChangeText[id];
    }

    /// <summary>
    /// Exposes the live dictionary; Load clears and refills this same object.
    /// </summary>
    public Dictionary<int, ChatFace> GetDictChatFaceData
    {
        get { return mDictChatFaceData; }
    }

    //获得语音音量的数值
    public int GetVolumeData(int volume)
    {
        for (int i = 0; i < mListVolumeData.Count; i++ )
        {
            if (volume >= mListVolumeData[i].min && volume <= mListVolumeData[i].max)
            {
                return mListVolumeData[i].value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Keys are the id attribute kept as text, so "01" and "1" are different entries.
    /// </summary>
    public string GetChatWordsString(string id)
    {
        if (!mDictChatWordsData.ContainsKey(id))
        {
            return null;
        }
        return mDictChatWordsData[id];
    }

    public Dictionary<string, string> GetDictChatWordsData
    {
        get { return mDictChatWordsData; }
    }

    //预置了跑马灯文字库
    public Dictionary<int, PaoMaDengQuickData> GetDictPaoMaDengWordsData()
    {
        if (mDicPaoMaDengQuick == null)
        {
            return null;
        }
        return mDicPaoMaDengQuick;
    }

    public PaoMaDengQuickData GetPaoMaDengString(int id)
    {
        if (!mDicPaoMaDengQuick.ContainsKey(id))
        {
            return null;
        }
        return mDicPaoMaDengQuick[id];
    }

    /// <summary>
    /// Returns before clearing anything if the resource or its first node is missing, so a failed
    /// load keeps the previous tables.
    /// </summary>
    public void Load()
    {
        XmlDocument xDoc = StaticFunction.LoadXml("Config/ChatConfig");
        if (xDoc == null)
        {
            return;
        }
        XmlNode root_node = xDoc.FirstChild;
        if (root_node == null)
        {
            return;
        }
        mDictChatFaceData.Clear();
        mDictChatWordsData.Clear();
        mDictChangeText.Clear();
        mDictChatChannel.Clear();
        mDictChannelTime.Clear();
        mDicPaoMaDengQuick.Clear();
        mDicChatVoiceData.Clear();
        mListVolumeData.Clear();
		mListTextKey.Clear();
        // The first top-level node, for example an XML declaration, is stepped over; the parsers
        // read the children of the node after it.
        root_node = root_node.NextSibling; // resources
        XmlNodeList xNodeList = root_node.ChildNodes;
        for (int i = 0; i < xNodeList.Count; ++i)
        {
            // Comments, text and whitespace nodes are not XmlElements and are skipped.
            XmlElement chatelem = xNodeList[i] as XmlElement;
            if (null == chatelem)
            {
                continue;
            }
            // Every parser sees every element; the call order does not change the result because
            // each element name is handled by one parser only.
            AnalysisQuickWords(chatelem);
            AnalysisPaoMaDengQuickWords(chatelem);
            AnalyVolumeSDK(chatelem);
            AnalyChangeText(chatelem);
            AnalyChatChannel(chatelem);
            AnalyChannelTextTime(chatelem);
            AnalyChatFace(chatelem);
            AnalyChatVoice(chatelem);
        }
    }

    //解析语音
    private void AnalyChatVoice(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "voice")
        {
            return;
        }
        ChatFace chatData = new ChatFace();
        // A missing attribute makes the indexer return null, so .Value throws and Load stops
        // partway, leaving only the tables filled so far.
        chatData.face_id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        chatData.face_name = rootNode.Attributes["str"].Value;
        chatData.face_speed = Convert.ToInt32(rootNode.Attributes["speed"].Value);
        // loop is read as an integer first: "0" gives false and any other integer gives true,
        // while text such as "true" throws FormatException.
        chatData.face_loop = Convert.ToBoolean(Convert.ToInt32(rootNode.Attributes["loop"].Value));
        chatData.face_animation = rootNode.Attributes["name"].Value;
        // Dictionary.Add throws ArgumentException on a repeated id, which ends the load at this
        // element.
        mDicChatVoiceData.Add(chatData.face_id, chatData);
    }

    //解析表情
    private void AnalyChatFace(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "face")
        {
            return;
        }
        ChatFace chatData = new ChatFace();
        chatData.face_id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        chatData.face_name = rootNode.Attributes["str"].Value;
        chatData.face_animation = rootNode.Attributes["sprite_name"].Value;
        chatData.name = rootNode.Attributes["name"].Value;
        chatData.face_time = Convert.ToInt32(rootNode.Attributes["time"].Value);
        chatData.face_man = Convert.ToInt32(rootNode.Attributes["audio_man"].Value);
        chatData.face_wuman = Convert.ToInt32(rootNode.Attributes["audio_woman"].Value);
        chatData.face_wuman1 = Convert.ToInt32(rootNode.Attributes["audio_woman1"].Value);
        chatData.face_man1 = Convert.ToInt32(rootNode.Attributes["audio_man1"].Value);
        chatData.name1 = rootNode.Attributes["name1"].Value;
        mDictChatFaceData.Add(chatData.face_id, chatData);
    }

    //解析常用语
    void AnalysisQuickWords(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "quick_words")
        {
            return;
        }
        string chatID = rootNode.Attributes["id"].Value;
        string chatString = rootNode.Attributes["str"].Value;
        // The id stays a string key, so GetChatWordsString and GetTextKey use the text exactly as
        // written in the file.
        mDictChatWordsData.Add(chatID, chatString);
    }
    /// <summary>
    /// 语音音量解析
    /// </summary>
    private void AnalyVolumeSDK(XmlElement rootNode)
    {
        if (rootNode.Name != "volume")
        {
            return;
        }
        VolumeData tr = new VolumeData();
        // A row whose min exceeds its max can never match in GetVolumeData.
        tr.value = Convert.ToInt32(rootNode.Attributes["value"].Value);
        tr.min = Convert.ToInt32(rootNode.Attributes["min"].Value);
        tr.max = Convert.ToInt32(rootNode.Attributes["max"].Value);
        mListVolumeData.Add(tr);
    }

    //换行文字
    private void AnalyChangeText(XmlElement rootNode)
    {
        if (rootNode.Name != "change_text")
        {
            return;
        }
        ChangeText tr = new ChangeText();
        tr.value = Convert.ToInt32(rootNode.Attributes["value"].Value);
        tr.Chat = rootNode.Attributes["text"].Value;
        // Keyed by the value attribute; the ChangeText object only carries the two values into the
        // dictionary.
        mDictChangeText.Add(tr.value, tr.Chat);
    }

    //各种频道
    private void AnalyChatChannel(XmlElement rootNode)
    {
        if (rootNode.Name != "Channel")
        {
            return;
        }
        int ID = Convert.ToInt32(rootNode.Attributes["id"].Value);
        string Str = rootNode.Attributes["str"].Value;
        mDictChatChannel.Add(ID, Str);
    }

    //聊天CD时间
    private void AnalyChannelTextTime(XmlElement rootNode)
    {
        if (rootNode.Name != "ChannelChat")
        {
            return;
        }
        int ID = Convert.ToInt32(rootNode.Attributes["id"].Value);
        // The str attribute here holds a number and is converted to int; non-numeric text throws
        // FormatException.
        int Str = Convert.ToInt32(rootNode.Attributes["str"].Value);
        mDictChannelTime.Add(ID, Str);
    }

    //跑马灯常用语
    void AnalysisPaoMaDengQuickWords(XmlElement rootNode)
    {
        if (null == rootNode)
        {
            return;
        }
        if (rootNode.Name != "quick_PaoMaDeng_words")
        {
            return;
        }
        PaoMaDengQuickData Data = new PaoMaDengQuickData();
        // Keyed by the id attribute; a repeated id throws from Dictionary.Add.
        Data.id = Convert.ToInt32(rootNode.Attributes["id"].Value);
        Data.title = rootNode.Attributes["str"].Value;
        Data.content = rootNode.Attributes["content"].Value;
        mDicPaoMaDengQuick.Add(Data.id, Data);
    }
}
