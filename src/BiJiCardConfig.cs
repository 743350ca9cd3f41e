/*
 * Loads card artwork paths from Config/BiJiCardData into a two-level table keyed by color and then
 * by value. It serves single lookups through GetCardinfo. A shared singleton holds the table
 * together with fixed layout numbers. Load must run before lookups, because the table starts
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BiJicardInfo
{
    public BiJicardInfo()
    {
    }
    public string numTex { get; set; }
    public string colTex { get; set; }
    public string cenTex { get; set; }
}

public class BiJiCardConfig
{
    public BiJiCardConfig()
    {
    }

    private static BiJiCardConfig mInst = null;
    /// <summary>
    /// Created lazily on first access with no locking. Every caller gets the same table.
    /// </summary>
    public static BiJiCardConfig Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = new BiJiCardConfig();
            }

            return mInst;
        }
    }

    /// <summary>
    /// The outer key is the card's color attribute and the inner key is its value attribute.
    /// </summary>
    private Dictionary<uint, Dictionary<uint, BiJicardInfo>> mCardData = new Dictionary<uint, Dictionary<uint, BiJicardInfo>>();
    float[] mWeightLayout = { 10, 5, 5,5};
    float[] mHeightLayout = { 30, 5, 5,5};
    float mOffsetXCard = 25;
    /// <summary>
    /// Returns the field's own array, so writes through it change the layout that every caller
    /// sees.
    /// </summary>
    public float[] WeightLayout
    {
        get
        {
            return mWeightLayout;
        }
    }

    public float[] HeightLayout
    {
        get
        {
            return mHeightLayout;
        }
    }
    public float OffsetXCard
    {
        get
        {
            return mOffsetXCard;
        }
    }
    /// <summary>
    /// Returns null when either the color or the value is absent. For example, if color 2 was never
    /// loaded, any value asked for under color 2 gives null.
    /// </summary>
    public BiJicardInfo GetCardinfo(uint col, uint val)
    {
        if (!mCardData.ContainsKey(col))
        {
            return null;
        }

        if (!mCardData[col].ContainsKey(val))
        {
            return null;
        }

        return mCardData[col][val];
    }
    private void Reset()
    {
        mCardData.Clear();
    }

    public void Load()
    {
        // A missing file leaves the table unchanged.
        XmlDocument xml = StaticFunction.LoadXml("Config/BiJiCardData");
        if (xml == null)
        {
            return;
        }

        // The first child node is skipped, so the element that holds the card entries must be the
        // document's second node.
        XmlNode root = xml.FirstChild;
        root = root.NextSibling;

        XmlNodeList childList = root.ChildNodes;

        for (int i = 0; i < childList.Count; ++i)
        {
            XmlNode node = childList[i];

            if (node == null)
            {
                continue;
            }

            // Only guandan_card elements are read; other children are ignored.
            if (node.Name == "guandan_card")
            {
                BiJicardInfo info = new BiJicardInfo();

                // Each entry needs all five attributes. A missing one makes the indexer return
                // null, and reading Value then throws.
                uint col = System.Convert.ToUInt32(node.Attributes["color"].Value);
                uint val = System.Convert.ToUInt32(node.Attributes["value"].Value);

                info.numTex = node.Attributes["value_path"].Value;
                info.colTex = node.Attributes["color_path"].Value;
                info.cenTex = node.Attributes["center_path"].Value;


                // The first card of a color creates that color's inner table. A repeated color and
                // value pair makes Add throw.
                if (!mCardData.ContainsKey(col))
                {
                    Dictionary<uint, BiJicardInfo> dict = new Dictionary<uint, BiJicardInfo>();
                    dict.Add(val, info);
                    mCardData.Add(col, dict);
                }
                else
                {
                    mCardData[col].Add(val, info);
                }

            }
        }

    }
}
