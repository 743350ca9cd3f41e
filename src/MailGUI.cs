/*
 * Mail list window. On load it binds its close, claim-all and share buttons, subscribes to
 * "REFGUI" and "REFFLAGUI", and requests mail from MailModule. "REFGUI" rebuilds the grid of
 * MailCellGUI rows from MailModule's list; "REFFLAGUI" updates the buttons and hides the receive
 * button of one claimed mail. On release it unsubscribes and tells the hall to show or hide the
 * mail red point. The grid is reused: its children are grown or trimmed to match the list and then
 * refilled in place.
 */
using System.Collections.Generic;
using DG.Tweening;
using message.bag;
using UnityEngine;

public class MailGUI : BaseUI
{
    public UIWidget mSpriteCloseMail;
    public UIButton mButtonCloseUI;
    public UIGrid mGrid;
    private MailModule mMailModule;
    private PrintscreenMoudle mPrintscreenMoudle;
    private List<MailCellGUI> maiCellList;
    private ShareModule mShareModule;
    private int maxSize = 6;
    public UIScrollView mScrollView;
    public UILabel mLabelNull;
    private List<RecvMailData> list;
    public UISprite mButtonAllReceive;
    public UISprite mButtonShareGame;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.MailGUI;
    }

    protected override void OnLoad()
    {
        mMailModule = ModuleManager.Instance.GetModule<MailModule>();
        mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        mPrintscreenMoudle = ModuleManager.Instance.GetModule<PrintscreenMoudle>();
        UIManager.SetButtonEventHandler(this.mSpriteCloseMail.gameObject, EnumButtonEvent.OnClick, this.EvenetCloseMailWindow, 0, 0);
        UIManager.SetButtonEventHandler(this.mButtonCloseUI.gameObject, EnumButtonEvent.OnClick, this.EvenetCloseMailWindow, 0, 0);
        MessageController.Instance.AddNotification("REFGUI", NotificationRefreshGUI);
        MessageController.Instance.AddNotification("REFFLAGUI", NotificationRefreshFlagGUI);
        UIManager.SetButtonEventHandler(this.mButtonAllReceive.gameObject, EnumButtonEvent.OnClick, this.EventAllReceiveReward, 0, 0);
        UIManager.SetButtonEventHandler(this.mButtonShareGame.gameObject, EnumButtonEvent.OnClick, this.EventShareGame, 0, 0);
        // 请求邮件数据
        mMailModule.SendRequestMail();
        base.OnLoad();
    }
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("REFGUI", NotificationRefreshGUI);
        MessageController.Instance.RemoveNotification("REFFLAGUI", NotificationRefreshFlagGUI);
        // Runs on every release, so the hall red point reflects MailModule's state at the moment
        // the window closes.
        OnRefreshRedPoint();
        base.OnRelease();
    }

    private void OnRefreshRedPoint()
    {
        if(this.mMailModule.IsShowRedPoint())
        {
            // 显示邮件红点
            Notification mail = new Notification("HALL_SHOW_MAIL_RED_POINT", this, null);
            mail.Send();
        }else
        {
            // 隐藏邮件红点
            Notification mail = new Notification("HALL_HIDE_MAIL_RED_POINT", this, null);
            mail.Send();
        }
    }

    public void OnRefreshMailGUI()
    {
         list = this.mMailModule.GetMailList();
        // An empty list shows the empty label and hides both action buttons. Otherwise the
        // claim-all button appears only if some mail can still be claimed. These use alpha, while
        // NotificationRefreshFlagGUI toggles active state for the same buttons.
        if(list.Count == 0)
        {
            this.mLabelNull.alpha = 1;
            this.mButtonAllReceive.alpha = 0;
            this.mButtonShareGame.alpha = 0;
        }else
        {
            this.mLabelNull.alpha = 0;
            this.mButtonAllReceive.alpha = isHaveRewardAndREVE(list) ?  1:0;
            this.mButtonShareGame.alpha = 1;
        }
       
        // Surplus rows are destroyed. Object.Destroy takes effect at the end of the frame, so
        // childCount below still counts them; the fill loop's i < list.Count bound keeps it off
        // those rows.
        if (this.mGrid.transform.childCount > list.Count)
        {
            for (int i = list.Count; i < this.mGrid.transform.childCount; ++i)
            {
                GameObject item = this.mGrid.transform.GetChild(i).gameObject;
                GameObject.Destroy(item);
            }
        }
        // Missing rows are created from the MailCellGUI prefab until the grid has one child per
        // mail, repositioning after each add.
        for (int i = this.mGrid.transform.childCount; i < list.Count; ++i)
        {
            GameObject go = NGUITools.AddChild(this.mGrid.gameObject, (GameObject)ResourcesManager.Instance.GetResources("Prefab/GUI/Mail/MailCellGUI"));
            this.mGrid.Reposition();
        }
        // Rows are refilled in list order, each MailCellGUI showing the mail at its own child
        // index.
        for (int i = 0; i < this.mGrid.transform.childCount && i < list.Count; ++i)
        {
            MailCellGUI cell = this.mGrid.transform.GetChild(i).GetComponent<MailCellGUI>();
            cell.ShowMailInfo(list[i]);
        }
    }

    private void OnUpdateItem1(GameObject go, int index, int realIndex)
    {
        // A negative realIndex is mirrored to its absolute value before indexing list.
        int valindex = realIndex > 0 ? realIndex : realIndex * -1;
        var cell = go.GetComponent<MailCellGUI>();
        cell.ShowMailInfo(list[valindex]);
    }
    /// <summary>
    /// 分享游戏
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventShareGame(ButtonScript obj, object args, int param1, int param2)
    {
        if(null == mShareModule)
        {
            return;
        }
        //游戏房间分享
        var FreLockId = 12000002;
        mShareModule.OpenShareGUI(FreLockId);
    }
    /// <summary>
    /// 领取附件
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventAllReceiveReward(ButtonScript obj, object args, int param1, int param2)
    {

        this.mMailModule.AllReceiveMail();
    }

    /// <summary>
    /// 刷新自己
    /// </summary>
    public void NotificationRefreshGUI(Notification notify)
    {
        OnRefreshMailGUI();
    }

    public void NotificationRefreshFlagGUI(Notification notify)
    {
         // Same button rules as OnRefreshMailGUI, but applied with SetActive.
         list = this.mMailModule.GetMailList();
        if (list.Count == 0)
        {
            this.mLabelNull.alpha = 1;
            mButtonAllReceive.gameObject.SetActive(false);
            mButtonShareGame.gameObject.SetActive(false);
        }
        else
        {
            this.mLabelNull.alpha = 0;
            mButtonAllReceive.gameObject.SetActive(isHaveRewardAndREVE(list));
            mButtonShareGame.gameObject.SetActive(true);
        }
        if (null == notify)
            return;
        if (null == notify.Content)
            return;
        // The content must be a boxed ulong mail ID; only the first row with that ID hides its
        // button.
        ulong mailId = (ulong)notify.Content;
        for (int i = 0; i < this.mGrid.transform.childCount; ++i)
        {
            MailCellGUI cell = this.mGrid.transform.GetChild(i).gameObject.GetComponent<MailCellGUI>();
            if (null == cell)
                continue;
            if (cell.mMailID == mailId)
            {
                cell.HideRewardButton();
                break;
            }
        }
    }

   

    private void EvenetCloseMailWindow(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.MailGUI);
    }
    //   邮件是否可以一键领取
    private bool isHaveRewardAndREVE(List<RecvMailData> list) {
        // True when any mail is not a notice, carries a reward and is not yet received, which is
        // the same test MailCellGUI uses to show its button.
        for (int i =0; i< list.Count; ++i) {
            if (!list[i].IsNoticeType() && list[i].IsReward() && !list[i].IsRevcState()) {
                return true;
            }
        }
        return false;
    }
}
