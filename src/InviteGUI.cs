/*
 * Invite panel. On load it wires three buttons, listens for "RSPI", requests fresh player data and
 * shows the cached figures at once, then fills the info label from NoticeModule's invite entries.
 * The figures are refreshed whenever "RSPI" arrives. The submit button sends the typed id to the
 * server under "UDM". OnRelease removes the same listener that OnLoad adds.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using SolnoVia;

public class InviteGUI : BaseUI
{
    public UIButton mButtonReturn;
    public UIButton mButtonTiJiao;
    public UIButton mButtonShare;
    public UILabel mLableInfo;
    public UILabel mLableYiJiCardNum;
    public UILabel mLableErJiCardNum;
    public UILabel mLableYiJiNum;
    public UILabel mLableErJiNum;
    public UIInput mInputID;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.HallInviteGUI;
    }
    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonTiJiao.gameObject, EnumButtonEvent.OnClick, EventTiJiao, 0, 0);
        UIManager.SetButtonEventHandler(mButtonShare.gameObject, EnumButtonEvent.OnClick, EventShareGame, 0, 0);
        PlayerModule mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        MessageController.Instance.AddNotification("RSPI", NotificationRefreshGUI);
        // The labels are filled from cached PlayerData right away, and RefreshData runs again on
        // each later "RSPI" notification.
        mPlayerModule.SendAskPlayerData();
        RefreshData();
        InitContent();
    }  
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("RSPI", NotificationRefreshGUI);
    }

    void InitContent()
    {
        NoticeModule noticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        List<InviteData> tempDataList = noticeModule.GetInviteData();

        // With no invite entries the method returns before touching mLableInfo.
        if (tempDataList.Count == 0)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.NoticeGUI);
            return;
        }

        StringBuilder mBuilder = new StringBuilder();
        for (int i = 0; i < tempDataList.Count; i++)
        {
            if (i != 0)
            {
                // The dashed separator goes only between entries, never before the first one or
                // after the last.
                mBuilder.Append("\n\n\n---------------------------------------------\n\n\n");
            }
            mBuilder.Append(tempDataList[i].content);
        }

        // Turns literal backslash-n pairs in the stored text into real line breaks.
        mLableInfo.text = mBuilder.ToString().Replace("\\n", "\n");
    }

    void NotificationRefreshGUI(Notification notify)
    {
        RefreshData();
    }

    void RefreshData()
    {
        PlayerData mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();

        int mVIPLEVEL = (int)mPlayerData.VIPLEVEL;
        int mVIPEXP = (int)mPlayerData.VIPEXP;
        
        mLableYiJiCardNum.text = mVIPLEVEL.ToString();
        mLableErJiCardNum.text = mVIPEXP.ToString();
        mLableErJiNum.text = mVIPEXP.ToString();
        // Uses integer division, so a level of 10 shows 3 and levels 0 to 2 show 0.
        mLableYiJiNum.text = (mVIPLEVEL / 3).ToString();
    }

    void RefreshUI()
    {
        mLableInfo.text = ClientConfig.Instance.GetDocString(9).Replace("\\n", "\n");
    }

    void EventTiJiao(ButtonScript obj, object args, int param1, int param2)
    {
        // Empty input shows message 301 and sends nothing.
        if (string.IsNullOrEmpty(mInputID.value))
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(301));
            return;
        }
        SendChangeSigNature(mInputID.value);
    }
    void EventShareGame(ButtonScript obj, object args, int param1, int param2)
    {
        ShareModule mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        if (mShareModule == null)
        {
            return;
        }
        mShareModule.OpenShareInvuteGUI();
    }
    void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.HallInviteGUI);
    }
    public void SendChangeSigNature(string sig)
    {
        // Wraps the text in a MsgString and sends it under the "UDM" key; no reply is handled
        // here.
        MsgString msg = new MsgString();
        msg.str = sig;
        Net.NetManager.GetInstance().SendMsgToServer("UDM", msg);
    }

}
