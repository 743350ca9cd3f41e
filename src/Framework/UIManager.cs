/*
 * Tracks open UIs by EnumUIType. OpenUI loads the prefab from Resources, instantiates it and
 * registers its BaseUI, and CloseUI unregisters it and releases it. A UI that closes itself during
 * its own instantiation is caught through the two loading lists and released instead of
 * registered. Lookups drop entries whose object the engine has destroyed, and they also find a UI
 * under the type it reports itself, even when it was opened under another type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：界面从预设 Prefab/GUI/&lt;EnumUIType 名字&gt; 打开，预设上挂着界面的 BaseUI 子类
/// </summary>
public partial class UIManager
{
    private const string UI_PREFAB_PATH = "Prefab/GUI/";

    private static UIManager mInstance;

    /// <summary>
    /// 已打开的界面
    /// </summary>
    private Dictionary<EnumUIType, BaseUI> mOpenUIs = new Dictionary<EnumUIType, BaseUI>();

    /// <summary>
    /// 正在实例化的界面（OnLoad 在 Awake 里跑，可能就关掉自己），和其中被要求关掉的
    /// </summary>
    private List<EnumUIType> mLoadingUIs = new List<EnumUIType>();
    private List<EnumUIType> mClosedWhileLoading = new List<EnumUIType>();

    public static UIManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new UIManager();
        }
        return mInstance;
    }

    /// <summary>
    /// 打开界面：没打开时实例化预设（Awake 里执行 OnLoad），然后 SetUIWhenOpening 传参数；
    /// 已打开时只重新传参数
    /// </summary>
    public void OpenUI(EnumUIType uiType, params object[] uiParams)
    {
        BaseUI ui = GetOpenUI(uiType);
        if (ui == null)
        {
            // The path uses the enum member name, so HALLGUI loads Prefab/GUI/HALLGUI.
            GameObject prefab = ResourcesManager.Instance.GetResources(UI_PREFAB_PATH + uiType) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("UIManager: no prefab " + UI_PREFAB_PATH + uiType);
                return;
            }
            // Instantiate runs Awake, and OnLoad with it, before returning; marking the type as
            // loading lets a CloseUI called from there be recorded instead of lost.
            mLoadingUIs.Add(uiType);
            GameObject go = Object.Instantiate(prefab) as GameObject;
            mLoadingUIs.Remove(uiType);
            ui = go.GetComponent<BaseUI>();
            if (ui == null)
            {
                Debug.LogError("UIManager: no BaseUI on " + UI_PREFAB_PATH + uiType);
                Object.Destroy(go);
                return;
            }
            // 加载时已经关掉了自己
            if (mClosedWhileLoading.Remove(uiType))
            {
                // A UI released here is never registered and never receives SetUIWhenOpening.
                ui.Release();
                return;
            }
            mOpenUIs[uiType] = ui;
        }
        // Runs on every call, including for a UI that was already open. OpenMutexUI passes a null
        // array here, while OpenUI(type) with no arguments passes an empty one.
        ui.SetUIWhenOpening(uiParams);
    }

    /// <summary>
    /// 打开界面，isCloseOthers 为 true 时先关掉其他界面
    /// </summary>
    public void OpenMutexUI(bool isCloseOthers, EnumUIType uiType)
    {
        OpenMutexUIFromParams(isCloseOthers, uiType, null);
    }

    public void OpenMutexUIFromParams(bool isCloseOthers, EnumUIType uiType, object[] uiParams)
    {
        if (isCloseOthers)
        {
            // The keys are copied because CloseUI changes the dictionary; the type being opened is
            // left open.
            List<EnumUIType> others = new List<EnumUIType>(mOpenUIs.Keys);
            others.Remove(uiType);
            foreach (EnumUIType other in others)
            {
                CloseUI(other);
            }
        }
        OpenUI(uiType, uiParams);
    }

    /// <summary>
    /// 关闭界面：BaseUI.Release 销毁物体，帧末 OnDestroy 里执行 OnRelease
    /// </summary>
    public void CloseUI(EnumUIType uiType)
    {
        if (mLoadingUIs.Contains(uiType))
        {
            // The close takes effect in OpenUI once Instantiate returns.
            mClosedWhileLoading.Add(uiType);
            return;
        }
        BaseUI ui = GetOpenUI(uiType);
        mOpenUIs.Remove(uiType);
        if (ui != null)
        {
            // Any other key pointing at the same BaseUI is removed as well, so no second key keeps
            // a released UI.
            foreach (EnumUIType key in new List<EnumUIType>(mOpenUIs.Keys))
            {
                if (mOpenUIs[key] == ui)
                {
                    mOpenUIs.Remove(key);
                }
            }
            ui.Release();
        }
    }

    public void CloseAllUI()
    {
        List<EnumUIType> all = new List<EnumUIType>(mOpenUIs.Keys);
        foreach (EnumUIType uiType in all)
        {
            CloseUI(uiType);
        }
    }

    public T GetUI<T>(EnumUIType uiType) where T : BaseUI
    {
        return GetOpenUI(uiType) as T;
    }

    public bool IsOPenState(EnumUIType uiType)
    {
        return GetOpenUI(uiType) != null;
    }

    /// <summary>
    /// 已打开的界面；换关卡时被引擎销毁的界面从表里去掉
    /// </summary>
    private BaseUI GetOpenUI(EnumUIType uiType)
    {
        BaseUI ui;
        if (!mOpenUIs.TryGetValue(uiType, out ui))
        {
            // 用别的类型打开的界面（BuyRoomCardGUI 打开的是 WechatRoomCardGUI）按它自己的类型也找得到
            foreach (BaseUI open in mOpenUIs.Values)
            {
                // The fallback scan neither registers nor drops any entry.
                if (open != null && open.GetUIType() == uiType)
                {
                    return open;
                }
            }
            return null;
        }
        // Unity's null test is true for a destroyed object, such as one removed by a level load,
        // so its entry is dropped here.
        if (ui == null)
        {
            mOpenUIs.Remove(uiType);
            return null;
        }
        return ui;
    }
}
