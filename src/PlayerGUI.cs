/*
 * Player profile popup showing ID, IP, name, sex and head picture. OnLoad caches four modules,
 * wires the close controls, subscribes to three notifications, asks PlayerModule for player data
 * and draws at once from what is cached. RSPI repaints everything through OnRefreshGUI, while
 * REF_HEAD and REF_NICKNAME update only the head, or the name and sex, from the WeChatData carried
 * in the notification; OnRelease removes the same three subscriptions.
 */
#region using

using System;
using System.Text;
using UnityEngine;

#endregion


public class PlayerGUI : BaseUI
{
    #region variable

    public UIButton mButtonCloseUI;
    public ButtonScript mButtonBackgroundCloseUI;
    public UILabel mLabelName;
    public UILabel mLabelID;
    public UILabel mLabelIP;
    public UITexture mTextureHead;
    public GameObject mLabelMan;
    public GameObject mLabelWoman;
    private SyncData mSyncData;
    private PlayerData mPlayerData;
    private PlayerModule mPlayerModule;
    private HeadPoolModule mHeadPoolModule;

    #endregion

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PlayerGUI;
    }

    protected override void OnLoad()
    {
        mSyncData = ModuleManager.Instance.GetModule<SyncData>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        UIManager.SetButtonEventHandler(mButtonCloseUI.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonBackgroundCloseUI.gameObject, EnumButtonEvent.OnClick, CloseUI);

        MessageController.Instance.AddNotification("RSPI", NotificationRefreshGUI);
        MessageController.Instance.AddNotification("REF_HEAD", NotifiRefreshHead);
        MessageController.Instance.AddNotification("REF_NICKNAME", NotifiRefreshNickName);
        // The first draw uses whatever PlayerData holds now; later RSPI notifications repaint it.
        mPlayerModule.SendAskPlayerData();
        OnRefreshGUI();
        base.OnLoad();
    }


    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("RSPI", NotificationRefreshGUI);
        MessageController.Instance.RemoveNotification("REF_HEAD", NotifiRefreshHead);
        MessageController.Instance.RemoveNotification("REF_NICKNAME", NotifiRefreshNickName);
        base.OnRelease();
    }

    private void OnRefreshGUI()
    {
       
        OnRefreshID();
        OnRefreshIP();
        // WeChat data is looked up by USERNAME and PID; without it only the PlayerData name is
        // shown, and the sex marks and head texture keep their prior state.
        WeChatData tempData = mHeadPoolModule.GetWeChatBaseData(mPlayerData.USERNAME, mPlayerData.PID);
        if (tempData == null)
        {
            OnRefreshName(mPlayerData.NAME);
        }
        else
        {
            OnRefreshSex(tempData.Sex);
            OnRefreshName(tempData.Name);
            RefreshHeadTex(mHeadPoolModule.GetWeChatTextData(mPlayerData.USERNAME, mPlayerData.PID));
        }
    }

    /// <summary>
    /// 刷新ID
    /// </summary>
    private void OnRefreshID()
    {
        mLabelID.text = mPlayerData.PID.ToString();
    }
    /// <summary>
    /// 刷新IP
    /// </summary>
    private void OnRefreshIP()
    {
        mLabelIP.text = IntToIp(mPlayerData.IP);
    }

    /// <summary>
    /// int型IP 转换为 string 型IP
    /// </summary>
    /// <param name="ipInt"></param>
    /// <returns></returns>
    private string IntToIp(UInt32 ipInt)
    {
        // Reads the most significant byte first: 0x0A000001 gives 10.0.0.1. Each octet is masked
        // to 0–255, so every input yields four dotted numbers.
        StringBuilder sb = new StringBuilder();
        sb.Append((ipInt >> 24) & 0xFF).Append(".");
        sb.Append((ipInt >> 16) & 0xFF).Append(".");
        sb.Append((ipInt >> 8) & 0xFF).Append(".");
        sb.Append(ipInt & 0xFF);
        return sb.ToString();
    }

    /// <summary>
    /// 刷新性别
    /// </summary>
    private void OnRefreshSex(int sex)
    {
        
        // Only 2 shows the woman mark; 0, 1 or any other value shows the man mark.
        if (sex == 2)
        {
            mLabelMan.SetActive(false);
            mLabelWoman.SetActive(true);
        }
        else 
        {
            mLabelMan.SetActive(true);
            mLabelWoman.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新名字
    /// </summary>
    private void OnRefreshName(string name)
    {
        mLabelName.text = name;
    }

    /// <summary>
    /// 刷新头像
    /// </summary>
    private void RefreshHeadTex(Texture2D Tex)
    {
        // A null texture leaves the current head picture in place rather than blanking it.
        if (null == Tex)
        {
            return;
        }
        mTextureHead.mainTexture = Tex;
    }




    
    private void NotificationRefreshGUI(Notification notify)
    {
        OnRefreshGUI();
    }

    //刷新头像
    private void NotifiRefreshHead(Notification notify)
    {
        if (notify == null)
        {
            return;
        }

        if (notify.Content == null)
        {
            return;
        }

        // Content that is not WeChatData is ignored. The texture is fetched by the notification's
        // OpenID and RoleID, not by the local player's, so any head update received repaints this
        // panel.
        WeChatData data = notify.Content as WeChatData;
        if (data==null)
        {
            return;
        }
        RefreshHeadTex(mHeadPoolModule.GetWeChatTextData(data.OpenID, data.RoleID));
        
    }

    //刷新昵称
    private void NotifiRefreshNickName(Notification notify)
    {
        if (notify == null)
        {
            return;
        }

        if (notify.Content == null)
        {
            return;
        }

        // Applies the notification's sex and name directly, without the WeChat cache lookup that
        // OnRefreshGUI uses.
        WeChatData data = notify.Content as WeChatData;
        OnRefreshSex(data.Sex);
        OnRefreshName(data.Name);
    }





    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        // Shared by the close button and the background ButtonScript.
        UIManager.GetInstance().CloseUI(EnumUIType.PlayerGUI);
    }
}
