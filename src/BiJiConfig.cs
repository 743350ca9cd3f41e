/*
 * Reads Config/GameBiJi into two tables held by a lazily created singleton. One table gives
 * per-state times, turned into whole units by integer division by 1000. The other gives show-down
 * event entries keyed by their val attribute. Load passes each child element of the second
 * top-level node to both parsers, and each parser acts only on the element names it knows.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using SolnoVia;

public class BiJiShowDownEvent
{
    /// <summary>
    /// Filled from one biji_showdown_event element. number and scoreDict are set only when the
    /// number attribute has exactly three parts.
    /// </summary>
    public string name = string.Empty;
    public string spritename = string.Empty;
    public string des = string.Empty;
    public int count = 1;
    public uint val;
    public int number;
    public Dictionary<int, int> scoreDict;
    public Dictionary<int, string> desDict;
}


public class BiJiConfig
{
    public BiJiConfig()
    {
    }

    private static BiJiConfig mInst = null;
    public static BiJiConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new BiJiConfig();
            }

            return mInst;
        }
    }

    private Dictionary<uint, BiJiShowDownEvent> mBiJiShowDownEventDic = new Dictionary<uint, BiJiShowDownEvent>();
    private Dictionary<SolnoVia.TCCRoomState, int> mRunFastStateTime = new Dictionary<TCCRoomState, int>();

    /// <summary>
    /// States with no configured time return 0.
    /// </summary>
    public int GetStateTime(SolnoVia.TCCRoomState state)
    {
        if (!mRunFastStateTime.ContainsKey(state))
        {
            return 0;
        }
        return mRunFastStateTime[state];
    }

    /// <summary>
    /// Returns null for an unknown val.
    /// </summary>
    public BiJiShowDownEvent GetBiJiShowDownEventData(uint val)
    {
        if (!mBiJiShowDownEventDic.ContainsKey(val))
        {
            return null;
        }
        return mBiJiShowDownEventDic[val];
    }

    /// <summary>
    /// Returns the live table itself, so changes made by callers affect later lookups.
    /// </summary>
    public Dictionary<uint, BiJiShowDownEvent> GeNiuNiuShowDownEventData()
    {
        return mBiJiShowDownEventDic;
    }
    public void Load()
    {
        XmlDocument xml = StaticFunction.LoadXml("Config/GameBiJi");
        if (xml == null)
        {
            return;
        }

        XmlNode root = xml.FirstChild;

        if (root == null)
        {
            return;
        }
        // Only the time table is cleared before parsing. The event table is not cleared here.
        mRunFastStateTime.Clear();
        // The first node is skipped, so the entries must sit under the second top-level node.
        root = root.NextSibling;

        XmlNodeList childNodes = root.ChildNodes;

        for (int i = 0; i < childNodes.Count; i++)
        {
            XmlElement element = childNodes[i] as XmlElement;

            if (element == null) continue;
            AnalysiStateTime(element);
            AnalysiNiuNiuShowDownEventData(element);
        }
    }

    /// <summary>
    /// Six element names map to six room states, and any other name is ignored. The time uses
    /// integer division, so 15500 is stored as 15. A repeated name makes Add throw.
    /// </summary>
    void AnalysiStateTime(XmlElement root)
    {
        if (root.Name == "wait_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_WAIT, int.Parse(root.Attributes["time"].Value) / 1000);
        }
        else if (root.Name == "relieve_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_RELIEVE_ROOM, int.Parse(root.Attributes["time"].Value) / 1000);
        }
        else if (root.Name == "showdown_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_SHOWDOWM, int.Parse(root.Attributes["time"].Value) / 1000);
        }
        else if (root.Name == "action_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_ACTION, int.Parse(root.Attributes["time"].Value) / 1000);
        }
        else if (root.Name == "lockcard_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_LOCKCARD, int.Parse(root.Attributes["time"].Value) / 1000);
        }
        else if (root.Name == "bigshowdown_time")
        {
            mRunFastStateTime.Add(TCCRoomState.CCRS_BIGSHOWDOWN, int.Parse(root.Attributes["time"].Value) / 1000);
        }
    }

    /// <summary>
    /// The val, name, spritename, des, count and number attributes must all be present, or reading
    /// Value throws.
    /// </summary>
    void AnalysiNiuNiuShowDownEventData(XmlElement root)
    {
        if (root == null)
        {
            return;
        }
        if (root.Name != "biji_showdown_event")
        {
            return;
        }
        BiJiShowDownEvent biJiShowDownEventData = new BiJiShowDownEvent();
        biJiShowDownEventData.val = System.Convert.ToUInt32(root.Attributes["val"].Value);
        biJiShowDownEventData.name = root.Attributes["name"].Value;
        biJiShowDownEventData.spritename = root.Attributes["spritename"].Value;
        biJiShowDownEventData.des = root.Attributes["des"].Value;
        biJiShowDownEventData.count = System.Convert.ToInt32(root.Attributes["count"].Value);

        string numberValue = root.Attributes["number"].Value;
        // An empty number attribute returns before the event is stored, so that val never appears
        // in the table.
        if (string.IsNullOrEmpty(numberValue))
        {
            return;
        }
        string[] numberArray = numberValue.Split(',');
        // For "2,1,3", number becomes 2 and scoreDict becomes {1:2, 2:1, 3:3}; the loop runs i
        // from 1 to 3 and reads index i-1. Any other part count stores the event with number 0 and
        // a null scoreDict.
        if (numberArray.Length == 3)
        {
            biJiShowDownEventData.number = System.Convert.ToInt32(numberArray[0]);
            biJiShowDownEventData.scoreDict = new Dictionary<int, int>();
            for (int i = 1; i <= numberArray.Length; i++)
            {
                biJiShowDownEventData.scoreDict.Add(i, System.Convert.ToInt32(numberArray[i - 1]));
            }
        }
        // A repeated val makes Add throw.
        mBiJiShowDownEventDic.Add(biJiShowDownEventData.val, biJiShowDownEventData);
    }
}
