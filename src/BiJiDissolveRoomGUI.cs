/*
 * Runs the room dissolve vote window. On load it wires the agree and refuse buttons to
 * SendRequestRelieveRoom(true) and SendRequestRelieveRoom(false), subscribes to "MJ_DI_SS" and
 * sends one such notification with content 0. Each notification redraws a row per player, dims
 * both buttons once the local player has voted, and restarts the countdown from the elapsed time
 * it carries. The countdown closes the window when it runs out. OnRelease unsubscribes, removes
 * the timer and clears PS_WAIT_AGREE_RELIEVE from each player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
using BiJi;

public class BiJiDissolveRoomGUI : BaseUI
{
    public List<BiJiDissolveRoomCellGUI> mDissList;
    public UISprite mButtonRefuse;
    public UISprite mButtonAgreed;
    public UILabel mLabelRemind;
    public UILabel mLabelTimer;
    private int mTimeTotal;
    private int mTimerID;
    private BiJiGameScene mGameScnes;
    private BiJiPrivateRoomModule mPrivateRoomModule;
    private PlayerData mPlayerData;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiDissolveRoomGUI;
    }
    protected override void OnLoad()
    {
        this.mGameScnes = (Game.Instance.CurScene as BiJiGameScene);
        this.mPrivateRoomModule = ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>();
        this.mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        UIManager.SetButtonEventHandler(this.mButtonRefuse.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventRefuse), 0, 0);
        UIManager.SetButtonEventHandler(this.mButtonAgreed.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventAgreed), 0, 0);
        // The handler is subscribed before the send below so that the first notification, carrying
        // 0 elapsed time, can reach this window.
        MessageController.Instance.AddNotification("MJ_DI_SS", new ControllerHandler(this.NotifiRefreshDissMissGUI));
        this.mLabelRemind.text = MessageConfig.Instance.GetString(167);
        Notification notification = new Notification("MJ_DI_SS", this, 0);
        notification.Send();
        base.OnLoad();
    }
    protected override void OnRelease()
    {
        if (this.mGameScnes == null)
        {
            return;
        }
        // Clears the waiting-for-vote state on each non-null player so it does not outlast the
        // window.
        for (int i = 0; i < this.mGameScnes.CurrRoleList.Count; i++)
        {
            BiJiPlayer role = this.mGameScnes.CurrRoleList[i];
            if (role == null)
            {
                continue;
            }
            role.RemoveRoleState(TCCPlayerState.PS_WAIT_AGREE_RELIEVE);
        }
        MessageController.Instance.RemoveNotification("MJ_DI_SS", new ControllerHandler(this.NotifiRefreshDissMissGUI));
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(this.mTimerID);
        this.mTimerID = 0;
        base.OnRelease();
    }
    private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
    }
    private void EventRefuse(ButtonScript obj, object args, int param1, int param2)
    {
        this.mPrivateRoomModule.SendRequestRelieveRoom(false);
    }
    private void EventAgreed(ButtonScript obj, object args, int param1, int param2)
    {
        this.mPrivateRoomModule.SendRequestRelieveRoom(true);
    }
    /// <summary>
    /// time is the time already spent in the dissolve state. Example: a configured 300 with time 20
    /// leaves 280; with time 300 or more the window closes at once.
    /// </summary>
    private void CreateTimer(int time)
    {
        if (this.mGameScnes == null)
        {
            return;
        }
        this.mTimeTotal = BiJiConfig.Instance.GetStateTime(TCCRoomState.TRS_REST_RELIEVE);
        if (this.mTimeTotal - time <= 0)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
        }
        else
        {
            this.mTimeTotal -= time;
        }
        this.mLabelTimer.text = Utilities.toTimeString(this.mTimeTotal);
        // Registered only once; later notifications just reset mTimeTotal.
        if (0 == this.mTimerID)
        {
            this.mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(new Action(this.RefreshTimer), 1, true);
        }
    }
    private void RefreshTimer()
    {
        // At 0 the label is hidden and the window closes; otherwise each tick takes one off the
        // total.
        if (this.mTimeTotal <= 0)
        {
            this.mLabelTimer.gameObject.SetActive(false);
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
            return;
        }
        this.mTimeTotal--;
        this.mLabelTimer.text = Utilities.toTimeString(this.mTimeTotal);
    }
    public void NotifiRefreshDissMissGUI(Notification notify)
    {
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        // Content carries the elapsed time passed on to CreateTimer.
        uint num = Convert.ToUInt32(notify.Content);
        if (this.mGameScnes == null)
        {
            return;
        }
        for (int i = 0; i < this.mGameScnes.CurrRoleList.Count; i++)
        {
            BiJiPlayer role = this.mGameScnes.CurrRoleList[i];
            if (role == null)
            {
                continue;
            }
            // Rows are matched to players by list position, so mDissList needs at least as many
            // entries as CurrRoleList; null players leave their row untouched.
            BiJiDissolveRoomCellGUI biJiDissolveRoomCellGUI = this.mDissList[i];
            if (null != biJiDissolveRoomCellGUI)
            {
                biJiDissolveRoomCellGUI.RefreshCellGUI(role);
                if (role.PlayerInfo.pid == this.mPlayerData.PID)
                {
                    if (role.IsRelieve())
                    {
                        this.mButtonAgreed.alpha = BiJiGlobal.MinAlpha;
                        this.mButtonRefuse.alpha = BiJiGlobal.MinAlpha;
                    }
                }
            }
        }
        this.CreateTimer((int)num);
    }
}
