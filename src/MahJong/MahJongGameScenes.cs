/*
 * Keeps the client-side copy of a mahjong room and drives a state machine from server messages. On
 * load it fetches its modules, opens the game UI, subscribes a handler to each message key,
 * rebuilds the room from the module's last room message and then calls the base scene. Each
 * handler checks the notification's content, copies its fields into the Curr* properties and the
 * player list, then usually calls ChangeState, which sets a new state object on mFSM; OnUpdate
 * ticks that machine every frame. Handlers share the player list, the seat-ordered id list and a
 * bitmask of states already reached. OnRelease unregisters the handlers.
 */
using System.Collections.Generic;
using System;
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// Scene for a mahjong table. Server messages arrive through the registered handlers, and game
    /// state lives in this object. The state machine, the UI and other code read it through the
    /// public Curr* properties.
    /// </summary>
    public class MahJongGameScenes : BaseScene
    {
        public MahJongGameScenes()
        {
        }

        protected override void OnLoad()
        {
            // The machine is created first because InitRoomData, called further down, switches
            // states through it.
            mFSM = new MahJongStateMachine(this);
            mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            mPrivateRoomModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
            // The selected room is taken from the module's room message before the config lookup,
            // so the lookup uses the room actually joined.
            mPlayerData.SelectRoom = mMahJongModule.MahJongRoomData.room_type;
            MahJongRoomData data = MahJongConfig.Instance.GetMahJongRoomData(mPlayerData.SelectRoom);
            // With no config entry for the room, loading stops here: no UI is opened, no handler
            // is registered and base.OnLoad is not reached.
            if (data == null)
            {
                return;
            }

            UIManager.GetInstance().OpenMutexUI(true, EnumUIType.MahJongPrivateGameGUI);
            // Each key is bound to one Revc handler here, and OnRelease removes the same keys. A
            // new key needs a line in both places.
            MessageController.Instance.AddNotification("MJ_GI", new ControllerHandler(RevcRoomInfo));
            MessageController.Instance.AddNotification("MJ_RG", new ControllerHandler(RevcRefreshGameInfo));
            MessageController.Instance.AddNotification("MJ_BK", new ControllerHandler(RevcBankerDice));
            MessageController.Instance.AddNotification("MJ_RA", new ControllerHandler(RevcActionUser));
            MessageController.Instance.AddNotification("MJ_OC", new ControllerHandler(RevcOutCard));
            MessageController.Instance.AddNotification("MJ_UP", new ControllerHandler(RevcUserChoice));
            MessageController.Instance.AddNotification("MJ_BC", new ControllerHandler(RevcGangCard));
            MessageController.Instance.AddNotification("MJ_TC", new ControllerHandler(RevcTouchCard));
            MessageController.Instance.AddNotification("MJ_ZC", new ControllerHandler(RevcZuanCard));
            MessageController.Instance.AddNotification("MJ_SZJ", new ControllerHandler(RevcSanZhiJianCard));
            MessageController.Instance.AddNotification("MJ_SXF", new ControllerHandler(RevcSiXiFengCard));
            MessageController.Instance.AddNotification("MJ_SD", new ControllerHandler(RevcShowDown));
            MessageController.Instance.AddNotification("MJ_LE", new ControllerHandler(RevcLeaveGame));
            MessageController.Instance.AddNotification("MJ_ST", new ControllerHandler(RevcRefreshStateTime));
            MessageController.Instance.AddNotification("MJ_RC", new ControllerHandler(RevcRefreshChoice));
            MessageController.Instance.AddNotification("MJ_RM", new ControllerHandler(RevcGangMoney));
            MessageController.Instance.AddNotification("MJ_MF", new ControllerHandler(RevcMendHandFlower));
            MessageController.Instance.AddNotification("MJ_LN", new ControllerHandler(RevcUserListen));
            MessageController.Instance.AddNotification("MJ_NRE", new ControllerHandler(RevcNRERelieveRoom));
            MessageController.Instance.AddNotification("MJ_ORE", new ControllerHandler(RevcORERelieveRoom));
            MessageController.Instance.AddNotification("MJ_RS", new ControllerHandler(RevcRoleOffline));

            // Handlers are registered before the room is rebuilt. TalkingDataForPrivateRoom runs
            // after InitRoomData because it reads the state that InitRoomData sets.
            InitRoomData();
            TalkingDataForPrivateRoom();
            base.OnLoad();
        }

        /// <summary>
        /// Unregisters the handlers with freshly built delegates for the same methods before the
        /// base scene releases.
        /// </summary>
        protected override void OnRelease()
        {
            MessageController.Instance.RemoveNotification("MJ_GI", new ControllerHandler(RevcRoomInfo));
            MessageController.Instance.RemoveNotification("MJ_RG", new ControllerHandler(RevcRefreshGameInfo));
            MessageController.Instance.RemoveNotification("MJ_BK", new ControllerHandler(RevcBankerDice));
            MessageController.Instance.RemoveNotification("MJ_RA", new ControllerHandler(RevcActionUser));
            MessageController.Instance.RemoveNotification("MJ_OC", new ControllerHandler(RevcOutCard));
            MessageController.Instance.RemoveNotification("MJ_UP", new ControllerHandler(RevcUserChoice));
            MessageController.Instance.RemoveNotification("MJ_BC", new ControllerHandler(RevcGangCard));
            MessageController.Instance.RemoveNotification("MJ_TC", new ControllerHandler(RevcTouchCard));
            MessageController.Instance.RemoveNotification("MJ_ZC", new ControllerHandler(RevcZuanCard));
            MessageController.Instance.RemoveNotification("MJ_SZJ", new ControllerHandler(RevcSanZhiJianCard));
            MessageController.Instance.RemoveNotification("MJ_SXF", new ControllerHandler(RevcSiXiFengCard));
            MessageController.Instance.RemoveNotification("MJ_SD", new ControllerHandler(RevcShowDown));
            MessageController.Instance.RemoveNotification("MJ_LE", new ControllerHandler(RevcLeaveGame));
            MessageController.Instance.RemoveNotification("MJ_ST", new ControllerHandler(RevcRefreshStateTime));
            MessageController.Instance.RemoveNotification("MJ_RC", new ControllerHandler(RevcRefreshChoice));
            MessageController.Instance.RemoveNotification("MJ_RM", new ControllerHandler(RevcGangMoney));
            MessageController.Instance.RemoveNotification("MJ_MF", new ControllerHandler(RevcMendHandFlower));
            MessageController.Instance.RemoveNotification("MJ_LN", new ControllerHandler(RevcUserListen));
            MessageController.Instance.RemoveNotification("MJ_CT", new ControllerHandler(RevcUserChoiceTrust));
            MessageController.Instance.RemoveNotification("MJ_NRE", new ControllerHandler(RevcNRERelieveRoom));
            MessageController.Instance.RemoveNotification("MJ_ORE", new ControllerHandler(RevcORERelieveRoom));
            MessageController.Instance.RemoveNotification("MJ_RS", new ControllerHandler(RevcRoleOffline));
            base.OnRelease();
        }

        /// <summary>
        /// The state machine is ticked before the base scene update. It is skipped only when OnLoad
        /// never created it.
        /// </summary>
        public override void OnUpdate(float es)
        {
            if (mFSM != null)
            {
                mFSM.update();
            }

            base.OnUpdate(es);
        }

        /// <summary>
        /// Sends one analytics event for the private room. It does so only while the machine is in
        /// the wait-start state and the local player is in the player list. The creation counter of
        /// 1 is added only for the room owner, so other players send the event with an empty
        /// dictionary.
        /// </summary>
        private void TalkingDataForPrivateRoom()
        {
            if (mFSM == null || mFSM.State == null)
            {
                return;
            }

            if (mFSM.State.State != TMahJongState.EM_MAHJONG_STATE_WAIT_START)
            {
                return;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();
            MahJongPlayer role = GetRolePlayer(mPlayerData.PID);
            if (role == null)
            {
                return;
            }

            if (role.IsOwenrRoom())
            {
                dict.Add("创建房间次数", 1);
            }

            TalkingDataGA.OnEvent("麻将私人房", dict);
        }

        /// <summary>
        /// Resets per-hand values and also empties the seat-ordered id list and the player list, so
        /// the next RefreshPlayerlist builds every player anew. The remaining count goes back to
        /// 136 so the minimum taken in InitRoomData and RevcActionUser starts from the top.
        /// </summary>
        public void ClearNormalGameScenesData()
        {
            CurrUserWIK = 0;
            CurrSendCard = 0;
            CurrActionUser = 0;
            CurrBankerId = 0;
            CurrExecState = 0;
            CurrHuiPiCard = 0;
            mHuiErData = 0;
            CurrSurplusCount = 136;
            CurrDicelist.Clear();
            CurrGangCardlist.Clear();
            CurrPIDlist.Clear();
            CurrRoleList.Clear();
            // The amerce list is cleared in place; the out-card object itself is kept.
            CurrOutCard.amerce.Clear();
        }
        /// <summary>
        /// Same reset as ClearNormalGameScenesData, except that the players and their seat order
        /// are kept. Use it between hands of a private room where the same people stay seated.
        /// </summary>
        public void ClearPrivateGameScenesData()
        {
            CurrHuiPiCard = 0;
            CurrUserWIK = 0;
            CurrSendCard = 0;
            CurrActionUser = 0;
            CurrBankerId = 0;
            CurrExecState = 0;
            mHuiErData = 0;
            mHuiErPiData = 0;
            CurrSurplusCount = 136;
            CurrDicelist.Clear();
            CurrGangCardlist.Clear();
            CurrOutCard.amerce.Clear();
        }

        /// <summary>
        /// Merges a player message list into the known players by pid. An unknown pid creates a new
        /// player, and a known one is refreshed in place. Players missing from the list are not
        /// removed. The id list is then rebuilt in message order, which RefreshSeats later uses as
        /// seat order.
        /// </summary>
        public void RefreshPlayerlist(List<MsgMahJongPlayer> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                MahJongPlayer player = GetRolePlayer(list[i].player_info.pid);
                if (player == null)
                {
                    player = new MahJongPlayer(list[i]);
                    mPlayer.Add(player);
                }
                else
                {
                    player.RefreshPlayerData(list[i]);
                }
            }
            RefreshPIDlist(list);
        }

        /// <summary>
        /// Rebuilds the id list from scratch in message order. Duplicate pids are kept as separate
        /// entries.
        /// </summary>
        public void RefreshPIDlist(List<MsgMahJongPlayer> list)
        {
            mPlayerIDlist.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                ulong pid = list[i].player_info.pid;
                mPlayerIDlist.Add(pid);
            }
        }

        /// <summary>
        /// Only the local player's hand is filled. If that player has not been added yet, the cards
        /// are dropped.
        /// </summary>
        public void RefreshHandCard(List<uint> list)
        {
            MahJongPlayer player = GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }

            player.AddHandCard(list);
        }

        /// <summary>
        /// Gives each player a seat equal to its index in the id list. For example, ids [A, B, C,
        /// D] give A seat 0 and D seat 3. An id with no matching player is skipped, and its index
        /// is left unassigned.
        /// </summary>
        public void RefreshSeats()
        {
            for (int i = 0; i < mPlayerIDlist.Count; i++)
            {
                MahJongPlayer player = GetRolePlayer(mPlayerIDlist[i]);
                if (player == null)
                {
                    continue;
                }

                player.Seats = i;
            }
        }

        /// <summary>
        /// Only stores the count; nothing else reads it in this class.
        /// </summary>
        public void RefreshHuangFanCount(uint Count)
        {
            mLeiBaoTaCount = Count;
        }

        /// <summary>
        /// Looks up the banker by mBankerId. When no player matches, for example while the banker
        /// id is still 0 after a reset, east is returned.
        /// </summary>
        public TDirection GetBankerDirect()
        {
            MahJongPlayer player = mPlayer.Find(delegate (MahJongPlayer obj)
            {
                return obj.ID == mBankerId;
            });
            if (player == null)
            {
                return TDirection.EM_DIRECTION_EAST;
            }

            return player.Direction;
        }

        /// <summary>
        /// Returns the id of the first player with the given seat, or 0 when no player holds that
        /// seat.
        /// </summary>
        public ulong GetRoleID(int seats)
        {
            MahJongPlayer player = mPlayer.Find(delegate (MahJongPlayer obj)
            {
                if (obj.Seats == seats)
                    return true;
                return false;
            });
            if (player == null)
            {
                return 0;
            }

            return player.ID;
        }

        /// <summary>
        /// Linear search by id. It returns the first match, or null, so callers check for null
        /// before use.
        /// </summary>
        public MahJongPlayer GetRolePlayer(ulong id)
        {
            return mPlayer.Find(delegate (MahJongPlayer obj)
            {
                if (obj.ID == id)
                    return true;
                return false;
            });
        }

        /// <summary>
        /// Steps clockwise around four seats numbered 0 to 3 and wraps after 3. For example, 1
        /// gives 2, and 3 gives 0. Any input whose successor is above 3 also gives 0.
        /// </summary>
        public int GetNextSeats(int seats)
        {
            seats++;
            if (seats <= 3)
            {
                return seats;
            }

            return 0;
        }

        /// <summary>
        /// Returns null when the local player is absent; otherwise returns that player's sorted
        /// hand.
        /// </summary>
        public List<MahJongCard> SortHandMahJong()
        {
            MahJongPlayer player = GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return null;
            }

            return player.SortHandCard();
        }

        /// <summary>
        /// Rebuilds the whole table from the module's last room message. It runs on load and again
        /// on every MJ_RG resync. Order matters: the reset comes first, the hui pi card is copied
        /// before GetHuiErCard derives the hui card from it, and players are refreshed before seats
        /// and the hand card that depend on them.
        /// </summary>
        private void InitRoomData()
        {
            MsgMahJongRoom room = mMahJongModule.MahJongRoomData;
            if (room == null)
            {
                return;
            }

            // The normal reset also clears the player list, so the players are rebuilt from the
            // message further down.
            ClearNormalGameScenesData();
            CurrRoomId = room.room_id;
            mPlayerData.SelectGame = EnumGameType.MahJong.ToString();
            mPlayerData.SelectRoom = room.room_type;
            CurrMsgPlayer = room.player_list;
            CurrGameCount = room.game_count;
            CurrMsgPrivateRoom = room.private_room;
            CurrBankerId = room.banker_id;
            CurrHuiPiCard = room.hui_card;
            CurrGameCircle = room.game_circle;
            CurrHuiCard = GetHuiErCard();

            // The state code is written into the current state object before any ChangeState below
            // replaces that object.
            if (mFSM != null && mFSM.State != null)
            {
                mFSM.State.State = room.room_state;
            }

            Notification notice = new Notification("MJ_LOGIN_CH", this, CurrRoomId.ToString());
            notice.Send();
            Notification look = new Notification("MJ_RT_DA", this, false);
            look.Send();

            // Outside an active hand, for example while waiting or in any showdown state, the
            // scene enters the wait state with the room message and skips the rest of the rebuild.
            if (!IsPlayGame(mMahJongModule.MahJongRoomData))
            {
                ChangeState(TMahJongState.EM_MAHJONG_STATE_WAIT_START, room);
                return;
            }

            // Touch input is enabled for late room states before the rest of the rebuild runs.
            Cantouch(room);
            // Marks every state whose enum value is below the room's state as already reached. For
            // example, room_state 5 sets bits 0 to 4, and the current state itself stays unmarked.
            for (int i = 0; i < (int)room.room_state; i++)
            {
                AddExecState((TMahJongState)i);
            }

            CurrBankerId = room.banker_id;
            CurrActionUser = room.action_id;
            // Takes the smaller of the current and the reported remaining count. After the reset
            // to 136, a report of 90 gives 90. A later report of 95 would leave it at 90.
            CurrSurplusCount = CurrSurplusCount < room.surplus_hand_num ? CurrSurplusCount : room.surplus_hand_num;
            RefreshHuangFanCount(room.param1);
            RefreshBaseFlowerCount(room.base_flower);
            RefreshPlayerlist(room.player_list);
            RefreshSeats();
            RefreshHandCard(room.hand_card);
            mCurSendCard = room.send_card;
            // Broadcasts that the game info is ready only after players, seats and hand cards are
            // in place.
            Notification notify = new Notification("MJ_ST_GI", this, true);
            notify.Send();
            // Only the relieve-wait and betting states switch state objects here. Other in-play
            // states keep the current object, whose state code was set above.
            if (room.room_state == TMahJongState.EM_MAHJONG_STATE_RELIEVE_WAIT)
            {
                ChangeState(TMahJongState.EM_MAHJONG_STATE_RELIEVE_WAIT, room);
            }
            else if (room.room_state == TMahJongState.EM_MAHJONG_STATE_CATHECTIC)
            {
                ChangeState(TMahJongState.EM_MAHJONG_STATE_CATHECTIC, room);
            }
        }

        /// <summary>
        /// A full resync: the whole table is rebuilt from the module's stored room message, not
        /// from this notification's content.
        /// </summary>
        private void RevcRefreshGameInfo(Notification notify)
        {
            InitRoomData();
        }

        /// <summary>
        /// Switches to the state named in the room message and hands the message to the new state
        /// object.
        /// </summary>
        private void RevcRoomInfo(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgMahJongRoom msgData = notify.Content as MsgMahJongRoom;
            if (msgData == null)
            {
                return;
            }

            ChangeState(msgData.room_state, msgData);
        }

        /// <summary>
        /// Stores the banker and the dice from the message, then enters the make-banker state with
        /// no room. The dice list field now holds the message's own list.
        /// </summary>
        private void RevcBankerDice(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgBones msgData = notify.Content as MsgBones;
            if (msgData == null)
            {
                return;
            }

            CurrBankerId = msgData.id;
            CurrDicelist = msgData.dotCoun;
            ChangeState(TMahJongState.EM_MAHJONG_STATE_BUREAU_MAKE_BANKER, null);
        }

        /// <summary>
        /// Works like RevcBankerDice but enters EM_MAHJONG_STATE_MAKE_BANKER. It also broadcasts
        /// that state with MJ_DS_TN.
        /// </summary>
        private void RevcMoundDice(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgBones msgData = notify.Content as MsgBones;
            if (msgData == null)
            {
                return;
            }

            CurrBankerId = msgData.id;
            CurrDicelist = msgData.dotCoun;
            ChangeState(TMahJongState.EM_MAHJONG_STATE_MAKE_BANKER, null);
            Notification notify2 = new Notification("MJ_DS_TN", this, TMahJongState.EM_MAHJONG_STATE_MAKE_BANKER);
            notify2.Send();
        }

        /// <summary>
        /// Records whose turn it is and what they may do. The message is ignored until the
        /// first-brand state has been reached. Until then, only a focus notification is sent.
        /// </summary>
        private void RevcActionUser(Notification notify)
        {
            if (!IsExecState(TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND))
            {
                Notification look = new Notification("MJ_GAME_FOCUS", this, null);
                look.Send();
                return;
            }

            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgUserAction msgData = notify.Content as MsgUserAction;
            if (msgData == null)
            {
                return;
            }

            CurrActionUser = msgData.id;
            CurrUserWIK = msgData.wik;
            CurrGangCardlist = msgData.gang_card;
            CurrFlowerBarCount = msgData.flower_bar_count;
            // Same minimum rule as in InitRoomData, so the remaining count never rises during a
            // hand.
            CurrSurplusCount = CurrSurplusCount < msgData.surplus_hand_num ? CurrSurplusCount : msgData.surplus_hand_num;
            // The drawn card is stored for everyone in AholdCard, but it becomes CurrSendCard only
            // when the action user is the local player.
            RefreshSendCard(CurrActionUser, msgData.card);
            RefreshFlowerNum(CurrActionUser, msgData.flower_num);
            // The hold-and-mend-flower state has no case in ChangeState, so it is set on the
            // machine directly and the interaction state is skipped.
            if (msgData.room_state == TMahJongState.EM_MAHJONG_STATE_AHOLD_MENG_FLOWER)
            {
                mFSM.State = MahJongStateAholdMendFlower.Instance(null);
                return;
            }

            ChangeState(TMahJongState.EM_MAHJONG_STATE_INTER_ACTION, null);
        }

        /// <summary>
        /// Stores the discard and the scores it carries, then enters the out-card state.
        /// </summary>
        private void RevcOutCard(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgOutCard msgData = notify.Content as MsgOutCard;
            if (msgData == null)
            {
                return;
            }

            CurrActionUser = msgData.id;
            // CurrOutCard now refers to the message object itself. Later amerce.Clear calls
            // therefore empty this message's list.
            CurrOutCard = msgData;
            RefreshRoleMoney(msgData.role_score);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_OUT_CARD, null);
        }

        /// <summary>
        /// Writes the card under decision into the current out-card object, which keeps its other
        /// fields, and records the allowed actions before entering the role-select state.
        /// </summary>
        private void RevcUserChoice(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgUserPower msgData = notify.Content as MsgUserPower;
            if (msgData == null)
            {
                return;
            }

            CurrOutCard.card = msgData.handle_card;
            CurrUserWIK = msgData.wik;
            ChangeState(TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT, null);
        }

        /// <summary>
        /// Applies a gang reported by the server. The amerce list is cleared before any check, so
        /// it is emptied even when the message is rejected. Only the first entry of carddata is
        /// used. Its srcid becomes the action user, who receives the hand count, the weave and, if
        /// local, the new hand.
        /// </summary>
        private void RevcGangCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            CurrBarCard = msgData.carddata[0];
            CurrActionUser = CurrBarCard.srcid;
            RefreshRoleMoney(msgData.role_score);
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, CurrBarCard);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_BAR_CARD, null);
        }

        /// <summary>
        /// Applies a pong in the same way as a gang. It also zeroes both card fields through
        /// RefreshSendCard(0, 0). With id 0, CurrSendCard is 0 whether or not it matches the local
        /// pid.
        /// </summary>
        private void RevcTouchCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            RefreshRoleMoney(msgData.role_score);
            MsgCardData cardData = msgData.carddata[0];
            CurrTouchCard = msgData.carddata[0];
            CurrActionUser = CurrTouchCard.srcid;
            RefreshSendCard(0, 0);
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, cardData);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD, null);
        }

        /// <summary>
        /// Same sequence as RevcGangCard, stored in CurrZuanCard and ending in the zuan state.
        /// </summary>
        private void RevcZuanCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            CurrZuanCard = msgData.carddata[0];
            CurrActionUser = CurrZuanCard.srcid;
            RefreshRoleMoney(msgData.role_score);
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, CurrZuanCard);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_ZUAN_CARD, null);
        }

        /// <summary>
        /// Unlike the gang, pong and zuan handlers, this one does not change the action user. The
        /// hand count, weave and hand card go to whoever an earlier message made the action user.
        /// </summary>
        private void RevcSanZhiJianCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            RefreshRoleMoney(msgData.role_score);
            CurrSZJCard = msgData.carddata[0];
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, CurrSZJCard);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_SANZHIJIAN, null);
        }

        /// <summary>
        /// Same sequence as RevcSanZhiJianCard, stored in CurrSXFCard and ending in the sixifeng
        /// state. It also keeps the earlier action user.
        /// </summary>
        private void RevcSiXiFengCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            RefreshRoleMoney(msgData.role_score);
            MsgCardData cardData = msgData.carddata[0];
            CurrSXFCard = cardData;
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, cardData);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_SIXIFENG, null);
        }

        /// <summary>
        /// Stores the settlement and the game count, then broadcasts MJ_SW_DN.
        /// </summary>
        private void RevcShowDown(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgShowDownCount showdown = notify.Content as MsgShowDownCount;
            if (showdown == null)
            {
                return;
            }
            // When no state object exists yet, the wait state is entered with the module's room
            // message first, so the state code write below has an object to write to.
            if (mFSM.State == null)
            {
                ChangeState(TMahJongState.EM_MAHJONG_STATE_WAIT_START, mMahJongModule.MahJongRoomData);
            }
            mFSM.State.State = showdown.room_state;
            CurrShowDownData = showdown;
            CurrGameCount = showdown.game_count;
            Notification notice = new Notification("MJ_SW_DN", this, null);
            notice.Send();
        }

        /// <summary>
        /// Stores the leave message, enters the leave-game state, and then clears the room id kept
        /// in the settings module. The room id is kept only when Toolslist exists and reports that
        /// the owner is returning to the room.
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

            MsgInt val = notify.Content as MsgInt;
            if (val == null)
            {
                return;
            }

            CurrLeaveData = val;
            ChangeState(TMahJongState.EM_MAHJONG_STATE_LEAVE_GAME, null);
            if (Toolslist.Instance != null && Toolslist.Instance.OwenrReturnRoom)
            {
                return;
            }
            SettingModule setting = ModuleManager.Instance.GetModule<SettingModule>();
            setting.RoomID = 0;
        }

        /// <summary>
        /// Updates whose turn it is and forwards the message's room state as the MJ_RH_TM payload.
        /// It does not change the machine's state.
        /// </summary>
        private void RevcRefreshStateTime(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgUserAction msgData = notify.Content as MsgUserAction;
            CurrActionUser = msgData.id;
            Notification notice = new Notification("MJ_RH_TM", this, msgData.room_state);
            notice.Send();
        }

        /// <summary>
        /// Replaces the allowed-action mask and tells listeners through MJ_UU_CE, without a state
        /// change.
        /// </summary>
        private void RevcRefreshChoice(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgUserOperate operate = notify.Content as MsgUserOperate;
            if (operate == null)
            {
                return;
            }

            CurrUserWIK = operate.wik;
            Notification notice = new Notification("MJ_UU_CE", this, null);
            notice.Send();
        }

        /// <summary>
        /// Stores the card for a gang payout and broadcasts MJ_UB_ET. The action user and the
        /// players are untouched.
        /// </summary>
        private void RevcGangMoney(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgCardData msgData = notify.Content as MsgCardData;
            if (msgData == null)
            {
                return;
            }

            CurrBarCard = msgData;
            Notification notice = new Notification("MJ_UB_ET", this, null);
            notice.Send();
        }

        /// <summary>
        /// Records a flower replacement from the hand and sets the hand-mend-flower state directly,
        /// since ChangeState has no case for it. Here the remaining count is taken as sent, without
        /// the minimum used in RevcActionUser.
        /// </summary>
        private void RevcMendHandFlower(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgMendFlower msgData = notify.Content as MsgMendFlower;
            if (msgData == null)
            {
                return;
            }

            CurrActionUser = msgData.id;
            CurrMendFlower = msgData;
            CurrFlowerBarCount = msgData.flower_bar_count;
            CurrSurplusCount = msgData.surplus_hand_num;
            GameDebug.Log(" change state 手牌补花... ");
            mFSM.State = MahJongStateHandMendFlower.Instance(null);
        }

        /// <summary>
        /// Puts the player named by the message value into trusteeship. The value is cast to uint
        /// before the id lookup.
        /// </summary>
        private void RevcStartTrust(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgInt val = notify.Content as MsgInt;
            if (val == null)
            {
                return;
            }

            MahJongPlayer player = GetRolePlayer((uint)val.value);
            if (player == null)
            {
                return;
            }

            player.AddRoleState(TMahJongRoleState.EM_MAHJONG_ROLE_STATE_TRUSTEE);
        }

        /// <summary>
        /// Removes the trusteeship flag from the player named by the message value, using the same
        /// cast as RevcStartTrust.
        /// </summary>
        private void RevcCancelTrust(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgInt val = notify.Content as MsgInt;
            if (val == null)
            {
                return;
            }

            MahJongPlayer player = GetRolePlayer((uint)val.value);
            if (player == null)
            {
                return;
            }

            player.RemoveRoleState(TMahJongRoleState.EM_MAHJONG_ROLE_STATE_TRUSTEE);
        }

        /// <summary>
        /// Stores the listen state on the player and forwards the whole message with MJ_TG_ET.
        /// Unknown players make it stop without a broadcast.
        /// </summary>
        private void RevcUserListen(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgListen msgData = notify.Content as MsgListen;
            if (msgData == null)
            {
                return;
            }

            MahJongPlayer player = GetRolePlayer(msgData.id);
            if (player == null)
            {
                return;
            }

            player.State = (int)msgData.state;
            Notification notify2 = new Notification("MJ_TG_ET", this, msgData);
            notify2.Send();
        }

        /// <summary>
        /// Only checks that content exists, then broadcasts MJ_HU_CE; the payload is not read.
        /// </summary>
        private void RevcUserChoiceTrust(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            Notification notice = new Notification("MJ_HU_CE", this, null);
            notice.Send();
        }

        /// <summary>
        /// For each entry, adds its flower cards to the named player and sets the flower count to
        /// that entry's card count. Null entries and unknown role ids are skipped.
        /// </summary>
        private void RevcFlowerCardlist(Notification notify)
        {
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgFlowerList flower = notify.Content as MsgFlowerList;
            if (flower == null)
            {
                return;
            }

            for (int i = 0; i < flower.flower_list.Count; i++)
            {
                MsgFlowerData data = flower.flower_list[i];
                if (data == null)
                {
                    continue;
                }

                MahJongPlayer player = GetRolePlayer(data.roleid);
                if (player == null)
                {
                    continue;
                }

                player.AddFlowerCard(data.card);
                player.RefreshFlowerNum(data.card.Count);
            }
        }

        /// <summary>
        /// A dissolve request was not carried through. Every player loses the private flag, the
        /// dissolve and record windows close, and a message naming the player whose id is in the
        /// value is shown.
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

            MsgInt val = notify.Content as MsgInt;
            for (int i = 0; i < mPlayer.Count; i++)
            {
                MahJongPlayer player = mPlayer[i];
                if (player == null)
                {
                    continue;
                }

                player.RemoveRoleState(TMahJongRoleState.EM_MAHJONG_ROLE_STATE_PRIVATE);
            }
            UIManager.GetInstance().CloseUI(EnumUIType.DissolveRoomGUI);
            UIManager.GetInstance().CloseUI(EnumUIType.PrivateRoomRecordGUI);
            MahJongPlayer role = GetRolePlayer((ulong)val.value);
            if (role == null)
            {
                return;
            }

            GameMessage.ShowMessage(string.Format(MessageConfig.Instance.GetString(183), role.PlayerInfo.name));
        }

        /// <summary>
        /// Another dissolve vote round: each listed player takes the reported state and the record
        /// window closes. The dissolve window is opened if it is closed. If it is already open,
        /// MJ_DI_SS with 0 is sent so it can refresh.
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

            MsgRoleStateCount val = notify.Content as MsgRoleStateCount;
            if (val == null)
            {
                return;
            }

            for (int i = 0; i < val.role_state.Count; i++)
            {
                MsgRoleState state = val.role_state[i];
                if (state == null)
                {
                    continue;
                }

                MahJongPlayer player = GetRolePlayer(state.role_id);
                if (player == null)
                {
                    continue;
                }

                player.RefreshRoleState((int)state.state);
            }
            UIManager.GetInstance().CloseUI(EnumUIType.PrivateRoomRecordGUI);
            bool open = UIManager.GetInstance().IsOPenState(EnumUIType.DissolveRoomGUI);
            if (open == false)
            {
                UIManager.GetInstance().OpenUI(EnumUIType.DissolveRoomGUI);
            }
            else
            {
                Notification notify2 = new Notification("MJ_DI_SS", this, 0);
                notify2.Send();
            }
        }

        /// <summary>
        /// Applies the reported per-player states the same way as RevcORERelieveRoom and then
        /// broadcasts MJ_RF_RS. Players not found are skipped.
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

            MsgRoleStateCount val = notify.Content as MsgRoleStateCount;
            if (val == null)
            {
                return;
            }

            for (int i = 0; i < val.role_state.Count; i++)
            {
                MsgRoleState state = val.role_state[i];
                if (state == null)
                {
                    continue;
                }

                MahJongPlayer player = GetRolePlayer(state.role_id);
                if (player == null)
                {
                    continue;
                }

                player.RefreshRoleState((int)state.state);
            }
            Notification notify2 = new Notification("MJ_RF_RS", this, null);
            notify2.Send();
        }

        /// <summary>
        /// Applies a chow in the same way as the pong handler: it clears the send card, updates the
        /// eating player, and ends in the eat state.
        /// </summary>
        private void RevcEatCard(Notification notify)
        {
            CurrOutCard.amerce.Clear();
            if (notify == null)
            {
                return;
            }
            if (notify.Content == null)
            {
                return;
            }

            MsgWeaveCard msgData = notify.Content as MsgWeaveCard;
            if (msgData == null)
            {
                return;
            }

            if (msgData.carddata.Count <= 0)
            {
                return;
            }

            RefreshRoleMoney(msgData.role_score);
            MsgCardData cardData = msgData.carddata[0];
            CurrEatCard = msgData.carddata[0];
            CurrActionUser = CurrEatCard.srcid;
            RefreshSendCard(0, 0);
            RefreshHandNum(CurrActionUser, msgData.hand_num);
            RefreshWeaveData(CurrActionUser, cardData);
            RefreshHandCard(CurrActionUser, msgData.hand_card);
            ChangeState(TMahJongState.EM_MAHJONG_STATE_EAT_CARD, null);
        }

        /// <summary>
        /// Sets each listed player's money to the reported score. Null entries and unknown ids are
        /// skipped. The local variable named mPlayer hides the player-list field only inside the
        /// loop.
        /// </summary>
        private void RefreshRoleMoney(List<MsgRoleScore> RoleList)
        {
            for (int i = 0; i < RoleList.Count; i++)
            {
                MsgRoleScore scoreInfo = RoleList[i];
                if (scoreInfo == null)
                {
                    continue;
                }

                MahJongPlayer mPlayer = GetRolePlayer(scoreInfo.id);
                if (mPlayer == null)
                {
                    continue;
                }
                mPlayer.PlayerInfo.money = scoreInfo.score;
            }
        }

        /// <summary>
        /// Tells whether a room message describes a hand in progress. The result is false for null,
        /// for wait-start and for the showdown and win-display states, and true for all others.
        /// </summary>
        public bool IsPlayGame(MsgMahJongRoom RoomData)
        {
            if (RoomData == null)
            {
                return false;
            }

            if (RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_WAIT_START)
            {
                return false;
            }

            if (RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)
            {
                return false;
            }

            if (RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_SHOW)
            {
                return false;
            }

            if (RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_WAIT)
            {
                return false;
            }

            if (RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_SHOW_WIN)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True while the machine's state code is one of the five settlement states. It requires a
        /// non-null state object.
        /// </summary>
        public bool IsShowDown()
        {
            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)
            {
                return true;
            }

            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_SHOW)
            {
                return true;
            }

            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_WAIT)
            {
                return true;
            }

            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_RESULT)
            {
                return true;
            }

            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_JUDGE_TYPE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enables touch input once the room is at or past the interaction state in enum order, or
        /// in hand-mend-flower or relieve-wait. It never disables touch.
        /// </summary>
        public void Cantouch(MsgMahJongRoom RoomData)
        {
            if (RoomData.room_state >= TMahJongState.EM_MAHJONG_STATE_INTER_ACTION || RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_HAND_MENF_FLOWER || RoomData.room_state == TMahJongState.EM_MAHJONG_STATE_RELIEVE_WAIT)
            {
                HedgehogTeam.EasyTouch.EasyTouch.SetEnabled(true);
            }
        }

        /// <summary>
        /// True only while the current state code is wait-start; requires a non-null state object.
        /// </summary>
        public bool IsWaitState()
        {
            if (mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_WAIT_START)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Derives the hui card from the hui pi card. The color bits are kept and the value is
        /// changed by kind. A common card steps down, with 1 giving 9; for example, 5 gives 4. A
        /// card of the second group steps up with wrap past 7, so 7 gives 1. A card of the first
        /// group steps up without wrap. Any other card gives 0.
        /// </summary>
        public uint GetHuiErCard()
        {
            uint MaskVal = (CurrHuiPiCard & MahJongGlobal.MaskValue);
            uint MaskColor = (CurrHuiPiCard & MahJongGlobal.MaskColor);
            uint MahJonType = MaskColor;
            if (MahJongGlobal.IsExistCommonCard(CurrHuiPiCard))
            {
                MahJonType |= ((MaskVal - 1 < 1 ? 9 : (MaskVal - 1)));
            }
            else if (MahJongGlobal.IsExistAllSidesCard(CurrHuiPiCard) || MahJongGlobal.IsExistAllZfbCard(CurrHuiPiCard))
            {
                if (MahJongGlobal.IsExistAllZfbCard(CurrHuiPiCard))
                {
                    MahJonType |= ((MaskVal + 1 > 7 ? 1 : MaskVal + 1));
                }
                else
                {
                    MahJonType |= ((MaskVal + 1));
                }
            }
            else
            {
                MahJonType = 0;
            }

            return MahJonType;
        }

        /// <summary>
        /// Sets the hand card count on the given player; unknown ids are ignored.
        /// </summary>
        public void RefreshHandNum(ulong id, uint num)
        {
            MahJongPlayer player = GetRolePlayer(id);
            if (player == null)
            {
                return;
            }

            player.HandNum = (int)num;
        }

        public void RefreshFlowerNum(ulong id, uint num)
        {
            MahJongPlayer player = GetRolePlayer(id);
            if (player == null)
            {
                return;
            }

            player.FlowerNum = (int)num;
        }

        /// <summary>
        /// Stores the base flower count read back through CurrFlowerCount.
        /// </summary>
        public void RefreshBaseFlowerCount(uint Count)
        {
            mBaseFlowerCount = (int)Count;
        }

        /// <summary>
        /// Appends one weave to the given player; unknown ids are ignored.
        /// </summary>
        public void RefreshWeaveData(ulong id, MsgCardData data)
        {
            MahJongPlayer player = GetRolePlayer(id);
            if (player == null)
            {
                return;
            }

            player.AddWeaveCard(data);
        }

        /// <summary>
        /// AholdCard always takes the value. CurrSendCard takes it only when the id is the local
        /// player and is set to 0 otherwise, so only the local player's drawn card becomes
        /// CurrSendCard.
        /// </summary>
        public void RefreshSendCard(ulong id, uint value)
        {
            AholdCard = value;
            if (id == mPlayerData.PID)
            {
                CurrSendCard = value;
            }
            else
            {
                CurrSendCard = 0;
            }
        }

        /// <summary>
        /// Replaces hand cards only for the local player; other players' hands are tracked by count
        /// alone.
        /// </summary>
        public void RefreshHandCard(ulong id, List<uint> list)
        {
            if (id != mPlayerData.PID)
            {
                return;
            }

            MahJongPlayer player = GetRolePlayer(id);
            if (player == null)
            {
                return;
            }

            player.AddHandCard(list);
        }

        /// <summary>
        /// Linear scan of the global flower card table for an exact value match.
        /// </summary>
        public bool IsFlowerCard(uint cardValue)
        {
            for (int i = 0; i < MahJongGlobal.Flowerlist.Length; i++)
            {
                uint card = MahJongGlobal.Flowerlist[i];
                if (card != cardValue)
                {
                    continue;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets one bit per reached state. The shift is masked to 0 to 31, so state 33 would set
        /// bit 1.
        /// </summary>
        public void AddExecState(TMahJongState state)
        {
            uint exec = 1;
            // Bits accumulate and are cleared only when ClearNormal or ClearPrivate sets
            // CurrExecState to 0.
            mExecState |= (exec << ((int)state & 0x1F));
        }

        /// <summary>
        /// Returns false when the special_kind bit 0x400000 of the private room data is set, and
        /// true otherwise. It needs CurrMsgPrivateRoom to be set.
        /// </summary>
        public bool IsCanBuyZhuang()
        {
            if ((CurrMsgPrivateRoom.special_kind & 0x400000) > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// These three checks compare the selected room code with a fixed code string.
        /// </summary>
        public bool IsHuangHuangRoomType()
        {
            if (mPlayerData.SelectRoom == "MJ_202")
            {
                return true;
            }
            return false;
        }

        public bool IsHongZhongRoomType()
        {
            if (mPlayerData.SelectRoom == "MJ_203")
            {
                return true;
            }
            return false;
        }

        public bool IsZhuanZhuanRoomType()
        {
            if (mPlayerData.SelectRoom == "MJ_204")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the bit set by AddExecState. C# masks the shift count of a 32-bit value to its low
        /// five bits, so this matches the explicit mask there.
        /// </summary>
        public bool IsExecState(TMahJongState state)
        {
            uint exec = 1;
            exec <<= ((int)state);
            return (mExecState & exec) != 0;
        }

        /// <summary>
        /// A game counts as started once the start-game bit is set or at least one game has been
        /// counted.
        /// </summary>
        public bool IsStartGame()
        {
            if (IsExecState(TMahJongState.EM_MAHJONG_STATE_START_GAME))
            {
                return true;
            }

            if (mGameCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds one number from what the game UI shows. If the UI or any of the four seats is
        /// missing, it returns 0. It sums the bottom seat's hand value and each seat's hand, river
        /// and weave counts. Each visible held card then adds 1, and the bottom seat's card value
        /// is added too. The held cards are checked in the order bottom, left, right, top, and the
        /// first seat without one ends the sum.
        /// </summary>
        public uint GetCheckRoomValue()
        {
            uint val = 0;
            MahJongGameGUI mJGui = UIManager.GetInstance().GetUI<MahJongGameGUI>(EnumUIType.MahJongPrivateGameGUI);
            if (mJGui == null)
            {
                return val;
            }

            if (mJGui.mSeatsBottom == null)
            {
                return val;
            }

            if (mJGui.mSeatsLeft == null)
            {
                return val;
            }

            if (mJGui.mSeatsRight == null)
            {
                return val;
            }

            if (mJGui.mSeatsTop == null)
            {
                return val;
            }

            val += mJGui.mSeatsBottom.GetHandListValue();
            val += mJGui.mSeatsBottom.GetHandListCount();
            val += mJGui.mSeatsBottom.GetRiverListCount();
            val += mJGui.mSeatsBottom.GetWeaveListCount();
            val += mJGui.mSeatsLeft.GetHandListCount();
            val += mJGui.mSeatsLeft.GetRiverListCount();
            val += mJGui.mSeatsLeft.GetWeaveListCount();
            val += mJGui.mSeatsRight.GetHandListCount();
            val += mJGui.mSeatsRight.GetRiverListCount();
            val += mJGui.mSeatsRight.GetWeaveListCount();
            val += mJGui.mSeatsTop.GetHandListCount();
            val += mJGui.mSeatsTop.GetRiverListCount();
            val += mJGui.mSeatsTop.GetWeaveListCount();
            if (null == mJGui.mSeatsBottom.mAholdCard)
            {
                return val;
            }

            if (mJGui.mSeatsBottom.mAholdCard.IsShowState())
            {
                val++;
                val += mJGui.mSeatsBottom.mAholdCard.CardValue;
            }

            if (null == mJGui.mSeatsLeft.mAholdCard)
            {
                return val;
            }

            if (mJGui.mSeatsLeft.mAholdCard.IsShowState())
            {
                val++;
            }

            if (null == mJGui.mSeatsRight.mAholdCard)
            {
                return val;
            }

            if (mJGui.mSeatsRight.mAholdCard.IsShowState())
            {
                val++;
            }

            if (null == mJGui.mSeatsTop.mAholdCard)
            {
                return val;
            }

            if (mJGui.mSeatsTop.mAholdCard.IsShowState())
            {
                val++;
            }

            return val;
        }

        /// <summary>
        /// Maps a state code to a new state object from that state type's Instance call, passing
        /// the room message along. Codes without a case, including the mend-flower states set
        /// elsewhere, leave the current state unchanged.
        /// </summary>
        public void ChangeState(TMahJongState state, MsgMahJongRoom room = null)
        {
            switch (state)
            {
                case TMahJongState.EM_MAHJONG_STATE_WAIT_START:
                    {
                        GameDebug.Log(" change state 等待游戏开始 ");
                        mFSM.State = MahJongStateWait.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_START_GAME:
                    {
                        GameDebug.Log(" change state 开始游戏... ");
                        mFSM.State = MahJongStateStartGame.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_BUREAU_MAKE_BANKER:
                    {
                        GameDebug.Log(" change state 摇色子标记庄家 ... ");
                        mFSM.State = MahJongStateMakeBanker.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND:
                    {
                        GameDebug.Log(" change state 摇色子发送首牌 ... ");
                        mFSM.State = MahJongStateFirstBrand.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_INTER_ACTION:
                    {
                        GameDebug.Log(" change state 玩家自由活动 ... ");
                        mFSM.State = MahJongStateAction.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_SHOW_WIN:
                    {
                        GameDebug.Log(" change state 结算 ... ");
                        mFSM.State = MahJongStateShowdown.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_OUT_CARD:
                    {
                        GameDebug.Log(" change state 角色出牌 ... ");
                        mFSM.State = MahJongStateOutCard.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT:
                    {
                        GameDebug.Log(" change state 角色选择权限 ... ");
                        mFSM.State = MahJongStateRoleChoice.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD:
                    {
                        GameDebug.Log(" change state 碰牌 ... ");
                        mFSM.State = MahJongStateTouchCard.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_BAR_CARD:
                    {
                        GameDebug.Log(" change state 杠牌 ... ");
                        mFSM.State = MahJongStateBarCard.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_ZUAN_CARD:
                    {
                        GameDebug.Log(" change state 钻牌 ... ");
                        mFSM.State = MahJongStateZuanCard.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_SANZHIJIAN:
                    {
                        GameDebug.Log(" change state 三支箭 ... ");
                        mFSM.State = MahJongStateSanZhiJian.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_SIXIFENG:
                    {
                        GameDebug.Log(" change state 四喜风 ... ");
                        mFSM.State = MahJongStateSiXiFeng.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_SSTATE_SANZHI_FINISH:
                    {
                        GameDebug.Log(" change state 三支箭完成 ... ");
                        mFSM.State = MahJongStateSanZhiJianFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_SSTATE_SIXING_FINISH:
                    {
                        GameDebug.Log(" change state 四喜风完成 ... ");
                        mFSM.State = MahJongStateSiXiFengFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_OPERAT_TOUCH:
                    {
                        GameDebug.Log(" change state 碰牌完成... ");
                        mFSM.State = MahJongStateTouchFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_OPERAT_BAR:
                    {
                        GameDebug.Log(" change state 杠牌完成...");
                        mFSM.State = MahJongStateBarFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_OPERAT_ZUAN:
                    {
                        GameDebug.Log(" change state 钻牌完成...");
                        mFSM.State = MahJongStateZuanCardFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_EAT_CARD:
                    {
                        GameDebug.Log(" change state 吃牌 ... ");
                        mFSM.State = MahJongStateEatCard.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_OPERAT_EAT:
                    {
                        GameDebug.Log(" change state 吃牌完成... ");
                        mFSM.State = MahJongStateEatFinish.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_LEAVE_GAME:
                    {
                        GameDebug.Log(" change state 游戏离开房间... ");
                        mFSM.State = MahJongStateLeaveGame.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_RELIEVE_WAIT:
                    {
                        GameDebug.Log(" change state 游戏解散... ");
                        mFSM.State = MahJongStateRelieve.Instance(room);
                        break;
                    }
                case TMahJongState.EM_MAHJONG_STATE_CATHECTIC:
                    {
                        GameDebug.Log(" change state 用户下注... ");
                        mFSM.State = MahJongStateCathitic.Instance(room);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        #region 属性

        /// <summary>
        /// The properties below expose the private fields to the state objects and the UI. Their
        /// setters store values without checks.
        /// </summary>
        public ulong CurrBankerId
        {
            get { return mBankerId; }
            set { mBankerId = value; }
        }

        public ulong CurrActionUser
        {
            get { return mCurActionUser; }
            set { mCurActionUser = value; }
        }

        public uint CurrSendCard
        {
            get { return mCurSendCard; }
            set { mCurSendCard = value; }
        }

        public ulong CurrRoomId
        {
            get { return mRoomId; }
            set { mRoomId = value; }
        }

        public uint CurrUserWIK
        {
            get { return mUserWIK; }
            set { mUserWIK = value; }
        }

        public uint CurrFlowerBarCount
        {
            get { return mFlowerBarCount; }
            set { mFlowerBarCount = value; }
        }

        public ulong CurrFlowerSubMoneyID
        {
            get { return mFlowerSubMoneyID; }
            set { mFlowerSubMoneyID = value; }
        }

        /// <summary>
        /// Updated through a minimum in most paths, so it normally only decreases during a hand.
        /// </summary>
        public uint CurrSurplusCount
        {
            get { return mCurSurplusCount; }
            set { mCurSurplusCount = value; }
        }

        /// <summary>
        /// Backed by mBaseFlowerCount, the same field RefreshBaseFlowerCount writes.
        /// </summary>
        public int CurrFlowerCount
        {
            get { return mBaseFlowerCount; }
            set { mBaseFlowerCount = value; }
        }

        public uint CurrLeiBaoTaCount
        {
            get { return mLeiBaoTaCount; }
            set { mLeiBaoTaCount = value; }
        }

        public bool CurrActiveExit
        {
            get { return mActiveExit; }
            set { mActiveExit = value; }
        }

        public List<uint> CurrDicelist
        {
            get { return mDicelist; }
            set { mDicelist = value; }
        }

        public List<uint> CurrGangCardlist
        {
            get { return mGangCardlist; }
            set { mGangCardlist = value; }
        }

        public List<ulong> CurrPIDlist
        {
            get { return mPlayerIDlist; }
            set { mPlayerIDlist = value; }
        }

        public MsgShowDownCount CurrShowDownData
        {
            get { return mShowDownList; }
            set { mShowDownList = value; }
        }

        public MsgInt CurrLeaveData
        {
            get { return mLeaveGameData; }
            set { mLeaveGameData = value; }
        }

        public MsgCardData CurrBarCard
        {
            get { return mCurBarCard; }
            set { mCurBarCard = value; }
        }

        public MsgCardData CurrTouchCard
        {
            get { return mCurTouchCard; }
            set { mCurTouchCard = value; }
        }

        public MsgCardData CurrZuanCard
        {
            get { return mCurZuanCard; }
            set { mCurZuanCard = value; }
        }

        public MsgCardData CurrSZJCard
        {
            get { return mCurSZJCard; }
            set { mCurSZJCard = value; }
        }
        public MsgCardData CurrSXFCard
        {
            get { return mCurSXFCard; }
            set { mCurSXFCard = value; }
        }

        /// <summary>
        /// The hui pi card as sent by the server; CurrHuiCard is derived from it.
        /// </summary>
        public uint CurrHuiPiCard
        {
            get { return mHuiErPiData; }
            set { mHuiErPiData = value; }
        }

        /// <summary>
        /// Filled by InitRoomData from GetHuiErCard and reset to 0 by both clear methods.
        /// </summary>
        public uint CurrHuiCard
        {
            get { return mHuiErData; }
            set { mHuiErData = value; }
        }

        public uint CurrGameCircle
        {
            get { return mGameCircle; }
            set { mGameCircle = value; }
        }

        /// <summary>
        /// Replaced by each out-card message. RevcUserChoice then edits the card field of the same
        /// object.
        /// </summary>
        public MsgOutCard CurrOutCard
        {
            get { return mCurOutCard; }
            set { mCurOutCard = value; }
        }

        public MsgMendFlower CurrMendFlower
        {
            get { return mMendFlower; }
            set { mMendFlower = value; }
        }

        /// <summary>
        /// Raw bitmask of reached states; see AddExecState for the bit layout.
        /// </summary>
        public uint CurrExecState
        {
            get { return mExecState; }
            set { mExecState = value; }
        }

        public uint CurrGameCount
        {
            get { return mGameCount; }
            set { mGameCount = value; }
        }

        public MsgCardData CurrEatCard
        {
            get { return mCurEatCard; }
            set { mCurEatCard = value; }
        }

        /// <summary>
        /// Returns the live player list, so callers change the scene's own players.
        /// </summary>
        public List<MahJongPlayer> CurrRoleList
        {
            get { return mPlayer; }
        }

        public PlayerData CurrPlayerData
        {
            get { return mPlayerData; }
        }

        public List<MsgMahJongPlayer> CurrMsgPlayer
        {
            get { return mMsgMagJongPlayer; }
            set { mMsgMagJongPlayer = value; }
        }

        public MsgMahJongPrivateRoom CurrMsgPrivateRoom
        {
            get { return mMsgMahJongPrivateRoom; }
            set { mMsgMahJongPrivateRoom = value; }
        }

        /// <summary>
        /// The last drawn card of any player, unlike CurrSendCard, which is kept only for the local
        /// player.
        /// </summary>
        public uint AholdCard
        {
            get { return mAholdCard; }
            set { mAholdCard = value; }
        }

        #endregion 属性

        private uint mUserWIK;

        private int mBaseFlowerCount;

        private uint mCurSendCard;

        private uint mLeiBaoTaCount;

        private ulong mCurActionUser;

        private uint mFlowerBarCount;

        private ulong mFlowerSubMoneyID;

        /// <summary>
        /// Starting value before the first reset. Both clear methods set it to 136.
        /// </summary>
        private uint mCurSurplusCount = 91;

        private ulong mRoomId;

        private ulong mBankerId;

        private List<uint> mDicelist = new List<uint>();

        private List<uint> mGangCardlist = new List<uint>();

        /// <summary>
        /// Player ids in seat order. RefreshSeats gives each player its index here.
        /// </summary>
        private List<ulong> mPlayerIDlist = new List<ulong>();

        private MsgMahJongPrivateRoom mMsgMahJongPrivateRoom;

        /// <summary>
        /// Public so state objects and UI can reach the machine. It is null until OnLoad runs.
        /// </summary>
        public MahJongStateMachine mFSM;

        private MahJongModule mMahJongModule;

        private PrivateRoomModule mPrivateRoomModule;

        private PlayerData mPlayerData;

        private uint mHuiErPiData;

        private uint mHuiErData;

        private uint mGameCircle;

        private MsgShowDownCount mShowDownList;

        private MsgCardData mCurBarCard;

        private MsgCardData mCurTouchCard;

        private MsgCardData mCurZuanCard;

        private MsgCardData mCurSZJCard;
        private MsgCardData mCurSXFCard;

        private MsgInt mLeaveGameData;

        private MsgMendFlower mMendFlower;

        private bool mActiveExit;

        /// <summary>
        /// All known players of the table, each found by id through GetRolePlayer.
        /// </summary>
        private List<MahJongPlayer> mPlayer = new List<MahJongPlayer>();

        /// <summary>
        /// Created up front so handlers can clear its amerce list before any out-card message has
        /// arrived.
        /// </summary>
        private MsgOutCard mCurOutCard = new MsgOutCard();

        private List<MsgMahJongPlayer> mMsgMagJongPlayer = new List<MsgMahJongPlayer>();

        /// <summary>
        /// One bit per TMahJongState already passed in this hand, written by AddExecState and read
        /// by IsExecState.
        /// </summary>
        private uint mExecState;

        private MahJongRobotAI mRobotAI;

        private uint mGameCount;

        private MsgCardData mCurEatCard;

        private uint mAholdCard;
    }
}
