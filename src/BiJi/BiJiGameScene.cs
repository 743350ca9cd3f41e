/*
 * Runs the client side of a BiJi room. On load it builds a BiJiStateMachine, binds eleven server
 * message keys to handlers, opens the game GUI and fills the scene from the room data held by
 * BiJiModule. Each handler checks its notification, updates shared scene state such as
 * CurrMsgPrivateRoom, CurrRoleList, game counts and per-player state flags, then sends local
 * notices for the views. Room-state changes go through ChangeState, which swaps the machine's
 * state object, and OnUpdate ticks that machine every frame. OnRelease unbinds the same keys with
 * the same handlers, so each registration has a matching removal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SolnoVia;

namespace BiJi
{
    public class BiJiGameScene : BiJiGameBaseScene
    {
        private ushort mnTurnCardType = 0;
        public ushort CurTurnCardType
        {
            get { return mnTurnCardType; }
        }
        private List<BiJiCard> mSelectCards = new List<BiJiCard>();
        private List<BiJiCard> mPutOutCards = new List<BiJiCard>();
        private List<MsgCCPlayer> mMsgRunFastPlayer = new List<MsgCCPlayer>();
        /// <summary>
        /// Holds the player list taken straight from the room message in InitRoomData. The setter
        /// stores that list reference, so later changes to the message's list show here too.
        /// </summary>
        public List<MsgCCPlayer> CurrMsgPlayer
        {
            get { return mMsgRunFastPlayer; }
            set { mMsgRunFastPlayer = value; }
        }

        protected override void OnLoad()
        {
            // mFSM must exist before any handler can reach ChangeState, which assigns mFSM.State
            // without a null check.
            mFSM = new BiJiStateMachine(this);

            mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule>();

            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            // Reads through RunFastRoomData.private_room without a null check, so the module must
            // already hold room data when the scene loads; the null guard in InitRoomData only
            // runs later.
            mPlayerData.SelectRoom = mRunFastModule.RunFastRoomData.private_room.room_type;
            // Each key is bound to one handler. OnRelease removes the same eleven pairs, so any
            // key added here needs a matching removal there.
            MessageController.Instance.AddNotification("CC_GI", new ControllerHandler(RecvRoomInfo));
            MessageController.Instance.AddNotification("CC_BLC", new ControllerHandler(RecvRefreshRoomInfo));
            MessageController.Instance.AddNotification("CC_SR", new ControllerHandler(RecvUserReady));
            MessageController.Instance.AddNotification("CC_CR", new ControllerHandler(RecvUserCancelReady));
            MessageController.Instance.AddNotification("GDY_RA", new ControllerHandler(RecvUserAction));
            MessageController.Instance.AddNotification("CC_RRM", new ControllerHandler(RevcLeaveGame));
            MessageController.Instance.AddNotification("CC_NRE", new ControllerHandler(RevcNRERelieveRoom));
            MessageController.Instance.AddNotification("CC_ORE", new ControllerHandler(RevcORERelieveRoom));
            MessageController.Instance.AddNotification("CC_RS", new ControllerHandler(RevcRoleOffline));
            MessageController.Instance.AddNotification("CC_SD", new ControllerHandler(RevcRoomShowDown));
            MessageController.Instance.AddNotification("CC_GO", new ControllerHandler(RevcRoomGameOver));

            // The GUI is opened before InitRoomData, so it is already open when the BJ_RT_DA and
            // BJ_ST_GI notices go out.
            UIManager.GetInstance().OpenMutexUI(true, EnumUIType.BiJiGameGUI);
            InitialData();
            InitRoomData();
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            // Unbinds the same eleven key and handler pairs registered in OnLoad, before the base
            // release runs.
            MessageController.Instance.RemoveNotification("CC_GI", new ControllerHandler(RecvRoomInfo));
            MessageController.Instance.RemoveNotification("CC_BLC", new ControllerHandler(RecvRefreshRoomInfo));
            MessageController.Instance.RemoveNotification("CC_SR", new ControllerHandler(RecvUserReady));
            MessageController.Instance.RemoveNotification("CC_CR", new ControllerHandler(RecvUserCancelReady));
            MessageController.Instance.RemoveNotification("GDY_RA", new ControllerHandler(RecvUserAction));
            MessageController.Instance.RemoveNotification("CC_RRM", new ControllerHandler(RevcLeaveGame));
            MessageController.Instance.RemoveNotification("CC_NRE", new ControllerHandler(RevcNRERelieveRoom));
            MessageController.Instance.RemoveNotification("CC_ORE", new ControllerHandler(RevcORERelieveRoom));
            MessageController.Instance.RemoveNotification("CC_RS", new ControllerHandler(RevcRoleOffline));
            MessageController.Instance.RemoveNotification("CC_SD", new ControllerHandler(RevcRoomShowDown));
            MessageController.Instance.RemoveNotification("CC_GO", new ControllerHandler(RevcRoomGameOver));

            base.OnRelease();
        }

        public override void OnUpdate(float es)
        {
            // mFSM is only created in OnLoad, so frames before that skip the tick. The machine
            // advances before the base scene update.
            if (mFSM != null)
            {
                mFSM.update();
            }
            base.OnUpdate(es);
        }

        /// <summary>
        /// 玩家准备
        /// </summary>
        private void RecvUserReady(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            // Content carries the player id as a MsgInt. Its value is cast to ulong to look the
            // player up.
            MsgInt tempInt = notify.Content as MsgInt;

            BiJiPlayer rPlayer = GetRolePlayer((ulong)tempInt.value);

            if (rPlayer == null)
            {
                return;
            }
            // ORs in the Ready flag, leaving the player's other state bits as they were.
            rPlayer.AddRoleState(TCCPlayerState.TpState_Ready);

            // The BJ_UR_RY notice carries the player id, so listeners can tell whose ready mark
            // changed.
            Notification refreshPlayerStateNotice = new Notification("BJ_UR_RY", this, (ulong)tempInt.value);
            refreshPlayerStateNotice.Send();
        }

        /// <summary>
        /// 玩家取消准备
        /// </summary>
        private void RecvUserCancelReady(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgInt tempInt = notify.Content as MsgInt;

            BiJiPlayer rPlayer = GetRolePlayer((ulong)tempInt.value);

            if (rPlayer == null)
            {
                return;
            }

            // Clears just the Ready bit; a player without it keeps the same state. The same
            // BJ_UR_RY notice as for ready follows.
            rPlayer.RemoveRoleState(TCCPlayerState.TpState_Ready);

            Notification refreshPlayerStateNotice = new Notification("BJ_UR_RY", this, (ulong)tempInt.value);
            refreshPlayerStateNotice.Send();
        }

        /// <summary>
        /// 下发房间数据
        /// </summary>
        private void RecvRoomInfo(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgCCRoomInfo msg = notify.Content as MsgCCRoomInfo;
            if (msg == null)
            {
                return;
            }

            // Scene fields are updated before ChangeState, and the message itself is handed to the
            // state instance as its room data.
            CurrMsgPrivateRoom = msg;
            CurrActionUser = msg.action_id;
            // The total game count is not in the message. It is looked up from the room's
            // consume_id via GameCreateRoomCost and cast to uint.
            CurrAllGameCount = (uint)GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(msg.private_room.consume_id);
            CurrGameCount = msg.game_count;

            ChangeState(msg.room_state, msg);
        }

        private void RecvRefreshRoomInfo(Notification notify)
        {
            // Ignores the notification's content and rebuilds the scene from the room data
            // BiJiModule holds.
            InitRoomData();
        }

        private void RecvUserAction(Notification notify)
        {
        }

        /// <summary>
        /// 初始化房间数据
        /// </summary>
        private void InitRoomData()
        {
            // Reads the module's copy of the room rather than a notification, so OnLoad and the
            // CC_BLC refresh use the same source; nothing happens if it is null.
            MsgCCRoomInfo msg = mRunFastModule.RunFastRoomData;
            if (msg == null) { return; }
            if (msg == null) { return; }
            // Base data is reset and BJ_RT_DA is sent before any field is refilled.
            // ClearNormalGameScenesData then runs before the new values are written.
            base.InitialData();
            Notification newGamestartNotice = new Notification("BJ_RT_DA", this);
            newGamestartNotice.Send();

            ClearNormalGameScenesData();

            CurrMsgPrivateRoom = msg;

            CurrRoomId = msg.room_id;
            mPlayerData.SelectGame = EnumGameType.BIJI.ToString();
            CurrMsgPlayer = msg.player_list;
            CurrGameCount = msg.game_count;
            CurrAllGameCount = (uint)GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(msg.private_room.consume_id);
            // MJ_LOGIN_CH is sent with the room id only after CurrRoomId has been set from the
            // message.
            Notification notify = new Notification("MJ_LOGIN_CH", this, CurrRoomId);
            notify.Send();

            CurrActionUser = msg.action_id;

            // Players, seats and hand cards are refreshed in the same order as in RevcRoomShowDown
            // and BiJiStateAction.enter. RefreshSeats takes no argument and runs after the player
            // list has been replaced.
            RefreshPlayerlist(msg.player_list);
            RefreshSeats();
            RefreshHandCard(msg.player_list);

            // Unlike RecvRoomInfo, no ChangeState happens here; the room state is only sent out in
            // BJ_ST_GI.
            Notification newStartNotice = new Notification("BJ_ST_GI", this, msg.room_state);
            newStartNotice.Send();
        }

        /// <summary>
        /// 申请解散房间
        /// </summary>
        private void RevcNRERelieveRoom(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgInt tempnot = notify.Content as MsgInt;

            // Clears the AskRelieve flag on every listed player, skipping null entries, so the
            // vote is reset for all before the dialog closes.
            for (int i = 0; i < CurrRoleList.Count; i++)
            {
                BiJiPlayer rPlayer = CurrRoleList[i];
                if (rPlayer == null)
                {
                    continue;
                }

                rPlayer.RemoveRoleState(TCCPlayerState.TpState_AskRelieve);
            }

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);

            // The message value names one player. If no such player is found, the flags and dialog
            // are still reset but no text is shown.
            BiJiPlayer player = GetRolePlayer((ulong)tempnot.value);
            if (player == null)
            {
                return;
            }

            // Message 183 is a format string filled with that player's name.
            GameMessage.ShowMessage(string.Format(MessageConfig.Instance.GetString(183), player.PlayerInfo.name));
        }

        /// <summary>
        /// 玩家协商解散房间
        /// </summary>
        private void RevcORERelieveRoom(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgRoleStateCount tempData = notify.Content as MsgRoleStateCount;
            if (tempData == null)
            {
                return;
            }

            // RefreshRoleState replaces each listed player's whole state with the server's value
            // rather than setting one flag. Null entries and unknown ids are skipped.
            for (int i = 0; i < tempData.role_state.Count; i++)
            {
                MsgRoleState roleState = tempData.role_state[i];
                if (roleState == null)
                {
                    continue;
                }

                BiJiPlayer player = GetRolePlayer(roleState.role_id);
                if (player == null)
                {
                    continue;
                }

                player.RefreshRoleState((int)roleState.state);
            }

            // When the dissolve dialog is closed, the room info and people detail panels are
            // closed first and the dialog is opened. When it is already open, MJ_DI_SS with 0 is
            // sent instead of reopening it.
            bool state = UIManager.GetInstance().IsOPenState(EnumUIType.BiJiDissolveRoomGUI);
            if (!state)
            {
                UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomInfoGUI);
                UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomPeopleDetailGUI);
                UIManager.GetInstance().OpenUI(EnumUIType.BiJiDissolveRoomGUI);
            }
            else
            {
                Notification refreshPlayerStateNotice = new Notification("MJ_DI_SS", this, 0);
                refreshPlayerStateNotice.Send();
            }
        }

        /// <summary>
        /// 玩家掉线
        /// </summary>
        private void RevcRoleOffline(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgRoleStateCount tempData = notify.Content as MsgRoleStateCount;
            if (tempData == null)
            {
                return;
            }

            // Same full state replacement as for relieve votes; players not in the message keep
            // their state.
            for (int i = 0; i < tempData.role_state.Count; i++)
            {
                MsgRoleState roleState = tempData.role_state[i];
                if (roleState == null)
                {
                    continue;
                }

                BiJiPlayer player = GetRolePlayer(roleState.role_id);
                if (player == null)
                {
                    continue;
                }

                player.RefreshRoleState((int)roleState.state);
            }

            // BJ_PL_OL carries no payload; the new states live only in the player objects updated
            // above.
            Notification refreshPlayerStateNotice = new Notification("BJ_PL_OL", this);
            refreshPlayerStateNotice.Send();
        }

        /// <summary>
        /// 接收游戏结算信息
        /// </summary>
        private void RevcRoomShowDown(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgCCRoomShowDown tempData = notify.Content as MsgCCRoomShowDown;
            if (tempData == null)
            {
                return;
            }

            // Stores the settlement and its game count, then refreshes players, seats and hands
            // from the settlement's own player list before changing state.
            CurrShowDown = tempData;
            CurrGameCount = tempData.game_count;
            RefreshPlayerlist(tempData.player_list);
            RefreshSeats();
            RefreshHandCard(tempData.player_list);
            // Passes null as the room, so the state instance reached from here holds no room data
            // until a later Instance call supplies one.
            ChangeState(tempData.room_state, null);
        }

        /// <summary>
        /// 接收游戏大结算信息
        /// </summary>
        private void RevcRoomGameOver(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgCCRoomGameOver tempData = notify.Content as MsgCCRoomGameOver;
            if (tempData == null)
            {
                return;
            }

            // Only stores the final settlement; no state change or notice happens here.
            CurrRoomGameOver = tempData;
        }

        /// <summary>
        /// 玩家表示离开游戏
        /// </summary>
        private void RevcLeaveGame(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            MsgInt tempData = notify.Content as MsgInt;
            if (tempData == null)
            {
                return;
            }

            // CurrLeaveData is set before the checks below, which compare against its value.
            CurrLeaveData = tempData;

            // Reuses the CC_CR key that OnLoad binds to RecvUserCancelReady, passing the same
            // MsgInt as content.
            Notification refreshPlayerStateNotice = new Notification("CC_CR", this, tempData);
            refreshPlayerStateNotice.Send();

            // If the leaver is the local player (PID cast to long and compared with the value),
            // the lobby scene is created and the role list is left untouched.
            if ((long)mPlayerData.PID == CurrLeaveData.value)
            {
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
                return;
            }

            // Removes the first player whose ID matches. The loop breaks right after RemoveAt, so
            // the shifted indexes are never read. BJ_BD_SS and BJ_SS_HD with true are sent only
            // when a player was removed.
            for (int i = 0; i < CurrRoleList.Count; i++)
            {
                BiJiPlayer player = CurrRoleList[i];
                if (player == null)
                {
                    continue;
                }

                if ((long)player.ID == CurrLeaveData.value)
                {
                    CurrRoleList.RemoveAt(i);
                    Notification notify1 = new Notification("BJ_BD_SS", this);
                    notify1.Send();
                    Notification dissolveRoomNotice = new Notification("BJ_SS_HD", this, true);
                    dissolveRoomNotice.Send();
                    break;
                }
            }
            // BiJiRemindGUI is closed whether or not a matching player was found.
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);
        }

        /// <summary>
        /// 房间状态
        /// </summary>
        /// <param name="state">房间状态</param>
        public void ChangeState(TCCRoomState state, MsgCCRoomInfo room)
        {
            // Each listed room state selects a singleton state via Instance(room), which stores
            // room on that shared object, and assigns it to mFSM.State. For example, Room_ShowDown
            // gives BiJiStateSmallShowDown. Any state not listed falls to default and leaves the
            // current state unchanged.
            switch (state)
            {
                case TCCRoomState.Room_Wait:
                    {
                        GameDebug.Log(" change state 等待游戏开始 ");
                        mFSM.State = BiJiStateWait.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_Check_Start:
                    {
                        GameDebug.Log(" change state 检查游戏是否开始 ");
                        mFSM.State = BiJiStateCheckStartGame.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_StartGame:
                    {
                        GameDebug.Log(" change state 游戏开始状态 ");
                        mFSM.State = BiJiStateStartGame.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_SendCard:
                    {
                        GameDebug.Log(" change state 发送手牌状态 ");
                        mFSM.State = BiJiStateSendFirstCard.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_LockCard:
                    {
                        GameDebug.Log(" change state 玩家锁牌状态");
                        mFSM.State = BiJiStateLockCard.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_Action:
                    {
                        GameDebug.Log(" change state 玩家随机选庄状态");
                        mFSM.State = BiJiStateAction.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_ShowDown:
                    {
                        GameDebug.Log(" change state 玩家小结算状态 ");
                        mFSM.State = BiJiStateSmallShowDown.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_RelieveRoom:
                    {
                        GameDebug.Log(" change state 玩家解散房间状态 ");
                        mFSM.State = BiJiStateRelieveRoom.Instance(room);
                        break;
                    }
                case TCCRoomState.Room_ShowDown_All:
                    {
                        GameDebug.Log(" change state 玩家大结算状态 ");
                        mFSM.State = BiJiStateBigShowDown.Instance(room);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// 移除手中牌
        /// </summary>
        /// <param name="bRemoveCardList">移除牌</param>
        /// <param name="cbCardDataList">手牌</param>
        public bool RemoveCard(List<BiJiCard> bRemoveCardList, List<BiJiCard> cbCardDataList)
        {
            // Null or empty lists return false, as does asking to remove more cards than are held,
            // e.g. 3 from a hand of 2.
            if (bRemoveCardList == null || cbCardDataList == null || bRemoveCardList.Count == 0 || cbCardDataList.Count == 0)
            {
                return false;
            }

            //校验要删除的牌是否超过手中牌数目
            if (bRemoveCardList.Count > cbCardDataList.Count)
            {
                return false;
            }

            // Cards are matched against the hand by their index field, not by reference; once both
            // checks pass, the method returns true.
            for (int i = 0; i < bRemoveCardList.Count; i++)
            {
                BiJiCard delCard = bRemoveCardList[i];
                BiJiCard card = cbCardDataList.Find(s => s.index == delCard.index);
            }
            return true;
        }

        /// <summary>
        /// 增加 加牌进牌堆
        /// </summary>
        /// <param name="bAddCard">增加的牌</param>
        /// <param name="cbCardDataList">牌堆</param>
        public bool Add(BiJiCard bAddCard, List<BiJiCard> cbCardDataList)
        {
            return true;
        }

        /// <summary>
        /// compare 牌 比较牌的大小
        /// </summary>
        /// <param name="bFirstList">自己的牌</param>
        /// <param name="bNextList">上一家牌</param>
        public bool CompareCard(List<BiJiCard> bFirstList, List<BiJiCard> bNextList)
        {
            // An empty previous play leaves nothing to beat, so the result is true without looking
            // at bFirstList.
            if (bNextList.Count <= 0)
            {
                return true;
            }
            ushort nFirstType = GetCardType(bFirstList);
            ushort nNextType = GetCardType(bNextList);
            // The low byte of each GetCardType result is compared first. If they match, the whole
            // values decide: 0x0203 beats 0x0103, and equal values give false.
            if ((nFirstType & 0xFF) == (nNextType & 0xFF))
            {
                return nFirstType > nNextType ? true : false;
            }
            else
            {
                // If the low bytes differ, the first hand wins only when its low byte is exactly
                // one higher: 4 over 3 is true, while 5 over 3 or 3 over 4 is false. The
                // subtraction is done on ints, so a negative difference cannot wrap.
                if ((nFirstType & 0xFF) - (nNextType & 0xFF) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否在游戏之中
        /// </summary>
        /// <param name="RoomData">房间数据</param>
        public bool IsPlayGame(MsgCCRoomInfo RoomData)
        {
            // Returns false for null data and for Room_RelieveRoom, Room_Check_Start,
            // Room_ShowDown, Room_ShowDown_All and Room_SendCard. Every other state, including
            // Room_Wait, Room_StartGame, Room_LockCard and Room_Action, counts as in game.
            if (RoomData == null)
            {
                return false;
            }

            if (RoomData.room_state == TCCRoomState.Room_RelieveRoom)
            {
                return false;
            }

            if (RoomData.room_state == TCCRoomState.Room_Check_Start)
            {
                return false;
            }

            if (RoomData.room_state == TCCRoomState.Room_ShowDown)
            {
                return false;
            }

            if (RoomData.room_state == TCCRoomState.Room_ShowDown_All)
            {
                return false;
            }

            if (RoomData.room_state == TCCRoomState.Room_SendCard)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 播放单牌
        /// </summary>
        private void AudioSingle(bool state)
        {
            // Picks the clip from the value of the first card in LastPlayerPutOutCards, which must
            // not be empty. A state of true selects the boy voice and false the girl voice. Values
            // outside 2 to A play nothing.
            switch (LastPlayerPutOutCards[0].value)
            {
                case (int)E_CARD_NUMBER.E_CARD_NUMBER_2:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_51_boy : (int)enumGameAudioType.EGAT_runfast_combine_51_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_3:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_52_boy : (int)enumGameAudioType.EGAT_runfast_combine_52_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_4:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_53_boy : (int)enumGameAudioType.EGAT_runfast_combine_53_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_5:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_54_boy : (int)enumGameAudioType.EGAT_runfast_combine_54_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_6:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_55_boy : (int)enumGameAudioType.EGAT_runfast_combine_55_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_7:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_56_boy : (int)enumGameAudioType.EGAT_runfast_combine_56_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_8:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_57_boy : (int)enumGameAudioType.EGAT_runfast_combine_57_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_9:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_58_boy : (int)enumGameAudioType.EGAT_runfast_combine_58_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_10:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_59_boy : (int)enumGameAudioType.EGAT_runfast_combine_59_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_J:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_510_boy : (int)enumGameAudioType.EGAT_runfast_combine_510_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_Q:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_511_boy : (int)enumGameAudioType.EGAT_runfast_combine_511_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_K:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_512_boy : (int)enumGameAudioType.EGAT_runfast_combine_512_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_A:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_513_boy : (int)enumGameAudioType.EGAT_runfast_combine_513_girl);
                    break;
            }
        }
        /// <summary>
        /// Same lookup as AudioSingle, keyed on the first card of the last play, but using the pair
        /// clip set for each value from 2 to A.
        /// </summary>
        private void AudioDouble(bool state)
        {
            switch (LastPlayerPutOutCards[0].value)
            {
                case (int)E_CARD_NUMBER.E_CARD_NUMBER_2:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_21_boy : (int)enumGameAudioType.EGAT_runfast_combine_21_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_3:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_22_boy : (int)enumGameAudioType.EGAT_runfast_combine_22_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_4:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_23_boy : (int)enumGameAudioType.EGAT_runfast_combine_23_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_5:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_24_boy : (int)enumGameAudioType.EGAT_runfast_combine_24_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_6:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_25_boy : (int)enumGameAudioType.EGAT_runfast_combine_25_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_7:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_26_boy : (int)enumGameAudioType.EGAT_runfast_combine_26_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_8:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_27_boy : (int)enumGameAudioType.EGAT_runfast_combine_27_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_9:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_28_boy : (int)enumGameAudioType.EGAT_runfast_combine_28_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_10:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_29_boy : (int)enumGameAudioType.EGAT_runfast_combine_29_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_J:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_210_boy : (int)enumGameAudioType.EGAT_runfast_combine_210_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_Q:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_211_boy : (int)enumGameAudioType.EGAT_runfast_combine_211_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_K:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_212_boy : (int)enumGameAudioType.EGAT_runfast_combine_212_girl);
                    break;

                case (int)E_CARD_NUMBER.E_CARD_NUMBER_A:
                    AudioManager.Instance.PlayGameAudio(state ? (int)enumGameAudioType.EGAT_runfast_combine_213_boy : (int)enumGameAudioType.EGAT_runfast_combine_213_girl);
                    break;
            }
        }
    }
}
