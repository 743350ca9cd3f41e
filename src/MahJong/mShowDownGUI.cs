/*
 * Result screen shown after a hand. OnLoad caches the modules and the current scene, binds the
 * share and continue buttons, adds one grid row per entry in ShowDownModule.ShowDownlist, and
 * starts a repeating one-second timer. Each tick counts mTimeTotal down. After game over, the
 * screen switches to PrivateShowDownGUI once the count reaches zero; otherwise, at one second
 * left, the scene is cleared and set back to WS_FREE. The title image follows the local player's
 * row, and OnRelease removes the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MahJong
{
public class mShowDownGUI : BaseUI
{
    // 分享按钮
    public UIButton mPlayingFlaunt;   
    public UIButton mPlayingContinue;   
    // 平局图标
    public UITexture mTexturePingJu;     
    // 房间号
    public UILabel mLabelRoomNumber;
    // 倒计时
    public UILabel mDownTime;
    // 结算人列表
    public UIGrid mGridParent;
    // 玩家结算预制体
    public GameObject mShowDonwRoleCell; 
    // 二维码
    public UITexture mTextureErWeiMa;    

    /// <summary>
    /// These references are cached in OnLoad, and the handlers and timer use them without null
    /// checks, so OnLoad must have run first.
    /// </summary>
    private ShowDownModule mShowDownModule;

    private MahJongGameScenes mGameScenes;

    private MahJongModule mMahJongModule;

    private ShareModule mShareModule;

    private PlayerData mPlayerData;
    // ui 上的两个按钮 放在一起
    public GameObject mPlayButtonObj;   
    // 平局图片的父级，需要显示或隐藏
    public GameObject mPingJuObj; 
    //赢的图片父级
    public GameObject mWinObj;
    ///输的图片父级
    public GameObject mLoseObj;
    //回儿拍 显示
    public TouchOrBarCardGUI mHuierCard;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ShowDownGUI;
    }

    /// <summary>
    /// Handle of the global timer; 0 means none has been created yet, which CreateTimer checks.
    /// </summary>
    private int mTimerID;

    /// <summary>
    /// Seconds left on the countdown, lowered by one each tick.
    /// </summary>
    private int mTimeTotal;

    private int mLastSelectIndex = -1;

    protected override void OnLoad()
    {
        mShowDownModule = ModuleManager.Instance.GetModule<ShowDownModule>();

        mGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();

        mShareModule = ModuleManager.Instance.GetModule<ShareModule>();

        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        // 分享按钮
        UIManager.SetButtonEventHandler(mPlayingFlaunt.gameObject, EnumButtonEvent.OnClick, EventFlaunt, 0, 0);
        // 继续按钮
        UIManager.SetButtonEventHandler(mPlayingContinue.gameObject, EnumButtonEvent.OnClick, EventContinue, 0, 0);
        // GC垃圾回收
        GC.Collect();  
        // 打开结算结果音乐
        mShowDownModule.StartShowDownSound();

        // RefreshGUI needs mShowDownModule and mGameScenes, so it must come after the lookups
        // above.
        RefreshGUI(); //玩家信息
        
        RefreshHuierCard(); //回儿牌

        RefreshRoomNumber(); //房间号

        RefreshButton();  // 按键显示
        //添加计时器
        CreateTimer();    //倒计时
        base.OnLoad();    
    }
    protected override void OnRelease()
    {
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);     //倒计时回调
        base.OnRelease();
    }
    //刷新GUI 创建结算玩家数
    private void RefreshGUI()
    {  // 循环玩家信息，赋值
        // Any failed step (prefab, component, result or player lookup) skips that entry, so the
        // grid can end up with fewer filled rows than entries.
        for (int i = 0; i < mShowDownModule.ShowDownlist.Count; i++)
        {
            GameObject mChild = NGUITools.AddChild(mGridParent.gameObject, mShowDonwRoleCell);
            if (null == mChild)
            {
                continue;
            }
            mShowDownRoleCellGUI mCell = mChild.GetComponent<mShowDownRoleCellGUI>();
            if (null == mCell)
            {
                continue;
            }
            SolnoVia.MsgShowDown mGunDone = mShowDownModule.GetShowDown(i);
            if (null == mGunDone)
            {
                continue;
            }
            MahJongPlayer mPlayer = mGameScenes.GetRolePlayer(mGunDone.roleid);
            if (null == mPlayer)
            {
                continue;
            }
            mCell.RefreshPlayerInfo(mPlayer, mGunDone);
            // Only the local seat's result decides the win, lose or draw title.
            if (mPlayer.MahJongSeats == TMahJongSeats.LOCAL_SEAT)
            {
                RefreshShowDownTitle(mGunDone);
            }
        }
    }

    private void CreateTimer()
    {
        if (null == mGameScenes)
        {
            return;
        }
        // Uses 10 seconds when the state machine has no state, otherwise the configured time for
        // the current state and the selected room.
        mTimeTotal = null == mGameScenes.mFSM.State ? 10 : (int)MahJongConfig.Instance.GetStateTime(mGameScenes.mFSM.State.State, mPlayerData.SelectRoom);
        mDownTime.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.CASH_RETURN_CLIENT_SHOWDOWNTIME), mTimeTotal.ToString());
        // Prevents registering a second repeating timer.
        if (0 == mTimerID)
        {
            mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RefreshPrivateTimer, 1, true);
        }
    }
    private void RefreshPrivateTimer()
    {
        // After game over, once the count is at zero or below, the delayed switch starts and
        // RoomID is reset to 0; the early return skips the decrement, so the count stays where it
        // is.
        if (true == mGameScenes.CurrShowDownData.game_over)
        {
            if (mTimeTotal <= 0)
            {
                StartCoroutine(DelayOpenShowDownGUI());
                SettingModule mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
                mSettingModule.RoomID = 0;
                
                return;
            }
        }
        else
        {
            // Without game over, the tick that sees one second left clears the scene data and sets
            // WS_FREE; with a total of 10, that is the tenth tick.
            if (1 == mTimeTotal)
            {
                mGameScenes.ClearPrivateGameScenesData();
                mGameScenes.ChangeState(SolnoVia.TMahJongState.WS_FREE, null);
            }
        }
        mTimeTotal--;
        mDownTime.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.CASH_RETURN_CLIENT_SHOWDOWNTIME), mTimeTotal.ToString());
    }
    IEnumerator DelayOpenShowDownGUI()
    {
        // Waits one second before closing this screen and opening PrivateShowDownGUI.
        yield return new WaitForSeconds(1f);
        UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);

        UIManager.GetInstance().OpenUI(EnumUIType.PrivateShowDownGUI);
    }
    //更换桌子
    private void EventChangingTable(ButtonScript obj, object args, int param1, int param2)
    {
        // Clears the normal, not the private, scene data, then asks to continue, resets the state
        // to WS_FREE and closes the screen.
        mGameScenes.ClearNormalGameScenesData();
        mMahJongModule.SendContinueGame();
        mGameScenes.ChangeState(SolnoVia.TMahJongState.WS_FREE, null);
        UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
    }
    //分享
    private void EventFlaunt(ButtonScript obj, object args, int param1, int param2)
    {
        mShareModule.CurrentShareID = (int)EnumShare.GameOver;
        UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI, new object[] { });
    }
    //继续
    private void EventContinue(ButtonScript obj, object args, int param1, int param2)
    {
        // Does nothing after game over; RefreshButton also hides the button row in that case.
        if (mGameScenes.CurrShowDownData.game_over)
            return;
        UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);

        // The screen closes first, then the scene data is cleared, continuing is requested and the
        // state returns to WS_FREE.
        mGameScenes.ClearPrivateGameScenesData();
        mMahJongModule.SendContinueGame();
        mGameScenes.ChangeState(SolnoVia.TMahJongState.WS_FREE, null);
    }
   //刷新按钮显示
    private void RefreshButton()
    {
        if (null == mGameScenes)
        {
            return;
        }
        if (mGameScenes.CurrShowDownData.game_over)
        {
            mPlayButtonObj.gameObject.SetActive(false);
        }
        else
        {
            mPlayButtonObj.gameObject.SetActive(true);
        }
    }
    //分享图片
    public void RefreshFlaunt(bool State)
    {
        
        mTextureErWeiMa.gameObject.SetActive(State);
    }
    //回儿拍
    public void RefreshHuierCard()
    {
        if (null == mGameScenes)
        {
            mHuierCard.gameObject.SetActive(false);
            return;
        }
        // A hui card of 0 means none is set; the object then keeps whatever active state it
        // already has.
        if (0 == mGameScenes.CurrHuiCard)
        {
            return;
        }
        mHuierCard.gameObject.SetActive(true);
        mHuierCard.RefreshZMTexture(mGameScenes.CurrHuiCard);
        mHuierCard.GetComponent<UISprite>().color = MahJongGlobal.HuierColor;
    }
    //房间号
    public void RefreshRoomNumber()
    {
        mLabelRoomNumber.text = string.Empty;
        if (null == mGameScenes)
        {
            return;
        }
        // The room id is zero-padded to six digits; for example, 4321 becomes 004321.
        string mRoomNumber = mGameScenes.CurrRoomId.ToString().PadLeft(6, '0');

        mLabelRoomNumber.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.ROOMNUMBER_PLAYINGSCENESGUI), mRoomNumber);
    }
    /// <summary>
    /// 刷新结算界面头部标题设置（平局 | 赢 | 输）
    /// </summary>
    private void RefreshShowDownTitle(SolnoVia.MsgShowDown ShowDown)
    {
        mPingJuObj.SetActive(false);
        mWinObj.SetActive(false);
        mLoseObj.SetActive(false);
        if (null == mGameScenes)
        {
            return;
        }
        // The WS_END state shows the draw image; otherwise money plus pack_score decides the
        // title.
        if (null != mGameScenes.mFSM.State && mGameScenes.mFSM.State.State == SolnoVia.TMahJongState.WS_END)
        {
            mPingJuObj.SetActive(true);
        }
        else
        {
            // The sum is a long; for example, money -50 with pack_score 50 gives 0, which counts
            // as a win.
            long mWinGold = ShowDown.money + ShowDown.pack_score;
            if (mWinGold >= 0)
            {
                mWinObj.SetActive(true);
            }
            else
            {
                mLoseObj.SetActive(true);
            }
        }
    }
}
}
