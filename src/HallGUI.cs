/*
 * Main hall screen. OnLoad closes ChrysanthemumGUI, caches the modules it needs and binds each
 * button to a handler that mostly opens another UI. It then subscribes to nine notifications and
 * asks the server for player, mission, item and mail data before drawing the screen from cached
 * state. Later notifications redraw parts of the screen: item count, head, bind state, mail red
 * point, and the scrolling label. That label plays two kinds of text through one tween and reports
 * the end of each with "PMDOVER" or "HLOVER". OnRelease removes the same nine subscriptions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text;
using System.Collections;

public class HallGUI : BaseUI
{
    public UIButton mButtonHead;
    public UIButton mSpriteJoinRoom;
    public UIButton mSpriteCreatRoom;
    public UIButton mSpriteGoldRoom;
    public UIButton mSpriteBackRoom;
    public UIButton mSpriteNormeRoom;
    public UIButton mButtonBuyRoomCard;
    public UIButton mButtonSetting;
    public UIButton mButtonShare;
    public UIButton mButtonRecord;
    public UIButton mButtonMail;
    public UIButton mButtonNotice;
    public UIButton mButtonDaiKai;

    public UILabel mLabelPaoMaDeng;
    public UILabel mLabelRoomCard;
    public UILabel mLabelName;
    public UILabel mLabelID;
    public UISprite mSpriteRedPointMail;
    public UISprite mSpriteRedShare;
    /// <summary>
    /// Head image, set by OnRefreshHead either from the WeChat texture or from
    /// HeadPoolModule.LoadHead.
    /// </summary>
    public UITexture mTexture;
    
    public UISprite mButtonInvite;
    public UISprite mButtonPhoneYanZheng;



    /// <summary>
    /// Filled in OnLoad before any button or notification handler is bound, and every handler
    /// assumes they are set.
    /// </summary>
    PlayerData mPlayerData;
    HallModule mHallModule;
    PlayerModule mPlayerModule;
    PaoMaDengModule mPaoMaDengModule;
    ShareModule mShareModule;
    BackPackModule mBackPackModule;
    MailModule mMailModule;
    SettingModule mSettingModule;
    HeadPoolModule mHeadPoolModule;
    MissionModule mMissionModule;
    List<MissionData> mList = new List<MissionData>();
    /// <summary>
    /// Slides mLabelPaoMaDeng; both scrolling handlers rewrite its end point and duration before
    /// each play.
    /// </summary>
    public TweenPosition mTweenPaoMaDeng;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.HALLGUI;
    }
    protected override void OnLoad()
    {
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);

        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mHallModule = ModuleManager.Instance.GetModule<HallModule>();
        mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        mPaoMaDengModule = ModuleManager.Instance.GetModule<PaoMaDengModule>();
        mBackPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        mMailModule = ModuleManager.Instance.GetModule<MailModule>();
        mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
        mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        mMissionModule = ModuleManager.Instance.GetModule<MissionModule>();

        //ButtonEvent

        UIManager.SetButtonEventHandler(mButtonHead.gameObject, EnumButtonEvent.OnClick, EventHead, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteJoinRoom.gameObject, EnumButtonEvent.OnClick, EventJoinRoom, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteCreatRoom.gameObject, EnumButtonEvent.OnClick, EventCreatRoom, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteGoldRoom.gameObject, EnumButtonEvent.OnClick, EventGoldRoom, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteBackRoom.gameObject, EnumButtonEvent.OnClick, EventBackToRoom, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteNormeRoom.gameObject, EnumButtonEvent.OnClick, EventNormeRoom, 0, 0);
        UIManager.SetButtonEventHandler(mButtonSetting.gameObject, EnumButtonEvent.OnClick, EventSetting, 0, 0);
        UIManager.SetButtonEventHandler(mButtonBuyRoomCard.gameObject, EnumButtonEvent.OnClick, EventBuyRoomCard, 0, 0);
        UIManager.SetButtonEventHandler(mButtonShare.gameObject, EnumButtonEvent.OnClick, EventShare, 0, 0);
        UIManager.SetButtonEventHandler(mButtonRecord.gameObject, EnumButtonEvent.OnClick, EventOpenRecord, 0, 0);
        UIManager.SetButtonEventHandler(mButtonMail.gameObject, EnumButtonEvent.OnClick, EventOpenMail, 0, 0);
        UIManager.SetButtonEventHandler(mButtonNotice.gameObject, EnumButtonEvent.OnClick, EventOpenNotice, 0, 0);
        UIManager.SetButtonEventHandler(mButtonDaiKai.gameObject, EnumButtonEvent.OnClick, EventOpenDaiKai, 0, 0);
        UIManager.SetButtonEventHandler(mButtonInvite.gameObject, EnumButtonEvent.OnClick, EventInvite, 0, 0);
        UIManager.SetButtonEventHandler(mButtonPhoneYanZheng.gameObject, EnumButtonEvent.OnClick, EventPhoneYanZheng, 0, 0);

        // Subscriptions are added before the requests below are sent, so their listeners are
        // already in place. OnRelease must remove each of these nine with the same handler.
        MessageController.Instance.AddNotification("SMS_BIND_REFRESH", NotificationSMS_BIND_REFRESH);
        MessageController.Instance.AddNotification("PMDPLAY", NotificationPlayPaoMaDeng);
        MessageController.Instance.AddNotification("SICU", NotificationRefreshItem);
        MessageController.Instance.AddNotification("HALL_SHOW_MAIL_RED_POINT", NotificationShowRedPointMail);
        MessageController.Instance.AddNotification("HALL_HIDE_MAIL_RED_POINT", NotificationHideRedPointMail);
        MessageController.Instance.AddNotification("HLPLAY", NotificationPlayHorceLamp);
        MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshHead);
        MessageController.Instance.AddNotification("SMD", NotificationRefreshMissionList);
        MessageController.Instance.AddNotification("SHARE", NotificationRefreshShare);

        // These requests, and SendRequestMail below, go out on every load of the hall.
        mPlayerModule.SendAskPlayerData();
        mMissionModule.SendAskMissionData();
        // Asks for item 5009001, the same id RefreshCard reads into mLabelRoomCard.
        mBackPackModule.SendRefreshItem(5009001);
        PlayGameAudio();
        // Draws from whatever the modules already hold; the notifications above update the screen
        // afterwards.
        OnRefreshGUI();
        mMailModule.SendRequestMail();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        // Must match OnLoad one for one, with the same handler, so that every subscription is
        // dropped.
        MessageController.Instance.RemoveNotification("PMDPLAY", NotificationPlayPaoMaDeng);
        MessageController.Instance.RemoveNotification("SICU", NotificationRefreshItem);
        MessageController.Instance.RemoveNotification("HALL_SHOW_MAIL_RED_POINT", NotificationShowRedPointMail);
        MessageController.Instance.RemoveNotification("HALL_HIDE_MAIL_RED_POINT", NotificationHideRedPointMail);
        MessageController.Instance.RemoveNotification("HLPLAY", NotificationPlayHorceLamp);
        MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshHead);
        MessageController.Instance.RemoveNotification("SMD", NotificationRefreshMissionList);
        MessageController.Instance.RemoveNotification("SHARE", NotificationRefreshShare);
        MessageController.Instance.RemoveNotification("SMS_BIND_REFRESH", NotificationSMS_BIND_REFRESH);

        
        base.OnRelease();

    }
    
    public UILabel mLablekf;
    public UILabel mlablezs;
    public UILabel mlablekf_ms;
    public UILabel mlablezs_ms;
    public UILabel mlablekf_wx;
    public UILabel mlablezs_wx;
    public UILabel mlablekf_77;
    public UILabel mlablezs_77;
    public UILabel mlablekf_gc;
    public UILabel mlablezs_gc;
    private void Init()
    {
        mLablekf.alpha = 1;
        mlablezs.alpha = 1;
    }
    /// <summary>
    /// Each step reads cached module state. NoticeCheck may open NoticeGUI on top of the hall, and
    /// Init runs last to set mLablekf and mlablezs fully opaque.
    /// </summary>
    void OnRefreshGUI()
    {
       
        BackstageTextureCheck();
        NoticeCheck();
        SetPaoMaDengGUI();
        OnRefreshRedPointMail();
        OnRefreshName();
        OnRefreshHead();
        InviteCheck();
        RefreshCard();
        RefreshCreatRoomUI();
        OnRefreshBindUI();
        Init();
    }

    void InviteCheck()
    {
        NoticeModule noticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        List<InviteData> tempDataList = noticeModule.GetInviteData();

        // Only hides the button; nothing in this class shows it again once hidden.
        if (tempDataList.Count == 0)
        {
            mButtonInvite.gameObject.SetActive(false);
        }
    }

    void BackstageTextureCheck()
    {
        BackstageTextureModule backstageTextureModule = ModuleManager.Instance.GetModule<BackstageTextureModule>();
        backstageTextureModule.RequestBackstageTexture();
    }

    void OnRefreshRedPointMail()
    {
        if (mMailModule.IsShowRedPoint())
        {
        }
    }
    void NotificationSMS_BIND_REFRESH(Notification notify)
    {
        OnRefreshBindUI();
    }
    void OnRefreshBindUI()
    {
        // BindType 1 hides the phone-binding button and any other value shows it, so a refresh
        // after "SMS_BIND_REFRESH" can switch it either way.
        if (db.UnityDBCS.GetInstance().GetLoginTable().BindType == 1)
        {
            mButtonPhoneYanZheng.gameObject.SetActive(false);
        }
        else
        {
            mButtonPhoneYanZheng.gameObject.SetActive(true);
        }
    }

    void NotificationRefreshMissionList(Notification notify)
    {
    }
    void NotificationRefreshShare(Notification notify)
    {
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
    }

    void OnRefreshBackDownload()
    {
        mPlayerData.isCanDownloadBackRes = true;
    }

    void NotificationRefreshHead(Notification notify)
    {
        OnRefreshHead();
    }

    void OnRefreshName()
    {
        mLabelName.text = mPlayerData.NAME;
        mLabelID.text = mPlayerData.PID.ToString();
    }


    void OnRefreshHead()
    {
        // The WeChat branch needs base data from HeadPoolModule. When that data is missing the
        // method returns, and the labels keep what OnRefreshName set until a later "REF_HEAD"
        // calls this again.
        if (WeChatLogin.instance.UserWeChat)
        {
            WeChatData mWeChatData = mHeadPoolModule.GetWeChatBaseData(mPlayerData.USERNAME, mPlayerData.PID);
            if (mWeChatData == null)
            {
                return;
            }
            // RefreshHeadTex ignores a null texture, so an unloaded WeChat image leaves the
            // current head in place.
            RefreshHeadTex(mHeadPoolModule.GetWeChatTextData(mPlayerData.USERNAME, mPlayerData.PID));
            mLabelID.text = mPlayerData.PID.ToString();
            mLabelName.text = mWeChatData.Name;

            // Only when FristEnterState is 0 and the WeChat name differs from the stored NAME is
            // that name sent through SendChangePhoto.
            if (mPlayerData.FristEnterState == 0)
            {
                if (mWeChatData.Name != mPlayerData.NAME)
                    mPlayerModule.SendChangePhoto(mWeChatData.Name);
            }
        }
        else
        {
            // Without WeChat, the head comes from HeadPoolModule.LoadHead by PID and PORTRAITID,
            // and the name comes from PlayerData.
            mTexture.mainTexture = mHeadPoolModule.LoadHead(mPlayerData.PID, mPlayerData.PORTRAITID);
            mLabelName.text = mPlayerData.NAME;
            mLabelID.text = mPlayerData.PID.ToString();
        }
    }
    void RefreshHeadTex(Texture2D Tex)
    {
        if (null == Tex)
        {
            return;
        }
        mTexture.mainTexture = Tex;
    }
    void NotificationRefreshItem(Notification notify)
    {
        RefreshCard();
    }
    public void RefreshCard()
    {
        // Reads the count held by BackPackModule; called on load and again on each "SICU"
        // notification.
        mLabelRoomCard.text = mBackPackModule.GetItemCount(5009001).ToString();
    }
    void SetPaoMaDengGUI()
    {
        // Either scrolling handler sets this flag back to true once a message starts, so it is
        // cleared here before the module refreshes.
        mPaoMaDengModule.SetIsPlay(false);
        mPaoMaDengModule.NotificationRefreshHorceLamp();
    }
    void NotificationPlayPaoMaDeng(Notification notify)
    {
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        // Content must be a PaoMaDengDate; a direct cast of any other type throws.
        PaoMaDengDate mPaoMaDeng = (PaoMaDengDate)notify.Content;
        if (mPaoMaDeng == null)
        {
            return;
        }

        // Text before the first ':' is wrapped in an NGUI colour tag and the rest is appended
        // unchanged, so "Sys:hi" becomes "[FFFB6E]Sys[-]:hi". With no ':' the whole text becomes
        // the coloured prefix and msg is empty.
        string[] msgStr = mPaoMaDeng.content.Split(':');
        string msg = mPaoMaDeng.content.Replace(msgStr[0], string.Empty);
        StringBuilder mBuilder = new StringBuilder();
        mBuilder.Append("[FFFB6E]");
        mBuilder.Append(msgStr[0]);
        mBuilder.Append("[-]");
        mBuilder.Append(msg);
        mLabelPaoMaDeng.text = mBuilder.ToString();
        // The end x grows with the label's width: from.x 600 and width 800 give to.x -1400.
        mTweenPaoMaDeng.to = new Vector3(-(mTweenPaoMaDeng.from.x + mLabelPaoMaDeng.width), 0.0f, 0.0f);
        // Reset before playing, so a message that arrives mid-scroll restarts from the start
        // position instead of continuing.
        mTweenPaoMaDeng.ResetToBeginning();
        // Scrolls at about 100 units per second with a floor of 6 seconds. A to.x of -1400 gives
        // 14 seconds, while a to.x of -400 gives 4, which is raised to 6.
        mTweenPaoMaDeng.duration = Mathf.Abs(mTweenPaoMaDeng.to.x / 100) < 6 ? 6 : Mathf.Abs(mTweenPaoMaDeng.to.x / 100);
        mTweenPaoMaDeng.PlayForward();

        mPaoMaDengModule.SetIsPlay(true);
        // The callback is looked up by this name string, so renaming PaoMaDengCallBack without
        // updating the string stops the callback.
        mTweenPaoMaDeng.SetOnFinished(new EventDelegate(this, "PaoMaDengCallBack"));
    }

    void NotificationShowRedPointMail(Notification notify)
    {
        mSpriteRedPointMail.alpha = 1;
    }
    void NotificationHideRedPointMail(Notification notify)
    {
        mSpriteRedPointMail.alpha = 0;
    }

    public void PaoMaDengCallBack()
    {
        // Sent with no content as soon as the tween finishes, unlike "HLOVER", which waits first.
        Notification notify = new Notification("PMDOVER", this, null);
        notify.Send();
    }
    void NotificationPlayHorceLamp(Notification notify)
    {
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        HorceLampData mHorceLampData = (HorceLampData)notify.Content;
        if (mHorceLampData == null)
        {
            return;
        }

        // Same flow as NotificationPlayPaoMaDeng, but the text is shown as is, with no colour tag,
        // and a different finish callback is used.
        StringBuilder mBuilder = new StringBuilder();
        mBuilder.Append(mHorceLampData.Content);
        mLabelPaoMaDeng.text = mBuilder.ToString();
        mTweenPaoMaDeng.to = new Vector3(-(mTweenPaoMaDeng.from.x + mLabelPaoMaDeng.width), 0.0f, 0.0f);
        mTweenPaoMaDeng.ResetToBeginning();
        mTweenPaoMaDeng.duration = Mathf.Abs(mTweenPaoMaDeng.to.x / 100) < 6 ? 6 : Mathf.Abs(mTweenPaoMaDeng.to.x / 100);
        mTweenPaoMaDeng.PlayForward();

        mPaoMaDengModule.SetIsPlay(true);
        // Named by string like PaoMaDengCallBack, so the method name must match exactly.
        mTweenPaoMaDeng.SetOnFinished(new EventDelegate(this, "HorceLampCallBack"));
    }

    public void HorceLampCallBack()
    {
        // If the module has no current data, no "HLOVER" is sent for this message.
        HorceLampData mHorceLampData = mPaoMaDengModule.GetCurrentHorceLampData();
        if (mHorceLampData != null)
        {
            // The wait runs on Game.Instance rather than this UI, so it is not stopped if the hall
            // object is disabled or destroyed during WaitTime.
            Game.Instance.StartCoroutine(HorceLampWaitCallBack(mHorceLampData.WaitTime));
        }
    }
    IEnumerator HorceLampWaitCallBack(float nTime)
    {
        // WaitTime is in seconds and, like any WaitForSeconds, is scaled by Time.timeScale.
        yield return new WaitForSeconds(nTime);
        Notification notify = new Notification("HLOVER", this, null);
        notify.Send();
    }
    void NoticeCheck()
    {
        NoticeModule noticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        List<NoticeData> tempDataList = noticeModule.GetNoticeData();

        // Opens NoticeGUI only when there is at least one notice or activity texture and
        // FristEnterState is 0.
        if (tempDataList.Count == 0 && noticeModule.GetActivityTextureInfoList().Count == 0)
        {
            return;
        }

        if (mPlayerData.FristEnterState != 0)
        {
            return;
        }
        UIManager.GetInstance().OpenUI(EnumUIType.NoticeGUI);
    }

    void RefreshCreatRoomUI()
    {
        if (mPlayerData.FristEnterState == 0)
        {
            // ROOMID is copied into SettingModule only when FristEnterState is 0. The back button
            // is then always hidden and the create button always shown.
            mSettingModule.RoomID = mPlayerData.ROOMID;
        }
        mSpriteBackRoom.gameObject.SetActive(false);
        mSpriteCreatRoom.gameObject.SetActive(true);
    }

    void EventBackToRoom(ButtonScript obj, object args, int param1, int param2)
    {
        UInt64 roomID = mPlayerData.ROOMID;
        // ROOMID is unsigned, so this test only matches 0; in that case the id kept by
        // RefreshCreatRoomUI in SettingModule is used instead.
        if (roomID <= 0)
        {
            roomID = mSettingModule.RoomID;
        }
        mHallModule.SendGoBackGame();
    }

    void EventHead(ButtonScript obj, object args, int param1, int param2)
    {
        mPlayerModule.TABTPYE = EnumPlayerDataTab.UserDate;
        UIManager.GetInstance().OpenUI(EnumUIType.PlayerGUI);
    }

    void EventJoinRoom(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.JoinPrivateRoomGUI);
    }

    void EventCreatRoom(ButtonScript obj, object args, int param1, int param2)
    {
        PlayerModule mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        // The sex-change request is sent before CreateBiJiPrivateRoomGUI opens, and nothing here
        // waits for its reply.
        mPlayerModule.SendChangeSex(0);
        UIManager.GetInstance().OpenUI(EnumUIType.CreateBiJiPrivateRoomGUI);
    }

    void EventGoldRoom(ButtonScript obj, object args, int param1, int param2)
    {
        GameMessage.ShowMessage("暂未开放，尽请期待!!!");
    }

    void EventNormeRoom(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.GameHelpGUI);
    }

    void EventSetting(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.SettingGUI);
    }

    void EventBuyRoomCard(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.BuyRoomCardGUI);
        Dictionary<string, object> v1 = new Dictionary<string, object>();
        // Logs a one-entry event dictionary through TalkingDataGA after the UI has been opened.
        v1.Add("买房卡", 1);
        TalkingDataGA.OnEvent("大厅点击事件", v1);
    }

    void EventShare(ButtonScript obj, object args, int param1, int param2)
    {
        // Passed as the notification content only on the image-and-text path.
        int nType = 12000001;
        if (mShareModule == null)
        {
            return;
        }
        bool isCanSharNotice = true;
        NoticeModule mNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        if (mNoticeModule == null)
        {
            isCanSharNotice = false;
        }
        // Each check is guarded by isCanSharNotice, so later calls never run on a null module or
        // list. The texture path is taken only when the first share texture exists and its IsLoad
        // is true.
        if (isCanSharNotice && mNoticeModule.GetShareTextureInfoList() == null)
        {
            isCanSharNotice = false;
        }
        if (isCanSharNotice && mNoticeModule.GetShareTextureInfoList().Count <= 0)
        {
            isCanSharNotice = false;
        }
        if (isCanSharNotice && !mNoticeModule.GetShareTextureInfoList()[0].IsLoad)
        {
            isCanSharNotice = false;
        }

        if (isCanSharNotice)
        {
            Notification mNotication = new Notification("SHARE_WECHATMOMENTS_WECHATTEXTURE", this, null);
            mNotication.Send();
        }
        else
        {
            Notification mNotication = new Notification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", this, nType);
            mNotication.Send();
        }
    }

    void EventOpenRecord(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.HallRecordGUI);
    }

    void EventOpenMail(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.MailGUI);
    }

    void EventOpenNotice(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.NoticeGUI);
    }

    void EventOpenDaiKai(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.HelpCreateRoomGUI);
    }

    void EventInvite(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.HallInviteGUI);
    }

    


    void EventPhoneYanZheng(ButtonScript obj, object args, int param1, int param2) {
        UIManager.GetInstance().OpenUI(EnumUIType.BindingPhoneGUI);
    }

    void PlayGameAudio()
    {
        SettingModule mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
        // Settings are copied into AudioManager before PlayGameAudio, so the track starts with the
        // saved on/off states and volumes.
        AudioManager.Instance.BackgroundState = mSettingModule.MusicSettingState;
        AudioManager.Instance.EffectState = mSettingModule.SoundEffictSettingState;
        AudioManager.Instance.ManDaRinState = mSettingModule.ManDaRinState;
        AudioManager.Instance.mSoundVolum = mSettingModule.SoundVolum;
        AudioManager.Instance.mMusicVolum = mSettingModule.MusicVolum;
        AudioManager.Instance.PlayGameAudio(10001004);
    }
}
