/*
 * Runs the heads-up toolbar of the mahjong table scene: a slide-out tools menu, a rules panel, the
 * room header (room number, round counter, seat directions, pay type and rule labels), the
 * remaining-count and special-card displays, the clock and the battery gauge. OnLoad caches the
 * current MahJongGameScenes and the player, mahjong and private-room modules, wires every button
 * to a private handler and starts the clock timer and battery broadcast. Other code then pushes
 * room state in through the public Refresh/Reset methods, and OnRelease must be called to remove
 * both timers and stop the broadcast. Open/closed state of both sliding panels lives in two
 * booleans that every toggle flips.
 */
using UnityEngine;
using System.Collections.Generic;
using MessageDefine;
using Net;
using ProtoMessage;
using SolnoVia;
using System;
using GAMETimer;
using GAMEDate;
using STCommon;

namespace MahJong
{
    /// <summary>
    /// Scene-level toolbar component that other table code reaches through the static Instance set
    /// in OnLoad.
    /// </summary>
    public class Toolslist : MonoBehaviour
    {
        /// <summary>
        /// Last instance that ran OnLoad; a second toolbar loading overwrites it.
        /// </summary>
        public static Toolslist Instance;
        public UIButton mButtonPullDown;
        public UIButton mButtonChangeRoom;
        public UIButton mButtonInvateWeChatFriend;
        public UIButton mButtonReturn;
        public UISprite mSpriteRoomNumber;
        public UIButton mButtonIm;
        public UIButton mButtonTrusteeship;
        public UIButton mButtonRule;
        public UIButton mButtonRecordRoom;
        public UISprite mSpriteReady;

        public UILabel mSurplusLabelCount;
        public GameObject mBackGround;
        public UISprite mSpriteAnimation;
        public TweenPosition mTweenPosition;

        public UILabel mLabelRoomNumber;
        public UILabel mLabelQuanNumber;
        public UILabel mLabelFengDing;
        public UILabel mLabelMengNumber;
        public UISprite mSpriteRoomBox;
        public List<UISprite> mDirectList;
        public UISprite mSpriteDirect1;
        public UISprite mSpriteDirect2;
        public UILabel mLabelTime;
        public UISprite mSpriteBattery;
        public UISprite mSpriteBatteryBG;
        public UILabel mLabelVersion;
        public UILabel mLabelGameType;
        public UILabel mLabelPayType;
        public UILabel mLabelLaZi;
        public UILabel mLabelZhuang;
        public UISprite mSpriteRecord;
        public UILabel mLabelLeiBaoTa;
        public GameObject mSurplusObj;
        public GameObject mObjDirect;
        public GameObject mObjQuanObj;
        public TouchOrBarCardGUI mHuierCard;
        public TweenPosition mTweenHuier;

        /// <summary>
        /// True while the pull-down menu is slid out; only ToolsListState changes it.
        /// </summary>
        private bool mToolslistState = false;

        private MahJongModule mMahJongModule;
        private PlayerData mPlayerData;
        private MahJongGameScenes mGameScenes;
        private PrivateRoomModule mPrivateRoomModule;

        /// <summary>
        /// Timer handles from GlobalTimerTrigger, kept so OnRelease can remove them.
        /// </summary>
        private int mShowBatteryTimerID;
        private int mShowTimeTimerID;

        public TweenPosition mGuiZEPosition;
        public UIButton mButtonOpenGuiZE;
        public UIButton mButtonCloseGuiZE;
        /// <summary>
        /// True while the rules panel is in its tweened-forward position; flipped by GuiZEState.
        /// </summary>
        private bool mGuiZEPanelState;


        /// <summary>
        /// Set by EventReturn when the leaving player owns the room; reset to false on each OnLoad.
        /// </summary>
        public bool OwenrReturnRoom = false;

        /// <summary>
        /// Must run before any Refresh method, because they rely on the scene and module references
        /// cached here.
        /// </summary>
        public void OnLoad()
        {
            Instance = this;
            OwenrReturnRoom = false;
            mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            mPrivateRoomModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
            // When the current scene is not a mahjong scene, no button is wired and InitTools is
            // skipped, so the clock and battery never start.
            if (mGameScenes == null)
                return;

            UIManager.SetButtonEventHandler(mButtonInvateWeChatFriend.gameObject,
               EnumButtonEvent.OnClick, EventInvateWeChatFriend, 0, 0);
            UIManager.SetButtonEventHandler(mButtonPullDown.gameObject,
               EnumButtonEvent.OnClick, EventOpenToolsList, 0, 0);
            UIManager.SetButtonEventHandler(mButtonIm.gameObject,
                EnumButtonEvent.OnPress, EventBeginSound, 0, 0);
            UIManager.SetButtonEventHandler(mButtonRule.gameObject,
              EnumButtonEvent.OnClick, EventOpenRuleGUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonRecordRoom.gameObject,
              EnumButtonEvent.OnClick, EventRecordRoom, 0, 0);
            UIManager.SetButtonEventHandler(mBackGround.gameObject,
              EnumButtonEvent.OnClick, EventOpenToolsList, 0, 0);
            UIManager.SetButtonEventHandler(mSpriteRecord.gameObject,
              EnumButtonEvent.OnClick, EventDissolveRoom, 0, 0);
            UIManager.SetButtonEventHandler(mButtonReturn.gameObject,
                EnumButtonEvent.OnClick, EventReturn, 0, 0);
            UIManager.SetButtonEventHandler(mButtonOpenGuiZE.gameObject,
               EnumButtonEvent.OnClick, EventOpenGuiZe, 0, 0);
            // Open and close buttons share one handler, because GuiZEState flips the panel state
            // and swaps which button is visible.
            UIManager.SetButtonEventHandler(mButtonCloseGuiZE.gameObject,
               EnumButtonEvent.OnClick, EventOpenGuiZe, 0, 0);


            // Runs last so the clock and battery start only after every handler is registered.
            InitTools();
        }

        public void RefreshLeiBaoTaCount(UInt32 Count)
        {
            mLabelLeiBaoTa.text = string.Empty;
        }

        public void OnRelease()
        {
            // Clears both repeating timers and the battery listener started by InitTools; leaving
            // this out keeps calling RefreshNowTime on a released label.
            GlobalTimerTrigger.RemoveTimerEvent(mShowBatteryTimerID);
            GlobalTimerTrigger.RemoveTimerEvent(mShowTimeTimerID);
            PlatformTools.GetIns().StopReceiveBatteryBroadcast();
        }
        /// <summary>
        /// Showing a count also forces the remaining-count block visible, undoing an earlier
        /// SurplusCountState(false).
        /// </summary>
        public void RefreshSurplusCount(uint Count)
        {
            SurplusCountState(true);
            mSurplusLabelCount.text = Count.ToString();
        }

        public void RefreshBottomFlowerCount()
        {

        }
        public void SurplusCountState(bool state)
        {
            mSurplusObj.gameObject.SetActive(state);
        }
        public void QuanCountState(bool state)
        {
            mObjQuanObj.SetActive(state);
        }
        public void RefreshChangeRoom(bool state)
        {
            mButtonChangeRoom.gameObject.SetActive(state);
        }
        /// <summary>
        /// Fills the pay-type, score and dealer labels from the room's special_kind bit flags;
        /// returns quietly when the scene or private-room module is missing.
        /// </summary>
        public void RefreshRoomInfo()
        {
            if (mGameScenes == null)
                return;
            if (mPrivateRoomModule == null)
                return;
            //付费类型
            if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x00002000) > 0)
                mLabelPayType.text = MessageConfig.Instance.GetString(219);
            else
                mLabelPayType.text = MessageConfig.Instance.GetString(218);
            mLabelZhuang.text = string.Empty;
            //喇子
            mLabelLaZi.text = string.Empty;
            // Message 215 is a format string with the room score in place of its placeholder.
            string laziStr = string.Format(MessageConfig.Instance.GetString(215), mGameScenes.CurrMsgPrivateRoom.score);
            mLabelLaZi.text = laziStr;
            //庄家
            string zhuang = null;
            mLabelZhuang.text = string.Empty;
            // Two independent flags can each add a dealer message; with both set the texts are
            // joined by a newline, and with neither the label gets null text.
            if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x00800000) > 0)
            {
                zhuang = MessageConfig.Instance.GetString(216);
            }
            if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x00400000) > 0)
            {
                if (zhuang != null)
                    zhuang += "\n";
                zhuang += MessageConfig.Instance.GetString(217);
            }
            mLabelZhuang.text = zhuang;
        }
        /// <summary>
        /// Shows the given card at the tween's end position; card 0 hides it. The position is first
        /// reset to the tween start so every call begins from the same place.
        /// </summary>
        public void RefreshHuierCard(uint Card, bool State)
        {
            mHuierCard.transform.localPosition = mTweenHuier.from;
            if (Card == 0)
            {
                mHuierCard.gameObject.SetActive(false);
                return;
            }
            mHuierCard.gameObject.SetActive(true);
            mHuierCard.RefreshZMTexture(Card);
            if (!State)
            {
                mHuierCard.transform.localPosition = mTweenHuier.to;
                return;
            }
            mHuierCard.transform.localScale = Vector3.one;
            mHuierCard.transform.localPosition = mTweenHuier.to;
        }

        public void RefreshSpecialButton(bool state)
        {
            mButtonInvateWeChatFriend.gameObject.SetActive(state);
            mSpriteReady.gameObject.SetActive(state);
        }

        /// <summary>
        /// Displays the round counter as played rounds plus one over the total from the room's
        /// consume_id, e.g. CurrGameCount 0 of 8 rounds shows "1/8".
        /// </summary>
        public void RefreshCount()
        {
            if (mGameScenes == null)
                return;
            if (mGameScenes.CurrMsgPrivateRoom == null)
                return;
            QuanCountState(true);
            int CreateCount = GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(mGameScenes.CurrMsgPrivateRoom.consume_id);
            mLabelQuanNumber.text = (mGameScenes.CurrGameCount + 1) + "/" + CreateCount;
        }

        private void RefreshPayType()
        {
            if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x00002000) > 0)
                mLabelPayType.text = MessageConfig.Instance.GetString(219);
            else
                mLabelPayType.text = MessageConfig.Instance.GetString(218);
        }
        /// <summary>
        /// With State true shows the room number; with false refreshes the round counter and the
        /// two direction sprites. Both paths then store the room id in SettingModule and refresh
        /// the pay type.
        /// </summary>
        public void RefreshRoomNumber(bool State)
        {
            if (State)
            {
                mLabelRoomNumber.gameObject.SetActive(State);
                // Room id is zero-padded to six digits, so 42 becomes "000042".
                string roomID = mGameScenes.CurrRoomId.ToString().PadLeft(6, '0'); ;
                mLabelRoomNumber.text = string.Format(MessageConfig.Instance.GetString((int)MaJiang.ROOMNUMBER_PLAYINGSCENESGUI), roomID);
            }
            else
            {
                RefreshCount();
                if (mGameScenes == null)
                    return;
                // Circle number is taken modulo 5 and shifted down one with a floor of 0, e.g.
                // circle 3 gives index 2 and circles 0, 1, 5 and 6 all give index 0.
                int index = (int)mGameScenes.CurrGameCircle % 5;
                index = index - 1 < 0 ? 0 : index - 1;
                // An index past the end of DIRECTARRAY falls back to its first entry.
                mSpriteDirect1.spriteName = index >= MahJongGlobal.DIRECTARRAY.Length ? MahJongGlobal.DIRECTARRAY[0] : MahJongGlobal.DIRECTARRAY[index];
                // Banker direct is one-based here; 0 also maps to the first entry.
                mSpriteDirect2.spriteName = mGameScenes.GetBankerDirect() == 0 ? MahJongGlobal.DIRECTARRAY[0] : MahJongGlobal.DIRECTARRAY[(int)mGameScenes.GetBankerDirect() - 1];
            }
            SettingModule settingmodule = ModuleManager.Instance.GetModule<SettingModule>();
            settingmodule.RoomID= mGameScenes.CurrRoomId;
            RefreshPayType();
        }
        /// <summary>
        /// Shows or hides both counters; before the game has started it also shows the invite and
        /// ready elements and the room number.
        /// </summary>
        public void ResetToolsList(bool state)
        {
            RefreshLeiBaoTaCount(mGameScenes.CurrLeiBaoTaCount);
            SurplusCountState(state);
            QuanCountState(state);
            if (!mGameScenes.IsStartGame())
            {
                RefreshSpecialButton(true);
                RefreshRoomNumber(true);
            }
        }

        /// <summary>
        /// GuiZEState flips the value right after it is stored, so passing true leaves the panel in
        /// the false state and the reverse.
        /// </summary>
        public void ResetGuiZEPanel(bool state)
        {
            mGuiZEPanelState = state;
            GuiZEState();
            RefreshRoomNumber(true);
        }

        /// <summary>
        /// Fills the four direction sprites starting at the given direction and wrapping from 4
        /// back to 1, e.g. direction 3 yields 3, 4, 1, 2. Then every sprite is made fully opaque
        /// and visible.
        /// </summary>
        public void RefreshDirect(SolnoVia.TDirection Direction)
        {
            int arrayIndex = (int)Direction;
            mDirectList[0].spriteName = PlayerConfig.Instance.GetDirectString(arrayIndex);
            // The assignment inside the argument advances arrayIndex, so each of the next lines
            // continues from the previous value.
            mDirectList[1].spriteName = PlayerConfig.Instance.GetDirectString(arrayIndex = arrayIndex + 1 >= 5 ? 1 : arrayIndex + 1);
            mDirectList[2].spriteName = PlayerConfig.Instance.GetDirectString(arrayIndex = arrayIndex + 1 >= 5 ? 1 : arrayIndex + 1);
            mDirectList[3].spriteName = PlayerConfig.Instance.GetDirectString(arrayIndex = arrayIndex + 1 >= 5 ? 1 : arrayIndex + 1);
            for (int i = 0; i < mDirectList.Count; i++)
            {
                UISprite direct = mDirectList[i];
                if (null == direct)
                    continue;
                direct.alpha = MahJongGlobal.MaxAlpha;
                direct.gameObject.SetActive(true);
            }
        }

        public void RefreshButtonReady(bool state)
        {
        }

        private void InitVersion()
        {
            // Message 208 is a format string that receives Application.version; with an empty
            // version the label keeps its previous text.
            string value = MessageConfig.Instance.GetString(208);
            string version = string.Empty;
            version = Application.version;
            if (string.IsNullOrEmpty(version))
                return;
            mLabelVersion.text = string.Format(value, version);
        }

        /// <summary>
        /// Looks up the room config by the player's selected room and shows its game_name; nothing
        /// changes when no config is found.
        /// </summary>
        private void InitGameType()
        {
            RoomData roomdata = GameConfig.Instance.GetRoomConfig(mPlayerData.SelectRoom);
            if (roomdata == null)
                return;
            mLabelGameType.text = roomdata.game_name;
        }

        /// <summary>
        /// Leaving the table: flags the exit as user-initiated, closes the menu and sends "LR" to
        /// the server. Outside an active game it also sends a count-down notification with 5.
        /// </summary>
        private void EventReturn(ButtonScript obj, object args, int param1, int param2)
        {
            MahJongGameScenes mMahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (mMahJongGameScenes == null)
                return;
            mMahJongGameScenes.CurrActiveExit = true;
            ToolsListState();
            NetManager.GetInstance().SendMsgToServer("LR");
            if (!mMahJongGameScenes.IsPlayGame(mMahJongModule.MahJongRoomData))
            {
                Notification RefreshSpeed = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, 5);
                RefreshSpeed.Send();
            }


            MahJongPlayer player = mMahJongGameScenes.GetRolePlayer(mPlayerData.PID);
            if (player == null)
                return;
            // A non-owner leaves the room for good, so the remembered room id is cleared; the
            // owner keeps it and is flagged through OwenrReturnRoom.
            if (!player.IsOwenrRoom())
            {
                SettingModule settingmodule = ModuleManager.Instance.GetModule<SettingModule>();
                settingmodule.RoomID = 0;
            }
            else
            {
                OwenrReturnRoom = true;
            }

         
           
        }

        /// <summary>
        /// Press handler for voice chat: args holds the pressed state, true on press and false on
        /// release. Press shows the recording animation and sends BEGIN_IM; release hides it and
        /// sends END_CHANNEL with the room id.
        /// </summary>
        private void EventBeginSound(ButtonScript obj, object args, int param1, int param2)
        {
            if ((bool)args)
            {
                mSpriteAnimation.alpha = 1f;
                Notification otification = new Notification("BEGIN_IM", this, null);
                otification.Send();
            }
            else
            {
                MahJongGameScenes mMahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;
                if (mMahJongGameScenes == null)
                    return;
                mSpriteAnimation.alpha = 0f;
                Notification otification = new Notification("END_CHANNEL", this, mMahJongGameScenes.CurrRoomId);
                otification.Send();
            }
        }

        /// <summary>
        /// Shared by the pull-down button and the background, so tapping the background while the
        /// menu is open slides it back.
        /// </summary>
        private void EventOpenToolsList(ButtonScript obj, object args, int param1, int param2)
        {
            ToolsListState();
        }
        private void EventOpenRuleGUI(ButtonScript obj, object args, int param1, int param2)
        {
            ToolsListState();
            UIManager.GetInstance().OpenUI(EnumUIType.MahJongRuleGUI);
        }

        private void EventOpenSettingGUI(ButtonScript obj, object args, int param1, int param2)
        {
            ToolsListState();
            UIManager.GetInstance().OpenUI(EnumUIType.SettingGUI);
        }
        //分享出去一条信息
        private void EventInvateWeChatFriend(ButtonScript obj, object args, int param1, int param2)
        {
            ShareModule mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
            if (mShareModule == null)
                return;
            int message = 12000005;
            switch (mPrivateRoomModule.EnumGameKindTab)
            {
                case EnumRoomTab.RunFast:
                    mShareModule.OpenRenQiuAndHeJianShareGUI(message);
                    break;
                default:
                    break;
            }
        }
        private void EventReady(ButtonScript obj, object args, int param1, int param2)
        {
        }


        /// <summary>
        /// Requests the room release through the private-room module and closes the record window.
        /// </summary>
        public void EventRecordRoom(ButtonScript obj, object args, int param1, int param2)
        {
            //发送解散房间

            mPrivateRoomModule.SendRequestRelieveRoom(true);

            UIManager.GetInstance().CloseUI(EnumUIType.PrivateRoomRecordGUI);
        }
        private void EventOpenGuiZe(ButtonScript obj, object args, int param1, int param2)
        {
            GuiZEState();
        }

        /// <summary>
        /// Sends "RRM" to the server and clears the remembered room id.
        /// </summary>
        private void EventDissolveRoom(ButtonScript obj, object args, int param1, int param2)
        {
            NetManager.GetInstance().SendMsgToServer("RRM");
            SettingModule settingmodule = ModuleManager.Instance.GetModule<SettingModule>();
            settingmodule.RoomID = 0;
        }
        private void EventJiangBei(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().OpenUI(EnumUIType.PrivateRoomRecordGUI);
        }


        /// <summary>
        /// Flips the menu state, plays the slide tween forward or back to match, and enables the
        /// background collider only while the menu is open so it can catch the closing tap.
        /// </summary>
        private void ToolsListState()
        {
            mToolslistState = !mToolslistState;
            mTweenPosition.Play(mToolslistState);
            mBackGround.gameObject.GetComponent<BoxCollider>().enabled = mToolslistState;
        }

        private void InitTools()
        {
            // Background starts non-clickable, matching the initial closed menu state.
            mBackGround.gameObject.GetComponent<BoxCollider>().enabled = false;
            InitBatteryComponent();
            InitTimeComponent();
            InitVersion();
        }


        /// <summary>
        /// Only the pull-down button's collider is turned off; the other buttons stay active.
        /// </summary>
        public void DisableButton()
        {
            mButtonPullDown.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        private void InitTimeComponent()
        {
            RefreshNowTime();
            // Shows the time at once, then repeats RefreshNowTime every 60 timer units until
            // OnRelease removes it.
            mShowTimeTimerID = GlobalTimerTrigger.AddTimerEvent(RefreshNowTime, 60, true);
        }
        private void RefreshNowTime()
        {
            mLabelTime.text = System.DateTime.Now.ToString("HH:mm");
        }

        public void InitBatteryComponent()
        {
            PlatformTools.GetIns().StartReceiveBatteryBroadcast();
        }

        /// <summary>
        /// When the platform call throws, the error is logged and the empty string passed on hides
        /// the battery gauge.
        /// </summary>
        private void GetIosBatteryPower()
        {
            string power = string.Empty;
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
        /// Takes a percentage string: empty hides the gauge background; "75" fills the bar to 0.75.
        /// Text that does not parse is logged and the previous display is left as it was.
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
                    float value = float.Parse(number) / 100;
                    mSpriteBattery.fillAmount = value;
                    mSpriteBatteryBG.alpha = 1f;
                }
                catch (Exception e)
                {
                    GameDebug.Log(string.Format("电量显示转换出错:{0}", e.Message));
                }
            }
        }

        /// <summary>
        /// Toggles the rules panel tween and shows exactly one of the open and close buttons.
        /// </summary>
        private void GuiZEState()
        {
            mGuiZEPanelState = !mGuiZEPanelState;
            mGuiZEPosition.Play(mGuiZEPanelState);
            mButtonOpenGuiZE.gameObject.SetActive(mGuiZEPanelState);
            mButtonCloseGuiZE.gameObject.SetActive(!mGuiZEPanelState);
        }
    }
}
