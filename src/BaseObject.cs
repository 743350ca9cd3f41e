/*
 * CTimerData pairs a finish time with a callback event. BaseObject is a module base that moves
 * through EnumObjectState stages, can register itself with ModuleManager while loaded, and maps
 * ulong object IDs to small int keys. Load only proceeds from Initial: it sets Loading, registers
 * the object when auto-registration is on, and then calls OnLoad, whose default sets Ready.
 * Release closes all UI, marks the object Disabled, unregisters it and calls OnRelease. Subclasses
 * override OnLoad, OnRelease and OnStateChange, and the GetValue, SetValue and Hello hooks, whose
 * defaults return null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


//保存系统時間和委托
public class CTimerData : BaseObject
{
    /// <summary>
    /// 时间回调
    /// </summary>
    public event TimeFinishHandler m_TimeFinish;

    public DateTime m_FinishTime;

    /// <summary>
    /// Invokes every handler subscribed to m_TimeFinish with obj, and does nothing when none are
    /// subscribed.
    /// </summary>
    public void DoTimeFlnish(BaseObject obj)
    {
        if (m_TimeFinish != null)
        {
            this.m_TimeFinish(obj);
        }
    } 

    /// <summary>
    /// Delegate Equals compares target and method, so a single-handler event matches a new delegate
    /// made from the same method on the same instance.
    /// </summary>
    public bool IsCompare(TimeFinishHandler sFunc)
    {
        if (m_TimeFinish.Equals(sFunc))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// 管理模块，包括管理子模块等
/// </summary>
public class BaseObject : IInteract , ILoad
{


    /// <summary>
    ///int 注册模式，0：不注册，1：自动注册，2：已注册
    /// </summary>
    private int registerMode;


    /// <summary>
    /// ID
    /// </summary>
    private Dictionary<ulong, int> m_rKeyIDidc = new Dictionary<ulong, int>();

    /// <summary>
    /// Holds the last key handed out. It is incremented before use, so the first ID mapped gets
    /// 10001.
    /// </summary>
    private int m_KeyIDIndex = 10000;



    /// <summary>
    /// 子运算模块状态
    /// </summary>
    private EnumObjectState state = EnumObjectState.Initial;

    /// <summary>
    /// 时间调用缓存,全局的？
    /// </summary>
    public List<CTimerData> TimeList = new List<CTimerData>();

    /// <summary>
    /// 状态变化
    /// </summary>
    public event StateChangedHandler StateChanged;
    /// <summary>
    /// 增加KeyID索引
    /// </summary>
    private void AddKeyIDIndex()
    {
        m_KeyIDIndex++;
    }

    /// <summary>
    /// 获取KeyID
    /// </summary>
    /// <returns></returns>
    private int GetKeyIDIndex()
    {
        return m_KeyIDIndex;
    }

    /// <summary>
    /// 从对象保存的 ulong 转成 mysql数据库用的int
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetModuleID(ulong id)
    {
        int KeyID = -1;
        if (m_rKeyIDidc.TryGetValue(id, out KeyID))
        {
            return KeyID;
        }

        // Example: a fresh object maps id 500 to 10001 and then id 7 to 10002. Asking for 500
        // again returns 10001 from the dictionary.
        AddKeyIDIndex();
        m_rKeyIDidc.Add(id, GetKeyIDIndex());
        return GetKeyIDIndex();
    }

    /// <summary>
    /// 从数据库中那到的int id 转成 对象id(ulong)
    /// </summary>
    /// <param name="mID"></param>
    /// <returns></returns>
    public ulong GetServerID(int mID)
    {
        // This is a linear search by value. When no entry holds mID, FirstOrDefault yields a
        // default pair, so the result is 0.
        ulong uID = m_rKeyIDidc.FirstOrDefault(d => d.Value == mID).Key;
        return uID;
    }

    /// <summary>
    /// 执行时间结束后的方法
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="rhs"></param>
    public void DoTimeFinish(BaseObject obj, CTimerData rhs)
    {
        if (rhs != null)
        {
            rhs.DoTimeFlnish(obj);
        }
    }
    protected virtual void OnStateChange(EnumObjectState newState, EnumObjectState oldState)
    {

    }

    /// <summary>
    /// 是否自动注册
    /// </summary>
    public bool AutoRegisterToModuleManager
    {
        get
        {
            // Reads true both for 1 (will register on Load) and for 2 (already registered).
            return registerMode == 0 ? false : true;
        }
        set
        {
            // Once registered (2), the flag cannot be changed until Release sets it back to 1.
            if (registerMode <= 1)
            {
                registerMode = value ? 1 : 0;
            }
        }
    }

    /// <summary>
    /// 是否已经注册
    /// </summary>
    public bool HasRegistered
    {
        get
        {
            return registerMode == 2 ? true : false;
        }
    }


    public void Load()
    {
        // After Release the state is Disabled, so a released object returns here and cannot be
        // loaded again.
        if (State != EnumObjectState.Initial)
        {
            return;
        }
        State = EnumObjectState.Loading;
        if (registerMode == 1)
        {
            registerMode = 2;
            ModuleManager.Instance.RegisterModule(this);
        }
        OnLoad();
    }

    protected virtual void OnLoad()
    {
        State = EnumObjectState.Ready;
    }
    public void Release()
    {
        if (State != EnumObjectState.Disabled)
        {
            UIManager.GetInstance().CloseAllUI();
            // Assigns the field instead of the State property, so StateChanged and OnStateChange
            // are not raised for Disabled.
            state = EnumObjectState.Disabled;
            if (registerMode == 2)
            {
                ModuleManager.Instance.UnRegisterModule(this);
                // Setting it back to 1 makes HasRegistered read false while auto-registration
                // stays on.
                registerMode = 1;
            }
            OnRelease();
        }
    }

    protected virtual void OnRelease()
    {

    }

    public EnumObjectState State
    {
        get { return state; }
        protected set
        {
            // Assigning the current state is ignored, so listeners see only real transitions,
            // receiving the new state before the old one.
            if (state == value)
            {
                return;
            }
            EnumObjectState oldState = state;
            state = value;
            if (StateChanged != null)
            {
                StateChanged(this, state, oldState);
            }
            OnStateChange(state, oldState);
        }
    }

    public virtual object GetValue(string Key)
    {
        return null;
    }

    public virtual bool SetValue(string Key, object Value)
    {
        return false;
    }
    public virtual bool Hello(string Command, object Content)
    {
        return false;
    }

}
