/*
 * Holds one lazily created registry of BaseObject modules keyed by string. By default the key is
 * the type's full name from Type.ToString(), so registering by object and looking up by
 * GetModule<T> or GetModule(Type) meet on the same key. Registering also hooks IUpdate modules
 * into Game.Instance's update list. Unregistering calls Release, removes that hook and then drops
 * the entry.
 */
using System.Collections.Generic;

public class ModuleManager
{
    private Dictionary<string, BaseObject> dicData;

    private static ModuleManager instance;

    public ModuleManager()
    {
        dicData = new Dictionary<string, BaseObject>();
    }

    public static ModuleManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ModuleManager();
            return instance;
        }
    }

    public T GetModule<T>() where T : BaseObject
    {
        System.Type t = typeof(T);
        if (dicData.ContainsKey(t.ToString()))
        {
            // The as-cast yields null when a custom key stored a different type under this type's
            // name.
            return dicData[t.ToString()] as T;
        }
        return null;
    }

    /// <summary>
    /// 获取声明周期的Manager
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public BaseObject GetModule(string key)
    {
        if (dicData.ContainsKey(key))
        {
            return dicData[key];
        }

        return null;
    }

    /// <summary>
    /// 按类型获取，同 GetModule&lt;T&gt;
    /// </summary>
    public BaseObject GetModule(System.Type t)
    {
        return GetModule(t.ToString());
    }

    /// <summary>
    /// 对于一般的Manager，用类名注册
    /// </summary>
    /// <param name="obj"></param>
    public void RegisterModule(BaseObject obj)
    {
        System.Type t = obj.GetType();
        string name = t.ToString();
        RegisterModule(name, obj);
    }

    public void RegisterModule(string key, BaseObject obj)
    {
        // For a duplicate key the first object stays stored, but an IUpdate second object is still
        // registered with Game for updates.
        if (!dicData.ContainsKey(key))
        {
            dicData.Add(key, obj);
        }

        if (obj is IUpdate)
        {
            Game.Instance.RegisterUpdateObject(obj as IUpdate);
        }
    }

    public void UnRegisterModule(string key)
    {
        if (dicData.ContainsKey(key))
        {
            BaseObject mgrObj = dicData[key];
            // Release runs while the module is still in the dictionary, before the update hook and
            // the entry are removed.
            mgrObj.Release();
            if (mgrObj is IUpdate)
            {
                Game.Instance.UnRegisterUpdateObject(mgrObj as IUpdate);
            }
            dicData.Remove(key);
        }
    }

    public void UnRegisterModule(BaseObject obj)
    {
        System.Type t = obj.GetType();
        string name = t.ToString();
        UnRegisterModule(name);
    }
}
