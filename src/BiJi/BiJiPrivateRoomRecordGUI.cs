/*
 * Fills the private-room record panel with one cell per player in the current BiJi scene, each
 * showing a display name and current score, with the local player first. OnLoad wires the buttons
 * and fills the cells once, and nothing refreshes them later. The close button and the background
 * both close the panel. The record button sends a relieve-room request through
 * BiJiPrivateRoomModule and then closes the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BiJi
{
    public class BiJiPrivateRoomRecordCellGUI : MonoBehaviour
    {
        //玩家名字
        public UILabel mLabelName;
        //结算积分
        public UILabel mLabelScore;

        //刷新
        public void RefreshGUI(BiJiPlayer Data)
        {
            gameObject.SetActive(true);
            if (Data == null)
            {
                return;
            }
            BiJiGameScene GameScenes = Game.Instance.CurScene as BiJiGameScene;
            if (GameScenes == null)
            {
                return;
            }
            PrivateRoomData PrivateRoomData = ClientConfig.Instance.GetPrivateRoomData();
            if (PrivateRoomData == null)
            {
                return;
            }
            HeadPoolModule mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            if (mHeadPoolModule == null)
            {
                return;
            }
            WeChatData WeChatData = mHeadPoolModule.GetWeChatBaseData(Data.PlayerInfo.username, Data.PlayerInfo.pid);
            // Until the head pool has the WeChat profile, the game's player name stands in.
            if (WeChatData == null)
            {
                mLabelName.text = Data.PlayerInfo.name;
            }
            else
            {
                mLabelName.text = WeChatData.Name;
            }
            mLabelScore.text = Data.CurrScore.ToString();
        }
    }

    public class BiJiPrivateRoomRecordGUI : BaseUI
    {
        /// <summary>
        /// 关闭
        /// </summary>
        public UIButton mButtonCloseUI;
        /// <summary>
        /// 背景关闭
        /// </summary>
        public UISprite mButtonBackGround;
        /// <summary>
        /// 房间记录
        /// </summary>
        public UIButton mButtonRecordRoom;
        /// <summary>
        /// 记录GUI
        /// </summary>
        public List<BiJiPrivateRoomRecordCellGUI> mPrivateRoomRecordCellGUIList;


        /// <summary>
        /// Fetched in OnLoad and used by EventRecordRoom.
        /// </summary>
        private BiJiPrivateRoomModule mPrivateRoomModule;
        /// <summary>
        /// Cached in OnLoad. RefreshGUI reads the role list from this cached scene.
        /// </summary>
        private BiJiGameScene mGameScenes;

        /// <summary>
        /// Both handlers pass this same type to CloseUI, so the panel closes itself.
        /// </summary>
        public override EnumUIType GetUIType()
        {
            return EnumUIType.RunFastPrivateRoomRecordGUI;
        }

        /// <summary>
        /// Handlers are registered before the first fill, and base.OnLoad runs last.
        /// </summary>
        protected override void OnLoad()
        {
            mPrivateRoomModule = ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>();
            mGameScenes = Game.Instance.CurScene as BiJiGameScene;
            UIManager.SetButtonEventHandler(mButtonCloseUI.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonBackGround.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonRecordRoom.gameObject, EnumButtonEvent.OnClick, EventRecordRoom, 0, 0);
            RefreshGUI();
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            base.OnRelease();
        }

        /// <summary>
        /// 事件-关闭界面
        /// </summary>
        public void EventCloseUI(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.RunFastPrivateRoomRecordGUI);
        }

        public void EventRecordRoom(ButtonScript obj, object args, int param1, int param2)
        {
            //提交解散请求
            mPrivateRoomModule.SendRequestRelieveRoom(true);
            UIManager.GetInstance().CloseUI(EnumUIType.RunFastPrivateRoomRecordGUI);
        }

        /// <summary>
        ///刷新界面
        /// </summary>
        private void RefreshGUI()
        {
            BiJiGameScene GameScenes = Game.Instance.CurScene as BiJiGameScene;
            if (GameScenes == null)
            {
                return;
            }
            PlayerData PlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            if (PlayerData == null)
            {
                return;
            }
            List<BiJiPlayer> mRoleList = new List<BiJiPlayer>(mGameScenes.CurrRoleList);
            if (mRoleList.Count <= 0)
            {
                return;
            }
            BiJiPlayer mChild = mRoleList.Find(x => x.PlayerInfo.pid == PlayerData.PID);
            if (mChild == null)
            {
                return;
            }
            mRoleList.Remove(mChild);
            mRoleList.Insert(0, mChild);
            for (int i = 0; i < mRoleList.Count; i++)
            {
                BiJiPrivateRoomRecordCellGUI mPanel = mPrivateRoomRecordCellGUIList[i];
                if (null == mPanel)
                    return;
                BiJiPlayer mPalyer = mRoleList[i];
                if(mPalyer == null)
                {
                    return;
                }
                mPanel.RefreshGUI(mPalyer);
            }
        }
    }
}
