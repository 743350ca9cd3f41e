/*
 * Builds the show-down result panel and runs its countdown. On load it adds one role cell per
 * player in the scene's role list and fills each with the show-down message and the room multiple.
 * It then starts a repeating timer that counts mTimeTotal down in mDownTime. On the last game of
 * the room, the buttons are hidden; when the count is used up, this panel and the dissolve panel
 * close and the private show-down panel opens. Otherwise, at one second left (or at once via
 * Continue), scene data is cleared and the scene returns to the begin state. OnRelease removes the
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    public class BiJiShowDownGUI : BaseUI
    {
        public UIButton mPlayingFlaunt;

        public UIButton mPlayingContinue;

        public UITexture mTexturePingJu;

        public UILabel mDownTime;

        public UIGrid mGridParent;

        public GameObject mShowDonwRoleCell;

        private BiJiShowDownModule mShowDownModule;

        private BiJiGameScene mGameScenes;

        private BiJiModule mRunFastModule;

        private ShareModule mShareModule;

        private PlayerData mPlayerData;

        public GameObject mPlayButtonObj;

        private int mLastSelectIndex = -1;

        /// <summary>
        /// Id of the global timer event; 0 means none is registered yet, which CreateTimer checks
        /// so it never registers twice.
        /// </summary>
        private int mTimerID;

        /// <summary>
        /// Seconds left on the countdown, lowered by one on each timer tick and shown in mDownTime.
        /// </summary>
        private int mTimeTotal;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.BiJiShowDownGUI;
        }

        protected override void OnLoad()
        {
            mShowDownModule = ModuleManager.Instance.GetModule<BiJiShowDownModule>();
            mGameScenes = (Game.Instance.CurScene as BiJiGameScene);
            mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule>();
            mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            UIManager.SetButtonEventHandler(mPlayingFlaunt.gameObject, EnumButtonEvent.OnClick, EventFlaunt, 0, 0);
            UIManager.SetButtonEventHandler(mPlayingContinue.gameObject, EnumButtonEvent.OnClick, EventContinue, 0, 0);
            RefreshGUI();
            CreateTimer();
            System.GC.Collect();
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            // Unregisters the countdown so ticks stop calling into this released panel.
            GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
            base.OnRelease();
        }

        private void RefreshGUI()
        {
            // A null list returns here, so no cells are built and the button visibility is left as
            // it was.
            List<BiJiPlayer> currRoleList = mGameScenes.CurrRoleList;
            if (currRoleList == null)
            {
                return;
            }
            for (int i = 0; i < currRoleList.Count; i++)
            {
                GameObject gameObject = NGUITools.AddChild(mGridParent.gameObject, mShowDonwRoleCell);
                if (null == gameObject)
                {
                    continue;
                }
                BiJiShowDownRoleCellGUI component = gameObject.GetComponent<BiJiShowDownRoleCellGUI>();
                if (null == component)
                {
                    continue;
                }
                component.RefreshPlayerInfo(currRoleList[i], mShowDownModule.ShowDown, RoomMultiple());
            }
            // The played count has reached the room's total, so this is the final game and the
            // button group is hidden.
            if (mGameScenes.CurrGameCount >= mGameScenes.CurrAllGameCount)
            {
                ShowButton(false);
            }
            else
            {
                ShowButton(true);
            }
        }

        private void CreateTimer()
        {
            if (!(mGameScenes == null))
            {
                // With an active state the duration comes from config for the show-down state;
                // otherwise it defaults to 10.
                if (mGameScenes.mFSM.State != null)
                {
                    mTimeTotal = BiJiConfig.Instance.GetStateTime(TCCRoomState.TCC_STATE_SHOWDOWN);
                }
                else
                {
                    mTimeTotal = 10;
                }
                mDownTime.text = string.Format(MessageConfig.Instance.GetString(51), mTimeTotal);
                if (mTimerID == 0)
                {
                    // Registers RefreshNormalTimer with the global timer and keeps the id for
                    // removal in OnRelease.
                    mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RefreshNormalTimer, 1, true);
                }
            }
        }

        private void RefreshNormalTimer()
        {
            // Final game: with mTimeTotal 10, ticks show 9 down to 0, and the next tick sees 0,
            // swaps the panels and returns before decrementing. Not final: the tick that sees 1
            // clears scene data and restarts at the begin state.
            if (mGameScenes.CurrGameCount >= mGameScenes.CurrAllGameCount)
            {
                if (mTimeTotal <= 0)
                {
                    UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);
                    UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
                    UIManager.GetInstance().OpenUI(EnumUIType.BiJiPrivateShowDownGUI);
                    return;
                }
            }
            else if (mTimeTotal == 1)
            {
                mGameScenes.ClearNormalGameScenesData();
                mGameScenes.ChangeState(TCCRoomState.TCC_STATE_BEGIN, null);
            }
            // The decrement comes after the checks, so they test the value from before this tick.
            int num = mTimeTotal;
            mTimeTotal = num - 1;
            mDownTime.text = string.Format(MessageConfig.Instance.GetString(51), mTimeTotal);
        }

        private void EventFlaunt(ButtonScript obj, object args = null, int param1 = 0, int param2 = 0)
        {
            // The share id is set on the module before ShareGUI is opened.
            mShareModule.CurrentShareID = 12000003;
            UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI);
        }

        /// <summary>
        /// Same reset as the countdown's automatic path, plus a continue request to the server,
        /// then closes this panel.
        /// </summary>
        private void EventContinue(ButtonScript obj, object args = null, int param1 = 0, int param2 = 0)
        {
            mGameScenes.ClearNormalGameScenesData();
            mRunFastModule.SendContinueGame();
            mGameScenes.ChangeState(TCCRoomState.TCC_STATE_BEGIN, null);
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);
        }

        public void ShowButton(bool state)
        {
            mPlayButtonObj.SetActive(state);
        }

        /// <summary>
        /// Reads the flags in other_info_kind[2].info; fewer than three entries gives 1. Bit 2 wins
        /// over bit 1: info 3 gives 2, info 1 gives 1, info 0 gives 1.
        /// </summary>
        private int RoomMultiple()
        {
            int result = 1;
            if (mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count <= 2)
            {
                return result;
            }
            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 1u) > 0)
            {
                result = 1;
            }
            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 2u) > 0)
            {
                result = 2;
            }
            return result;
        }
    }
}
