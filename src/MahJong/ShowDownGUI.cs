/*
 * Shows the end-of-hand settlement screen and runs its countdown. OnLoad caches the modules and
 * the current scene, builds one ShowDownRoleCellGUI row per settlement entry, shows or hides the
 * play buttons, and starts a repeating timer. Each timer tick counts mTimeTotal down. When the
 * game is not over, the countdown returns the scene to eMahJongStateNone. When the game is over,
 * it swaps this screen for PrivateShowDownGUI. The share and continue buttons act on the same
 * cached scene and modules. The timer is removed in OnRelease.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SolnoVia;
using GAMETimer;

namespace MahJong
{
    /// <summary>
    /// 结算界面
    /// </summary>
    public class ShowDownGUI : BaseUI
    {
        public UIButton mChangingTable;
        public UIButton mNormalFlaunt;
        public UIButton mNormalContinue;
        public UIButton mPlayingFlaunt;
        public UIButton mPlayingContinue;
        public UITexture mTexturePingJu;
        public UILabel mDownTime;            //  倒计时       
        public UIGrid mGridParent;
        public GameObject mShowDonwRoleCell;
        public UITexture mTextureErWeiMa;

        /// <summary>
        /// These are cached once in OnLoad, and every handler below assumes they are set.
        /// </summary>
        private ShowDownModule mShowDownModule;
        private MahJongGameScenes mGameScenes;
        private MahJongModule mMahJongModule;
        private ShareModule mShareModule;
        private PlayerData mPlayerData;
        public GameObject mPlayButtonObj;

        private int mLastSelectIndex = -1;

        /// <summary>
        /// Handle returned by GlobalTimerTrigger.AddTimerEvent. A value of 0 means no countdown is
        /// registered yet, and CreateTimer checks this so it never adds a second one.
        /// </summary>
        private int mTimerID;
        /// <summary>
        /// RefreshPrivateTimer lowers this once per tick. When the game is not over, it keeps
        /// falling below zero.
        /// </summary>
        private int mTimeTotal;     // 总时间

        public override EnumUIType GetUIType()
        {
            return EnumUIType.ShowDownGUI;
        }

        protected override void OnLoad()
        {
            mShowDownModule = ModuleManager.Instance.GetModule<ShowDownModule>();
            mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            // Only the two in-play buttons get click handlers here.
            UIManager.SetButtonEventHandler(mPlayingFlaunt.gameObject, EnumButtonEvent.OnClick, EventFlaunt, 0, 0);
            UIManager.SetButtonEventHandler(mPlayingContinue.gameObject, EnumButtonEvent.OnClick, EventContinue, 0, 0);

            System.GC.Collect();

            RefreshGUI();
            RefreshButton();
            CreateTimer();
            mShowDownModule.StartShowDownSound();
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            // Removing the tick here stops RefreshPrivateTimer from writing to mDownTime after the
            // screen is released.
            GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
            base.OnRelease();
        }

        private void RefreshGUI()
        {

            // Each settlement entry gets a clone of mShowDonwRoleCell under the grid. The clone is
            // added before the checks, so if the data or player lookup fails, the row stays in the
            // grid unfilled.
            for (int i = 0; i < mShowDownModule.ShowDownlist.Count; i++)
            {
                GameObject newObj = NGUITools.AddChild(mGridParent.gameObject, mShowDonwRoleCell);
                if (null == newObj)
                {
                    continue;
                }

                ShowDownRoleCellGUI showDownRoleGUI = newObj.GetComponent<ShowDownRoleCellGUI>();
                if (null == showDownRoleGUI)
                {
                    continue;
                }

                MsgShowDown showDownData = mShowDownModule.GetShowDown(i);
                if (null == showDownData)
                {
                    continue;
                }
                MahJongPlayer player = mGameScenes.GetRolePlayer(showDownData.roleid);
                if (null == player)
                {
                    continue;
                }

                showDownRoleGUI.RefreshPlayerInfo(player, showDownData);
            }

            // The screen is activated only while the state machine is in eMahJongStateJieSuan. In
            // any other state, its active flag is left as it was.
            if(mGameScenes.mFSM.State != null && mGameScenes.mFSM.State.State == TMahJongState.eMahJongStateJieSuan)
            {
                this.gameObject.SetActive(true);
            }
        }

        private void CreateTimer()
        {
            if(mGameScenes == null)
            {
                return;
            }
            // With no current state, the countdown falls back to 10. Otherwise its length comes
            // from the config for the current state and the selected room, truncated to int.
            mTimeTotal = mGameScenes.mFSM.State == null ? 10 : (int)MahJongConfig.Instance.GetStateTime(mGameScenes.mFSM.State.State, mPlayerData.SelectRoom);
            mDownTime.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.CASH_RETURN_CLIENT_SHOWDOWNTIME), mTimeTotal.ToString());

            if (0 == mTimerID)
            {
                // Registered with an interval argument of 1 and the repeat flag set, so
                // RefreshPrivateTimer runs on every tick.
                mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RefreshPrivateTimer, 1, true);
            }
        }

        // 刷新倒计时(添加此方法的原因：因为私人房间结算界面是由特点条件判断再打开的，无法直接进行打开操作)
        private void RefreshPrivateTimer()
        {
            // Game over path. Starting from 10, the ticks show 9 down to 0. The next tick finds 0,
            // schedules the switch and returns without decrementing.
            if(mGameScenes.CurrShowDownData.game_over)
            {
                if(mTimeTotal <= 0)
                {
                    StartCoroutine(DelayOpenShowDownGUI());
                    
                    SettingModule settingModule = ModuleManager.Instance.GetModule<SettingModule>();
                    // The room ID is reset to 0 at the moment the switch is scheduled.
                    settingModule.RoomID = 0;
                    return;
                }
            }
            else
            {
                // Not game over path. The tick that sees 1 clears the private scene data and
                // resets the state machine. The same tick then shows 0, and later ticks go
                // negative.
                if (mTimeTotal == 1)
                {
                    mGameScenes.ClearPrivateGameScenesData();
                    mGameScenes.ChangeState(TMahJongState.eMahJongStateNone);
                }
            }

            mTimeTotal--;
            mDownTime.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.CASH_RETURN_CLIENT_SHOWDOWNTIME), mTimeTotal.ToString());
        }

        IEnumerator DelayOpenShowDownGUI()
        { 
            // After a one-second pause, this screen is closed first and then the private showdown
            // screen is opened.
            yield return new WaitForSeconds(1f);
            UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
            UIManager.GetInstance().OpenUI(EnumUIType.PrivateShowDownGUI);
        }


        /// <summary>
        /// Normal-room exit. It clears the normal scene data, sends the continue request, resets
        /// the state machine to eMahJongStateNone, and closes the screen last.
        /// </summary>
        private void EventChangingTable(ButtonScript obj, object args, int param1, int param2)
        {
            mGameScenes.ClearNormalGameScenesData();
            mMahJongModule.SendContinueGame();
            mGameScenes.ChangeState(TMahJongState.eMahJongStateNone);
            UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
        }

        private void EventFlaunt(ButtonScript obj, object args, int param1, int param2)
        {
            // The share ID is set before ShareGUI opens.
            mShareModule.CurrentShareID = (int)EnumShare.GameOver;
            UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI);
        }

        private void EventContinue(ButtonScript obj, object args, int param1, int param2)
        {
            // Continue is ignored once the game is over. RefreshButton also hides the play buttons
            // in that case.
            if (mGameScenes.CurrShowDownData.game_over)
            {
                return;
            }
            // Here the screen closes first, and private (not normal) scene data is cleared before
            // the continue request.
            UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
            mGameScenes.ClearPrivateGameScenesData();
            mMahJongModule.SendContinueGame();
            mGameScenes.ChangeState(TMahJongState.eMahJongStateNone);
        }

        private void RefreshButton()
        {
            if (mGameScenes == null)
            {
                return;
            }
            if(mGameScenes.CurrShowDownData.game_over)
            {
                // When the game is over, the play button group is hidden, which leaves the
                // countdown to move on.
                mPlayButtonObj.gameObject.SetActive(false);
            }
            else
            {
                mPlayButtonObj.gameObject.SetActive(true);
            }
        }

        public void RefreshFlaunt(bool State)
        {
            // Only the active flag of mTextureErWeiMa changes.
            mTextureErWeiMa.gameObject.SetActive(State);
        }
    }
}
