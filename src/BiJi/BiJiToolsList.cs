/*
 * Runs the toolbar and table-info UI of a card-game room. OnLoad must run first: it sets the
 * static Instance, caches modules and the current scene, wires button clicks to server messages or
 * UI panels, then calls InitTools; OnRelease removes the clock timer it started. The side menu and
 * the rules panel are toggles that flip a bool and play a tween in that direction. Room rules and
 * round counts are built from the scene's private-room message. The reminder methods step through
 * the scene's candidate card groups, raising one group of hand cards per call through the shared
 * num index that ChangeNum resets.
 */
using UnityEngine;
using SolnoVia;
using System;
using Net;
using System.Collections.Generic;
using System.Text;
using GAMETimer;

namespace BiJi
{
    public class BiJiToolsList : MonoBehaviour
    {
        /// <summary>
        /// Assigned in OnLoad, so it refers to whichever instance loaded last.
        /// </summary>
        public static BiJiToolsList Instance;

        public UILabel mLabelTime;
        public UIButton mButtonSetting;     //设置按钮
        public UIButton mButtonRecord;      //开局记录
        public UIButton mButtonCaiDan;      //菜单按钮
        public UISprite mButtonInvote;      //邀请朋友按钮
        public UISprite mButtonReady;       //解散辅助按钮
        public UILabel mLabelRoomNumber;    //房间号
        public UISprite mButtonGo;          //开始按钮
        public UITexture mBackGround;       //返回事件响应区域
        public UISprite mSpriteBattery;
        public UISprite mSpriteBatteryBG;
        public UILabel mLabelWanFa;
        public UILabel mLabelVersion;       //版本号
        public UILabel mLabelGameType;

        //牌桌信息组件

        public GameObject countObj;         //牌桌右上角 局数容器
        public UILabel mLaleCount;          //牌桌右上角 局数

        public TweenPosition mCaiDanTool;   //左边菜单工具栏

        public BiJiSeatsBottom mSeatsBottom;

        private BiJiModule mRunFastModule;
        private PlayerData mPlayerData;
        private BiJiGameScene mGameScenes;

        /// <summary>
        /// True while the side menu tween has been played forward; ToolsListState is the only place
        /// it changes.
        /// </summary>
        private bool mToolslistState =false;
        private bool mReadyState = false;

        //左侧提醒按钮相关
        int num = 0;

        /// <summary>
        /// Id returned by GlobalTimerTrigger.AddTimerEvent, kept so OnRelease can remove the
        /// repeating clock refresh.
        /// </summary>
        private int mShowTimeTimerID;

        public UIButton mButtonOpenGuiZE;
        public UIButton mButtonCloseGuiZE;
        /// <summary>
        /// Flipped by GuiZEState; it picks the tween direction and which of the open and close
        /// buttons is shown.
        /// </summary>
        private bool mGuiZEPanelState;
        public TweenPosition mGuiZEPosition;
        public UILabel mLabelQuanNumber;
        public UILabel mLabelZhuang;

        //规则描述
        public UILabel mLabelRoomInfo;
        public UISprite mButtonInfo;

        public bool startGame = false;

        public void OnLoad()
        {
            Instance = this;

            this.mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            // If the current scene is not a BiJiGameScene, the early return skips all handler
            // registration and InitTools, leaving buttons unwired, no clock timer and mGameScenes
            // null.
            mGameScenes = Game.Instance.CurScene as BiJiGameScene;
            if (mGameScenes == null)
            {
                return;
            }

            //设置按钮
            UIManager.SetButtonEventHandler(this.mButtonSetting.gameObject, EnumButtonEvent.OnClick, EventSetting);
            //开局记录
            UIManager.SetButtonEventHandler(this.mButtonRecord.gameObject, EnumButtonEvent.OnClick, EventRecordRoom);
            //菜单栏
            UIManager.SetButtonEventHandler(this.mButtonCaiDan.gameObject, EnumButtonEvent.OnClick, EventCaiDan);
            // The background shares the menu toggle, so tapping it while the menu is open closes
            // the menu; its collider is enabled only while the menu is open.
            UIManager.SetButtonEventHandler(this.mBackGround.gameObject, EnumButtonEvent.OnClick, EventCaiDan);
            //解散辅助按钮
            UIManager.SetButtonEventHandler(this.mButtonReady.gameObject, EnumButtonEvent.OnClick, EventDissRoom);
            //邀请按钮
            UIManager.SetButtonEventHandler(this.mButtonInvote.gameObject, EnumButtonEvent.OnClick, EventInvote);
            // 开始按钮
            UIManager.SetButtonEventHandler(this.mButtonGo.gameObject, EnumButtonEvent.OnClick, EventGo);

            //规则描述
            UIManager.SetButtonEventHandler(this.mButtonOpenGuiZE.gameObject, EnumButtonEvent.OnClick, EventOpenGuiZe);
            // Open and close buttons both call the same toggle; the current state decides the
            // direction.
            UIManager.SetButtonEventHandler(this.mButtonCloseGuiZE.gameObject, EnumButtonEvent.OnClick, EventOpenGuiZe);
            UIManager.SetButtonEventHandler(this.mButtonInfo.gameObject, EnumButtonEvent.OnClick, EventOpenInfo);
            //初始化组件
            InitTools();
        }

        public void OnRelease()
        {
            // Stops the repeating RefreshNowTime callback registered in InitTimeComponent.
            GlobalTimerTrigger.RemoveTimerEvent(mShowTimeTimerID);
        }

        private void InitVersion()
        {
            // The version is inserted into this configured format string; if Application.version
            // is empty the label keeps its previous text.
            string format = MessageConfig.Instance.GetString(208);
            string version = string.Empty;

            version = Application.version;

            if (string.IsNullOrEmpty(version))
            {
                return;
            }
            mLabelVersion.text = string.Format(format, version);
        }

        private void InitGameType()
        {
            // Looks up the room config for the player's selected room; when none exists the game
            // type label is left unchanged.
            RoomData roomData = GameConfig.Instance.GetRoomConfig(mPlayerData.SelectRoom);
            if (roomData == null)
            {
                return;
            }
            mLabelGameType.text = roomData.game_name;
        }

        #region API
        /// <summary>
        /// Only sends CC_RRM with val true; nothing changes locally, so any visible result depends
        /// on what the server sends back.
        /// </summary>
        public void EventDissRoom(ButtonScript obj, object args, int param1, int param2)
        {
            MsgBool msg = new MsgBool();
            msg.val = true;
            NetManager.GetInstance().SendMsgToServer("CC_RRM", msg);
        }

        private void EventRecordRoom(ButtonScript obj, object args, int param1, int param2)
        {
            MsgBool msg = new MsgBool();
            msg.val = true;
            NetManager.GetInstance().SendMsgToServer("CC_RE", msg);
            // Also flips the side menu, the same toggle a menu-button click performs.
            ToolsListState();
        }

        private void EventSetting(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().OpenUI(EnumUIType.SettingGUI);

        }

        private void EventCaiDan(ButtonScript obj, object args, int param1, int param2)
        {
            ToolsListState();
        }

        /// <summary>
        /// TweenPosition.Play(true) plays forward and Play(false) plays in reverse, so successive
        /// calls open and close the menu, and the background collider follows the same state.
        /// </summary>
        private void ToolsListState()
        {
            mToolslistState = !mToolslistState;
            mCaiDanTool.Play(mToolslistState);
            mBackGround.gameObject.GetComponent<BoxCollider>().enabled = mToolslistState;
        }

        /// <summary>
        /// Resets the reminder cycle so the next EventNotice starts at the first candidate group.
        /// </summary>
        public void ChangeNum()
        {
            this.num = 0;
        }

        public void ReadyState(bool state)
        {

        }

        private void EventRecord(ButtonScript obj, object args, int param1, int param2)
        {

        }

        private void EventInvote(ButtonScript obj, object args, int param1, int param2)
        {
            ShareModule module = ModuleManager.Instance.GetModule<ShareModule>();
            if (module == null)
            {
                return;
            }
            // Fixed share message id passed to the share GUI; the notification then carries
            // module.GetCurrentShare() as its data.
            int msgShareable = 12000005;
            module.OpenNiuNiuShareGUI(msgShareable);
            Notification notify = new Notification("SAHRE_BIJI_INVETE_WECHAT", this,module.GetCurrentShare());
            notify.Send();
        }

        /// <summary>
        /// Sends CC_SR with val true; like the other request buttons it changes nothing locally.
        /// </summary>
        private void EventGo(ButtonScript obj, object args, int param1, int param2)
        {
            MsgBool msg = new MsgBool();
            msg.val = true;
            NetManager.GetInstance().SendMsgToServer("CC_SR", msg);
        }
        #endregion
        #region components

        private void InitTools()
        {

            // Disabled at start to match mToolslistState being false, so the background does not
            // catch taps while the menu is closed.
            mBackGround.gameObject.GetComponent<BoxCollider>().enabled = false;

            InitTimeComponent();
            InitBatteryComponent();
            InitVersion();

            InitGameType();

        }

        public void RefreshButtonStart()
        {
            BiJiPlayer player = mGameScenes.GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }
            // A temporary owner is treated like the room owner. Owners get the Go button with
            // invite at x -900 and dissolve at x -264; others get invite at -817 and dissolve at
            // -343, all at y -400, with Go hidden.
            bool isOwnerRoom = player.IsOwenrRoom() || player.isTempOwenrRoom();
            if (isOwnerRoom)
            {
                this.mButtonInvote.transform.localPosition = new Vector3(-900, -400, 0);
                this.mButtonReady.transform.localPosition = new Vector3(-264, -400, 0);//3行的邀请和解散
            }
            else
            {
                this.mButtonReady.transform.localPosition = new Vector3(-343, -400, 0);
                this.mButtonInvote.transform.localPosition = new Vector3(-817, -400, 0);
            }
            mButtonGo.gameObject.SetActive(isOwnerRoom);


        }

        /// <summary>
        /// Hides all three buttons when false. When true it first activates all three, including
        /// Go, and RefreshButtonStart then hides Go again for non-owners and sets positions, so the
        /// refresh must come after the SetActive calls.
        /// </summary>
        public void ButtonState(bool state)
        {
            mButtonReady.gameObject.SetActive(state);
            mButtonInvote.gameObject.SetActive(state);
            mButtonGo.gameObject.SetActive(state);
            if (state)
            {
                // Returns without changes if the local player is not in the scene, in which case
                // Go stays visible.
                RefreshButtonStart();
            }
        }

        public void ShowRoomID(BiJiGameScene scene)
        {
            if (scene == null)
            {
                return;
            }
            // Rule text is refreshed each time the room id is shown.
            RefreshRoomInfo();
            // The room id is left-padded with zeros to six characters: 1234 becomes 001234; longer
            // ids are not cut.
            mLabelRoomNumber.text = string.Format(MessageConfig.Instance.GetString(518), scene.CurrRoomId.ToString().PadLeft(6, '0'));
        }

        public void ShowGameCount(uint count, uint allCount)
        {
            // Fills the configured format with the current and total round counts, which the
            // caller supplies.
            mLaleCount.text = string.Format(MessageConfig.Instance.GetString(611), count, allCount);
        }
        #endregion

        #region 牌桌信息
        private void InitTimeComponent()
        {
            RefreshNowTime();
            // Shows the time at once, then repeats every 60 timer units, so the label can trail
            // the real minute by up to one interval.
            mShowTimeTimerID = GlobalTimerTrigger.AddTimerEvent(RefreshNowTime, 60, true);
        }

        private void RefreshNowTime()
        {
            // Local time in 24-hour form, e.g. 14:05.
            mLabelTime.text = System.DateTime.Now.ToString("HH:mm");
        }

        #endregion
        #region 电池电量

        public void InitBatteryComponent()
        {
            // Only starts the platform battery broadcast; the level is shown through
            // ShowBatteryPower.
            PlatformTools.GetIns().StartReceiveBatteryBroadcast();
        }

        private void GetIosBatteryPower()
        {
            string power = string.Empty;
            //ios power
            try
            {
                power = GetIdentertyControl.GetBatteryPower();
            }
            catch (Exception e)
            {
                GameDebug.Log("读取iPhone电量失败：" + e.Message);
            }
            ShowBatteryPower(power);
        }

        /// <summary>
        /// Expects a percentage string: "75" gives a fill of 0.75 and makes the background visible.
        /// Null or empty hides the background with alpha 0. A parse failure is only logged, leaving
        /// fill and alpha as they were.
        /// </summary>
        public void ShowBatteryPower(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                mSpriteBatteryBG.alpha = 0;
            }
            else
            {
                try
                {
                    float fillAmout = float.Parse(number) / 100.0f;
                    mSpriteBattery.fillAmount = fillAmout;
                    mSpriteBatteryBG.alpha = 1;
                }
                catch (Exception e)
                {
                    GameDebug.Log(string.Format("电量显示转换出错:{0}", e.Message));
                }
            }
        }
        #endregion

        #region 规则详情
        private void EventOpenGuiZe(ButtonScript obj, object args, int param1, int param2)
        {
            GuiZEState();
        }

        /// <summary>
        /// When the state becomes true the tween plays forward and the open button is shown with
        /// the close button hidden; false does the reverse.
        /// </summary>
        private void GuiZEState()
        {
            mGuiZEPanelState = !mGuiZEPanelState;
            mGuiZEPosition.Play(this.mGuiZEPanelState);
            mButtonOpenGuiZE.gameObject.SetActive(mGuiZEPanelState);
            mButtonCloseGuiZE.gameObject.SetActive(!mGuiZEPanelState);
        }

        /// <summary>
        /// Sets the state and then toggles it, so the result is the opposite of the argument:
        /// ResetGuiZEPanel(true) ends with the state false, the tween reversed and the close button
        /// visible.
        /// </summary>
        public void ResetGuiZEPanel(bool state)
        {
            mGuiZEPanelState = state;
            GuiZEState();
        }

        public void RefreshCount()
        {
            if (mGameScenes == null)
            {
                return;
            }
            if (mGameScenes.CurrMsgPrivateRoom == null)
            {
                return;
            }
            // Total rounds come from the room's consume_id; the label shows the upcoming round, so
            // CurrGameCount 2 with 8 rounds reads 3/8.
            int allCount = GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(mGameScenes.CurrMsgPrivateRoom.private_room.consume_id);
            mLabelQuanNumber.text = (mGameScenes.CurrGameCount + 1) + "/" + allCount;
        }

        /// <summary>
        /// Each other_info_kind entry's info is a bit mask and every set bit appends one configured
        /// string. Bits of entry 0 add no comma, all later bits are preceded by a comma, so entry 0
        /// = 1 and entry 1 = 2 gives string 600, a comma, then string 603.
        /// </summary>
        public void RefreshRoomInfo()
        {
            if (mGameScenes == null)
            {
                return;
            }

            if (mGameScenes.CurrMsgPrivateRoom == null)
            {
                return;
            }
            // Cleared before the count check, so with fewer than four entries the label ends up
            // empty.
            mLabelRoomInfo.text = string.Empty;
            if (mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count < 4)
            {
                return;
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[0].info & 1u) > 0)
            {
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(600);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[0].info & 2u) > 0)
            {
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(601);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[1].info & 1u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(602);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[1].info & 2u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(603);
            }


            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 1u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(604);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 2u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(605);
            }


            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 1u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(606);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 2u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(607);
            }

            if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 4u) > 0)
            {
                mLabelRoomInfo.text += ",";
                mLabelRoomInfo.text += MessageConfig.Instance.GetString(608);
            }

            // Entry 4 is read only when at least five entries exist; entry 5 is never read.
            if (mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count >= 5)
            {
                if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[4].info & 1u) > 0)
                {
                    mLabelRoomInfo.text += ",";
                    mLabelRoomInfo.text += MessageConfig.Instance.GetString(609);
                }

                if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[4].info & 2u) > 0)
                {
                    mLabelRoomInfo.text += ",";
                    mLabelRoomInfo.text += MessageConfig.Instance.GetString(610);
                }
            }

            // Entry 6 is read only when at least seven entries exist, and only its lowest bit is
            // used.
            if (mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count >= 7)
            {
                if ((mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[6].info & 1u) > 0)
                {
                    mLabelRoomInfo.text += ",";
                    mLabelRoomInfo.text += MessageConfig.Instance.GetString(708);
                }
            }

        }


        #endregion

        #region 特殊牌型提醒

        /// <summary>
        /// Each of the three reminder methods passes one of the scene's lists of candidate card
        /// groups to EventNotice; they share the same num index.
        /// </summary>
        public void ReminderSanTiao()
        {
            EventNotice(mGameScenes.ThreeCardList);
        }

        public void ReminderTongHua()
        {
            EventNotice(mGameScenes.TongHuaCardList);
        }

        public void ReminderTongHuaShun()
        {
            EventNotice(mGameScenes.ShunZiCardList);
        }


        /// <summary>
        /// Lowers every hand card first, so an earlier highlight is cleared even when the list is
        /// empty. num wraps to 0 once it reaches the list size, so with three groups successive
        /// calls raise groups 0, 1, 2, 0. As num is shared, switching kinds continues from the
        /// current index, wrapped to the new list's size.
        /// </summary>
        private void EventNotice(List<List<BiJiCard>> uplist)
        {

            for (int index = 0; index < mSeatsBottom.HandCardList.Count; ++index)
            {
                mSeatsBottom.HandCardList[index].IsUp = false;
            }
            if (uplist.Count <= 0)
            {
                return;
            }
            if (num >= uplist.Count)
            {
                num = 0;
            }
            // Works on a copy of the selected group; an empty group returns without advancing num.
            List<BiJiCard> allCard = new List<BiJiCard>(uplist[num]);
            if (allCard.Count == 0)
            {
                return;
            }
            for (int index = 0; index < allCard.Count; ++index)
            {
                for (int i = 0; i < mSeatsBottom.HandCardList.Count; ++i)
                {
                    // Matching is by card value, so every hand card whose value equals a group
                    // card is raised.
                    if (mSeatsBottom.HandCardList[i].CardInfo.card == allCard[index].card)
                    {
                        mSeatsBottom.HandCardList[i].IsUp = true;
                    }
                }
            }
            // Advanced only after a non-empty group was shown, so the next call moves to the next
            // group.
            num++;
        }

     

        #endregion

        /// <summary>
        /// Opens the room-info panel through UIManager.
        /// </summary>
        private void EventOpenInfo(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().OpenUI(EnumUIType.BiJiRoomInfoGUI);
        }
    }
}
