/*
 * Loads game prototype tables from text resources into lookups keyed by prototype ID, by table
 * type name and by attribute type. LoadXml first runs InitData on the ProtoType definition table,
 * which maps each attribute type to a table name and a replace flag. It then runs LoadData on a
 * fixed list of table names, and LoadData uses each name to find a class by reflection and creates
 * one instance per row. Callers reach the shared instance through GetInstance and query it with
 * the Get methods after Load. Release empties the prototype lookups so that the tables can be
 * loaded again.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using ATTRIB_TYPE;
using UnityEngine;

public class PrototypeManager : ILoad
{
    /// <summary>
    /// Only Load changes this. Load does not check it, so Load can run from any state.
    /// </summary>
    private EnumObjectState state = EnumObjectState.Initial;

    /// <summary>
    /// 所有静态的Xml数据
    /// </summary>
    private Dictionary<int, PrototypeData> mAllPrototypeDict = new Dictionary<int, PrototypeData>();

    /// <summary>
    /// 各个类型的Xml数据策划配置表,e.g:"HeroPrototype"
    /// </summary>
    private Dictionary<String, List<PrototypeData>> mAllPrototyByType = new Dictionary<string,List<PrototypeData>>();

    /// <summary>
    /// 同种类型下的的属性,e.g:"AchievementPrototype"
    /// </summary>

    private Dictionary<TAttribType, string> m_DicDataTypeDefine = new Dictionary<TAttribType, string>();

    /// <summary>
    /// 各个类型的属性是否替换1:替换，0不替换
    /// </summary>
    private Dictionary<TAttribType, bool> m_DicDataIsRePlace = new Dictionary<TAttribType, bool>();

    /// <summary>
    ///存储定表单数据
    /// </summary>
    private Dictionary<String, PrototypeStaticData> m_DicAllStaticTable = new Dictionary<string, PrototypeStaticData>();

    /// <summary>
    /// DataTable 类名 与  值
    /// </summary>
    private Dictionary<String, List<TAttribType>> m_DicTypeAllData = new Dictionary<string, List<TAttribType>>();

    /// <summary>
    /// Created by the first GetInstance call and reused by every later call.
    /// </summary>
    private static PrototypeManager mManager = null;

    public static PrototypeManager GetInstance()
    {
        if (mManager == null)
        {
            mManager = new PrototypeManager();
        }
        return mManager;
    }
    /// <summary>
    /// 根据类名获取属性列表
    /// </summary>
    /// <param name="nameType"></param>
    /// <returns></returns>
    public List<TAttribType> GetEunmListByTypename(string nameType)
    {
        // Returns null when the table name has not been loaded, because TryGetValue leaves the out
        // value null on a miss.
        List<TAttribType> tmpRetDataList = null;
        if (m_DicTypeAllData.TryGetValue(nameType, out tmpRetDataList))
        {
            return tmpRetDataList;
        }
        return tmpRetDataList;
    }

    /// <summary>
    /// 属性对应的表单类型
    /// </summary>
    /// <param name="enumID"></param>
    /// <returns></returns>
    public string GetTypeByEnumID(TAttribType enumID)
    {
        // On a miss, TryGetValue sets the out value to null, so an unknown attribute type yields
        // null rather than string.Empty.
        string tmpStrRet = string.Empty;
        if (m_DicDataTypeDefine.TryGetValue(enumID ,out tmpStrRet))
        {
            return tmpStrRet;
        }
        return tmpStrRet;
    }

    /// <summary>
    /// Reads an XML prototype file in which the data element names the record class in its type
    /// attribute and each child node holds one record.
    /// </summary>
    private void LoadXMLData(string name)
    {
        XmlDocument doc = StaticFunction.LoadXml("Config" + name);
        if (doc == null)
        {
            Debug.LogError("No " + name);
            return;
        }
        // Skips the first top-level node and treats its next sibling as the data element.
        XmlNode root = doc.FirstChild;
        root = root.NextSibling;
        string type = root.Attributes["type"].Value;
        Assembly ass = Assembly.GetExecutingAssembly();
        Type t = ass.GetType(type);
        if (t == null)
        {
            return;
        }


        XmlNodeList nodes = root.ChildNodes;

        List<PrototypeData> typeList = null;

        for (int i = 0; i < nodes.Count; i++)
        {
            XmlNode node = nodes[i];
            // Activator needs a parameterless constructor. The as cast yields null if the class
            // does not derive from PrototypeData.
            PrototypeData data = Activator.CreateInstance(t) as PrototypeData;
            data.LoadData(node);
            // The first record with a given ID is kept. Later duplicates, even those from other
            // files, are only logged.
            if (!mAllPrototypeDict.ContainsKey(data.mPrototypeID))
            {
                mAllPrototypeDict.Add(data.mPrototypeID, data);

                if (!mAllPrototyByType.TryGetValue(type, out typeList))
                {
                    typeList = new List<PrototypeData>();
                    mAllPrototyByType.Add(type, typeList);
                }
                typeList.Add(data);
            }
            else
            {
                GameDebug.LogError("Prototype repeat key flie: " + name + " ,prototypeID: " + data.mPrototypeID);
            }
        }
    }
    /// <summary>
    /// Reads a tab-separated table from Resources/DataTable/&lt;name&gt;. Row 0 names the columns
    /// as TAttribType members, each later row holds one record, and the table name is also the name
    /// of the reflected class.
    /// </summary>
    private void LoadData(string name)
    {

        string[] allDataList = GameTableParser.GetDataFromStaticTable("DataTable/" + name);
        // A table with only a header row, or with no rows, adds no records and no column list.
        if (allDataList.Length < 2)
        {
            return;
        }
        string type = name;
        Assembly ass = Assembly.GetExecutingAssembly();
        Type t = ass.GetType(type);
        if (t == null)
        {
            GameDebug.LogError("Type Error");
            return;
        }
        //获取当前属性
        string[] propertyList = allDataList[0].Split('\t');
        if (propertyList.Length < 1)
        {
            return;
        }
        List<TAttribType> dataType = new List<TAttribType>();
        for (int i = 0; i < propertyList.Length; i++)
        {
            string strEunm = propertyList[i];
            // Enum.Parse throws on any header that is not a TAttribType member name, which stops
            // the whole load.
            TAttribType attrType = (TAttribType)Enum.Parse(typeof(TAttribType), strEunm);
            dataType.Add(attrType);
        }
        // Add throws if the same table is loaded twice with no Release in between, since only
        // Release clears this dictionary.
        m_DicTypeAllData.Add(name, dataType);
        List<PrototypeData> typeList = null;
        //从第二行开始取数据
        for (int i = 1; i < allDataList.Length; ++i)
        {
            string[] dataList = allDataList[i].Split('\t');
            // Lines with fewer than two fields are skipped, such as the empty piece after a
            // trailing line break.
            if (dataList.Length < 2)
            {
                continue;
            }
            PrototypeData data = Activator.CreateInstance(t) as PrototypeData;
            // The new instance parses its own row and also receives the table name.
            data.LoadData(dataList,type);
            if (!mAllPrototypeDict.ContainsKey(data.mPrototypeID))
            {
                mAllPrototypeDict.Add(data.mPrototypeID, data);

                if (!mAllPrototyByType.TryGetValue(type, out typeList))
                {
                    typeList = new List<PrototypeData>();
                    mAllPrototyByType.Add(type, typeList);
                }
                typeList.Add(data);
            }
            else
            {
                GameDebug.LogError("Prototype repeat key flie: " + name + " ,prototypeID: " + data.mPrototypeID);
            }
        }
    }

    /// <summary>
    /// Creates the PrototypeStaticData subclass called name and loads it from
    /// Data/static_table/&lt;name&gt;. The first table registered under a name is kept.
    /// </summary>
    private void LoadStaticTable(string name)
    {
        //反射类
        Assembly ass2 = Assembly.GetExecutingAssembly();
        Type t = ass2.GetType(name);
        // If no class has this name, GetType returns null and CreateInstance throws.
        PrototypeStaticData data = Activator.CreateInstance(t) as PrototypeStaticData;

        //------------文件地址-------------
        string tmpStrFileDir = "Data/static_table/" + name;

        data.OnLoadData(tmpStrFileDir);//加载数据

        //------------文件地址------------
        if (!m_DicAllStaticTable.ContainsKey(name))
        {
            m_DicAllStaticTable.Add(name, data);
        }
        else
        {
            Game.Instance.Print("Prototype repeat key flie:{} ,prototypeID:{1}", name, data.m_nGlobalID);
        }
    }

    /// <summary>
    /// Reads the comma-separated ProtoType table and skips its header row. Each data row gives the
    /// attribute type name in column 1, the table type name in column 3 and the replace flag in
    /// column 5.
    /// </summary>
    private void InitData()
    {
        string[] AllDataList = GameTableParser.GetDataFromStaticTable("DataTable/ProtoType");

        for (int i = 1; i < AllDataList.Length; ++i)
        {
            string[] dataList = AllDataList[i].Split(',');
            if (dataList.Length < 2)
            {
                continue;
            }
            TAttribType htype = (TAttribType)Enum.Parse(typeof(TAttribType), dataList[1]);
            string type = dataList[3];
            // bool.Parse accepts True or False in any letter case and throws on anything else,
            // such as 1 or 0.
            bool isReplace = bool.Parse(dataList[5]);
            // Both dictionaries are filled only here and together, so they hold the same keys. A
            // repeated attribute type keeps its first definition.
            if (!m_DicDataTypeDefine.ContainsKey(htype))
            {
                m_DicDataTypeDefine.Add(htype, type); m_DicDataIsRePlace.Add(htype, isReplace);
            }
        }
    }

    /// <summary>
    /// Set to false once LoadXml has read every table in its list.
    /// </summary>
    public bool bool_LoadXml = true; 
    public void LoadXml()
    {
        InitData();

        LoadData("AchievementPrototype");
        LoadData("StatisticsPrototype");
        LoadData("ItemPrototype");
        LoadData("SharePrototype");
        LoadData("StoreItemPrototype");
        LoadData("AudioPrototype");
        LoadData("SignInSevenProtoType");
        LoadData("MissionPrototype");
        LoadData("SpendPrototype");
        LoadData("ExpPrototype");
        LoadData("WordPrototype");
       
        bool_LoadXml = false;
    }

    /// <summary>
    /// 加载信息
    /// </summary>
    public void Load()
    {
        // Loading and Ready are assigned directly, with no change notification.
        State = EnumObjectState.Loading;
        LoadXml();
        State = EnumObjectState.Ready;
    }

    /// <summary>
    /// Attribute definitions are kept, so calling Load again makes InitData skip existing keys;
    /// column lists are cleared and rebuilt by LoadData.
    /// </summary>
    public void Release()
    {
        mAllPrototypeDict.Clear();
        m_DicTypeAllData.Clear();
        mAllPrototyByType.Clear();
        m_DicAllStaticTable.Clear();
    }

    public EnumObjectState State
    {
        get { return state; }
        private set { state = value; }
    }
    //********定表****
    public T GetStaiticTable<T>(string name) where T : PrototypeStaticData
    {
        PrototypeStaticData ps = null;
        if (m_DicAllStaticTable.TryGetValue(name, out ps))
        {
            return ps as T;
        }
        return null;
    }

    public T GetPrototype<T>(int prototypeID) where T : PrototypeData
    {
        PrototypeData ps = null;
        if (mAllPrototypeDict.TryGetValue(prototypeID, out ps))
        {
            if (ps == null)
            {
                return null;
            }
            T value;
            try
            {
                // The explicit cast throws InvalidCastException for a record of another class. The
                // catch turns that into null, so a wrong T and a missing ID look the same to the
                // caller.
                value = (T)ps;
                return value;
            }
            catch
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取该属性是否替换原有的信息
    /// </summary>
    /// <returns></returns>
    public bool GetWhetherReplace(TAttribType protoType)
    {
        if (m_DicDataIsRePlace.ContainsKey(protoType))
        {
            return m_DicDataIsRePlace[protoType];
        }
        return false;
    }

    /// <summary>
    /// Scans every loaded record and keeps those whose ID gives kindID through
    /// PrototypeData.GetKindID. It returns null when nothing is loaded at all, but an empty list
    /// when records exist and none match.
    /// </summary>
    public List<PrototypeData> GetDataByKindID(int kindID)
    {
        if (mAllPrototypeDict == null || mAllPrototypeDict.Count <= 0)
        {
            return null;
        }
        List<PrototypeData> prototypeDatas = new List<PrototypeData>();
        foreach (KeyValuePair<int, PrototypeData> val in mAllPrototypeDict)
        {
            if (PrototypeData.GetKindID(val.Key) == kindID)
            {
                prototypeDatas.Add(val.Value);
            }
        }
        return prototypeDatas;
    }

    /// <summary>
    /// 获取同类型的数据列表
    /// </summary>
    /// <param name="mainID"></param>
    /// <returns></returns>
    public List<PrototypeData> GetDataByMainID(int mainID)
    {
        if (mAllPrototypeDict == null || mAllPrototypeDict.Count <= 0)
        {
            return null;
        }
        // Like GetDataByKindID, this builds a new list on each call by scanning every record.
        List<PrototypeData> prototypeDatas = new List<PrototypeData>();
        foreach (KeyValuePair<int, PrototypeData> val in mAllPrototypeDict)
        {
            if (PrototypeData.GetKindID(val.Key) == mainID)
            {
                prototypeDatas.Add(val.Value);
            }
        }
        return prototypeDatas;
    }

    /// <summary>
    /// 根据类型得到动态表数据
    /// </summary>
    /// <returns></returns>
    public List<PrototypeData> GetDataListByType(string type)
    {
        if (mAllPrototyByType == null || mAllPrototyByType.Count <= 0)
        {
            return null;
        }

        List<PrototypeData> datalist=null;
        if (mAllPrototyByType.TryGetValue(type, out datalist))
        {
            // Returns the stored list itself, so changes a caller makes to it change what later
            // callers receive.
            return datalist;
        }
        return null;
    }

    

    

    /// <summary>
    /// Rereads a prototype XML file as a plain file from Resources/Config under
    /// Application.dataPath, not through the resource system.
    /// </summary>
    public void ReLoadData(string name)
    {
        if (!File.Exists(Application.dataPath + "/Resources/" + "Config/" + name + ".xml"))
        {
            GameDebug.Log(name + " is not exists");
            return;
        }
        XmlDocument doc = new XmlDocument();
        StreamReader sr = File.OpenText(Application.dataPath + "/Resources/" + "Config/" + name + ".xml");
        GameDebug.Log(name);
        doc.LoadXml(sr.ReadToEnd());
        XmlNode root = doc.FirstChild;
        root = root.NextSibling;
        string type = root.Attributes["type"].Value;
        Assembly ass = Assembly.GetExecutingAssembly();
        Type t = ass.GetType(type);
        if (t == null)
        {
            if (sr != null)
            {
                sr.Close();
            }
            
            return;
        }


        XmlNodeList nodes = root.ChildNodes;

        List<PrototypeData> typeList = null;

        for (int i = 0; i < nodes.Count; i++)
        {
            XmlNode node = nodes[i];
            PrototypeData data = Activator.CreateInstance(t) as PrototypeData;
            data.LoadData(node);
            if (!mAllPrototypeDict.ContainsKey(data.mPrototypeID))
            {
                mAllPrototypeDict.Add(data.mPrototypeID, data);

                if (!mAllPrototyByType.TryGetValue(type, out typeList))
                {
                    typeList = new List<PrototypeData>();
                    mAllPrototyByType.Add(type, typeList);
                }
                typeList.Add(data);
            }
            else
            {
                // Unlike the initial loaders, this overwrites an existing ID in the ID lookup with
                // the new record. The per-type list is left as it was.
                mAllPrototypeDict[data.mPrototypeID] = data;
            }
        }


        // The reader is closed here and on the unknown-type return above.
        if (sr != null)
        {
            sr.Close();
        }
    }
}
