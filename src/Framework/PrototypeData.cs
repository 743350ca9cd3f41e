/*
 * Holds one prototype row as attribute-to-string pairs, loaded from either a table row or an XML
 * node, and then reads the ID entry into mPrototypeID. BaseDataPrototype converts the stored
 * strings to the requested type when asked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ATTRIB_TYPE;

/// <summary>
/// 原型数据：表格的一行，按属性存值，ID 在 TATTRIB_TYPE_ID 列
/// </summary>
public class PrototypeData
{
    public int mPrototypeID;

    protected Dictionary<TAttribType, string> mValues = new Dictionary<TAttribType, string>();

    /// <summary>
    /// 种类 ID：原型 ID 去掉后三位
    /// </summary>
    public static int GetKindID(int prototypeID)
    {
        // For example, 10001003 / 1000 = 10001.
        return prototypeID / 1000;
    }

    /// <summary>
    /// 读 DataTable 的一行，各列的属性是该表表头的属性
    /// </summary>
    public virtual void LoadData(string[] dataList, string type)
    {
        List<TAttribType> attribs = PrototypeManager.GetInstance().GetEunmListByTypename(type);
        // The shorter of header and row bounds the loop: extra cells are dropped, and attributes
        // with no cell stay unset.
        for (int i = 0; i < attribs.Count && i < dataList.Length; i++)
        {
            mValues[attribs[i]] = dataList[i].Trim();
        }
        LoadID();
    }

    /// <summary>
    /// 读 Xml 表的一个结点，属性名就是属性
    /// </summary>
    public virtual void LoadData(XmlNode node)
    {
        if (node.Attributes == null)
        {
            return;
        }
        // Attribute names that don't parse as a TAttribType are skipped, and XML values are stored
        // untrimmed, unlike table cells.
        foreach (XmlAttribute attr in node.Attributes)
        {
            TAttribType attrib;
            if (Enum.TryParse(attr.Name, out attrib))
            {
                mValues[attrib] = attr.Value;
            }
        }
        LoadID();
    }

    private void LoadID()
    {
        string id;
        if (mValues.TryGetValue(TAttribType.TATTRIB_TYPE_ID, out id))
        {
            // Text that isn't a number sets the ID to 0; with no ID entry the ID keeps its earlier
            // value.
            int.TryParse(id, out mPrototypeID);
        }
    }
}

/// <summary>
/// 带属性取值的原型
/// </summary>
public class BaseDataPrototype : PrototypeData
{
    /// <summary>
    /// 取属性值；没有这一列或为空时返回默认值，bool 列写 1/0 或 True/False
    /// </summary>
    public T GetPrototypeValue<T>(TAttribType attrib)
    {
        string value;
        if (!mValues.TryGetValue(attrib, out value) || value.Length == 0)
        {
            return default(T);
        }
        if (typeof(T) == typeof(bool))
        {
            // Only "1" or "true" in any case gives true; "0", "False" and any other text give
            // false.
            return (T)(object)(value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
        }
        // Invariant culture means "1.5" reads as 1.5 on any device locale; text that can't
        // convert, such as "abc" read as int, throws.
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// 道具在背包里的种类
/// </summary>
public enum ItemForBagType
{
    Stuff,
}

/// <summary>
/// 道具原型，子类在 InitProperTy 里定种类
/// </summary>
public class ItemPropertyType : BaseDataPrototype
{
    public ItemForBagType ItemType;

    public ItemPropertyType()
    {
        // The virtual call runs a subclass override before that subclass's constructor body, so
        // the override can't rely on anything that body sets.
        InitProperTy();
    }

    protected virtual void InitProperTy()
    {
    }
}
