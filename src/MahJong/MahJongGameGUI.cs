/*
 * Draws the mahjong table from notifications. OnLoad subscribes one handler per MJ_ message name,
 * and OnRelease removes the same set. Handlers read the table state from the scene and its
 * players, and look at Content only where noted. The four Seats sit in mSeatslist as bottom,
 * right, top, left, and NotifiBindSeats fills them by walking GetNextSeats from the player's own
 * seat. mLiveOutCard links the discard and meld handlers: only while it is set can a meld take the
 * card back out of the discarder's river.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 麻将牌桌界面：四个座位、工具栏、中心提示、色子和操作栏。
    /// 场景和状态发通知，这里按通知刷新座位。
    /// </summary>
    public class MahJongGameGUI : BaseUI
    {
        public Toolslist mToolslist;
        public SeatsBottom mSeatsBottom;
        public SeatsRight mSeatsRight;
        public SeatsTop mSeatsTop;
        public SeatsLeft mSeatsLeft;
        public CenterHint mCenterHint;
        public DiceAnimation mDiceAnimation;
        public UserChoice mUserChoice;
        public UserCardGroup mUserCardGroup;
        public UserGuoBaiLao mUserGuoBaiLao;

        /// <summary>
        /// Order is bottom, right, top, left; every loop walks seats in this order, and dealing
        /// numbers the occupied seats by it.
        /// </summary>
        private List<Seats> mSeatslist = new List<Seats>();
        /// <summary>
        /// Null when the current scene isn't a MahJongGameScenes; OnLoad then returns before
        /// subscribing anything or calling base.OnLoad.
        /// </summary>
        private MahJongGameScenes mGameScenes;
        /// <summary>
        /// The player's own data; its PID picks the bottom seat in NotifiBindSeats.
        /// </summary>
        private PlayerData mPlayerData;
        /// <summary>
        /// 刚打出的牌还能被吃碰杠；有人摸牌以后就不能了
        /// </summary>
        private bool mLiveOutCard = false;

        /// <summary>
        /// UIManager's lookup by reported type finds this UI under MahJongPrivateGameGUI even when
        /// it was opened under another type.
        /// </summary>
        public override EnumUIType GetUIType()
        {
            return EnumUIType.MahJongPrivateGameGUI;
        }

        protected override void OnLoad()
        {
            mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (mGameScenes == null)
            {
                return;
            }
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();

            // 本家、下家、对家、上家：和座位号递增（出牌）的方向一致
            mSeatslist.Add(mSeatsBottom);
            mSeatslist.Add(mSeatsRight);
            mSeatslist.Add(mSeatsTop);
            mSeatslist.Add(mSeatsLeft);

            // Each name added here has a matching RemoveNotification in OnRelease. Removal matches
            // because method-group delegates for the same method on the same object compare equal,
            // so a new message needs both lines.
            MessageController.Instance.AddNotification("MJ_RT_DA", NotifiResetData);
            MessageController.Instance.AddNotification("MJ_BD_SS", NotifiBindSeats);
            MessageController.Instance.AddNotification("MJ_SS_HD", NotifiShowStateHead);
            MessageController.Instance.AddNotification("MJ_ST_GI", NotifiSimulateGUI);
            MessageController.Instance.AddNotification("MJ_SS_GE", NotifiStartGame);
            MessageController.Instance.AddNotification("MJ_DS_TN", NotifiDiceStart);
            MessageController.Instance.AddNotification("MJ_BK_ET", NotifiBankerEffect);
            MessageController.Instance.AddNotification("MJ_SF_BD", NotifiSendFirstBrand);
            MessageController.Instance.AddNotification("MJ_SC_FH", NotifiSendCardFinish);
            MessageController.Instance.AddNotification("MJ_AN_RA", NotifiActionUser);
            MessageController.Instance.AddNotification("MJ_SW_OC", NotifiShowOutCard);
            MessageController.Instance.AddNotification("MJ_UU_CE", NotifiShowUserChoice);
            MessageController.Instance.AddNotification("MJ_HU_CE", NotifiHideUserChoice);
            MessageController.Instance.AddNotification("MJ_SW_CP", NotifiShowCardGroup);
            MessageController.Instance.AddNotification("MJ_SW_GBL", NotifiShowGuoBaiLao);
            MessageController.Instance.AddNotification("MJ_DE_GBL", NotifiHideGuoBaiLao);
            MessageController.Instance.AddNotification("MJ_UT_CD", NotifiTouchCard);
            MessageController.Instance.AddNotification("MJ_UB_CD", NotifiBarCard);
            MessageController.Instance.AddNotification("MJ_UB_EC", NotifiEatCard);
            MessageController.Instance.AddNotification("MJ_UZ_CD", NotifiZuanCard);
            MessageController.Instance.AddNotification("MJ_SZJ_CD", NotifiSanZhiJianCard);
            MessageController.Instance.AddNotification("MJ_SXF_CD", NotifiSiXiFengCard);
            MessageController.Instance.AddNotification("MJ_UB_ET", NotifiGangMoney);
            MessageController.Instance.AddNotification("MJ_TG_ET", NotifiListen);
            MessageController.Instance.AddNotification("MJ_MD_ET", NotifiHandMendFlower);
            MessageController.Instance.AddNotification("MJ_AF_ET", NotifiAholdMendFlower);
            MessageController.Instance.AddNotification("MJ_SHOW_CS", NotifiShowCathState);
            MessageController.Instance.AddNotification("MJ_RF_RS", NotifiRefreshOnlineState);
            MessageController.Instance.AddNotification("MJ_RH_TM", NotifiRefreshTime);
            MessageController.Instance.AddNotification("MJ_SW_DN", NotifiShowDown);

            // The choice, card-group and pass panels start hidden and come up only through their
            // notifications.
            mUserChoice.gameObject.SetActive(false);
            mUserCardGroup.HideCardState();
            mUserGuoBaiLao.gameObject.SetActive(false);
            mToolslist.OnLoad();
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            // mToolslist.OnLoad only ran when a game scene was found, so its release is guarded by
            // the same test.
            if (mGameScenes != null)
            {
                mToolslist.OnRelease();
            }
            // Removing a handler that was never added does nothing, so these lines are harmless
            // even after an early return from OnLoad.
            MessageController.Instance.RemoveNotification("MJ_RT_DA", NotifiResetData);
            MessageController.Instance.RemoveNotification("MJ_BD_SS", NotifiBindSeats);
            MessageController.Instance.RemoveNotification("MJ_SS_HD", NotifiShowStateHead);
            MessageController.Instance.RemoveNotification("MJ_ST_GI", NotifiSimulateGUI);
            MessageController.Instance.RemoveNotification("MJ_SS_GE", NotifiStartGame);
            MessageController.Instance.RemoveNotification("MJ_DS_TN", NotifiDiceStart);
            MessageController.Instance.RemoveNotification("MJ_BK_ET", NotifiBankerEffect);
            MessageController.Instance.RemoveNotification("MJ_SF_BD", NotifiSendFirstBrand);
            MessageController.Instance.RemoveNotification("MJ_SC_FH", NotifiSendCardFinish);
            MessageController.Instance.RemoveNotification("MJ_AN_RA", NotifiActionUser);
            MessageController.Instance.RemoveNotification("MJ_SW_OC", NotifiShowOutCard);
            MessageController.Instance.RemoveNotification("MJ_UU_CE", NotifiShowUserChoice);
            MessageController.Instance.RemoveNotification("MJ_HU_CE", NotifiHideUserChoice);
            MessageController.Instance.RemoveNotification("MJ_SW_CP", NotifiShowCardGroup);
            MessageController.Instance.RemoveNotification("MJ_SW_GBL", NotifiShowGuoBaiLao);
            MessageController.Instance.RemoveNotification("MJ_DE_GBL", NotifiHideGuoBaiLao);
            MessageController.Instance.RemoveNotification("MJ_UT_CD", NotifiTouchCard);
            MessageController.Instance.RemoveNotification("MJ_UB_CD", NotifiBarCard);
            MessageController.Instance.RemoveNotification("MJ_UB_EC", NotifiEatCard);
            MessageController.Instance.RemoveNotification("MJ_UZ_CD", NotifiZuanCard);
            MessageController.Instance.RemoveNotification("MJ_SZJ_CD", NotifiSanZhiJianCard);
            MessageController.Instance.RemoveNotification("MJ_SXF_CD", NotifiSiXiFengCard);
            MessageController.Instance.RemoveNotification("MJ_UB_ET", NotifiGangMoney);
            MessageController.Instance.RemoveNotification("MJ_TG_ET", NotifiListen);
            MessageController.Instance.RemoveNotification("MJ_MD_ET", NotifiHandMendFlower);
            MessageController.Instance.RemoveNotification("MJ_AF_ET", NotifiAholdMendFlower);
            MessageController.Instance.RemoveNotification("MJ_SHOW_CS", NotifiShowCathState);
            MessageController.Instance.RemoveNotification("MJ_RF_RS", NotifiRefreshOnlineState);
            MessageController.Instance.RemoveNotification("MJ_RH_TM", NotifiRefreshTime);
            MessageController.Instance.RemoveNotification("MJ_SW_DN", NotifiShowDown);
            base.OnRelease();
        }

        #region 座位

        Seats GetSeats(ulong roleId)
        {
            // Role ID 0 matches no seat, not even a seat whose BindRoleId is still 0.
            if (roleId == 0)
            {
                return null;
            }
            // Returns null when no seat is bound to the role.
            return mSeatslist.Find(x => x != null && x.BindRoleId == roleId);
        }

        /// <summary>
        /// 按数据重摆一个座位的手牌：本家按排好的手牌；别人 3n+2 张时亮出干牌
        /// </summary>
        void RefreshSeatHand(Seats seats, MahJongPlayer player)
        {
            // The bottom seat lays out the real HandCard list and resyncs HandNum from it; other
            // seats have only the HandNum count that these handlers maintain.
            if (seats == mSeatsBottom)
            {
                mSeatsBottom.RefreshHandCard();
                player.HandNum = player.HandCard.Count;
                return;
            }
            seats.RefreshHandCard();
            // For other seats the ahold card is shown only when CheckCardNormal accepts HandNum;
            // otherwise its current state is left as it is.
            if (MahJongGlobal.CheckCardNormal(player.HandNum))
            {
                seats.ShowAholdCardState(true);
            }
        }

        // 重新生成手牌实例（本家的点选列表跟着换）
        void RebuildHandCard(Seats seats)
        {
            if (seats == mSeatsBottom)
            {
                // The bottom seat's PickItem is released before its hand instances are destroyed
                // and recreated; other seats go straight to rebuilding.
                PickItem pickItem = mSeatsBottom.GetComponent<PickItem>();
                if (null != pickItem)
                {
                    pickItem.ReleasePickItem();
                }
            }
            seats.DestroyHandCardList();
            seats.CreateHandCardInsetance();
        }

        void RefreshMoney()
        {
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                // Empty seats are skipped, not hidden, so their money labels keep whatever state
                // they had.
                if (null == seats || null == mGameScenes.GetRolePlayer(seats.BindRoleId))
                {
                    continue;
                }
                seats.ShowStateMoney(true);
            }
        }

        void FlashActionSeats(TMahJongState state)
        {
            // Flashing needs the acting player to be seated; the timer is refreshed for the given
            // state either way.
            Seats seats = GetSeats(mGameScenes.CurrActionUser);
            if (null != seats)
            {
                mCenterHint.BeginFlash(seats.BindSeats);
            }
            mCenterHint.RefreshTime(state);
        }

        #endregion

        #region Notification

        /// <summary>
        /// 清桌。Content 为 true 时头像回到等待的位置
        /// </summary>
        void NotifiResetData(Notification notify)
        {
            // Content that isn't a bool, null included, counts as false.
            bool state = notify.Content is bool && (bool)notify.Content;
            // The bottom PickItem is released once, before any seat is reset.
            PickItem pickItem = mSeatsBottom.GetComponent<PickItem>();
            if (null != pickItem)
            {
                pickItem.ReleasePickItem();
            }
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                if (null == seats)
                {
                    continue;
                }
                seats.ResetData(state);
                seats.ResetRiverCard(false);
                seats.ResetShowDownCard(false);
                // The meld slot counter goes back to 0 and every slot is hidden, skipping null
                // slots.
                seats.TouchOrBarIDX = 0;
                for (int j = 0; j < seats.mTouchOrBar.Length; j++)
                {
                    if (null != seats.mTouchOrBar[j])
                    {
                        seats.mTouchOrBar[j].RefreshCardState(false);
                    }
                }
                seats.ResetHandPos();
                seats.ShowStateMask(false);
            }
            // Cleared so that a meld in the next round can't remove a discard left over from this
            // one.
            mLiveOutCard = false;
            mUserChoice.gameObject.SetActive(false);
            mUserCardGroup.HideCardState();
            mUserGuoBaiLao.gameObject.SetActive(false);
            mCenterHint.EndFlash();
            mCenterHint.ShowTimeState(false);
            mToolslist.ResetToolsList(false);
            mToolslist.RefreshHuierCard(0, false);
        }

        /// <summary>
        /// 本家坐下面，按座位号往下依次是右、上、左
        /// </summary>
        void NotifiBindSeats(Notification notify)
        {
            // Without the player's own entry nothing is rebound, and the earlier bindings stay.
            MahJongPlayer player = mGameScenes.GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }
            mSeatsBottom.BindRoleId = player.ID;
            mSeatsBottom.BindSeats = MahJongSeats.BOTTOM;

            // Each GetNextSeats call moves one seat on from the last, so right, top and left get
            // the first, second and third seat after the player's own.
            int seats = mGameScenes.GetNextSeats(player.Seats);
            mSeatsRight.BindRoleId = mGameScenes.GetRoleID(seats);
            mSeatsRight.BindSeats = MahJongSeats.RIGHT;

            seats = mGameScenes.GetNextSeats(seats);
            mSeatsTop.BindRoleId = mGameScenes.GetRoleID(seats);
            mSeatsTop.BindSeats = MahJongSeats.TOP;

            seats = mGameScenes.GetNextSeats(seats);
            mSeatsLeft.BindRoleId = mGameScenes.GetRoleID(seats);
            mSeatsLeft.BindSeats = MahJongSeats.LEFT;

            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seat = mSeatslist[i];
                // Seats with no player are skipped, so only seated players get a screen position.
                MahJongPlayer p = mGameScenes.GetRolePlayer(seat.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                // 玩家记下自己在屏幕上的位置（碰杠的箭头、结算的输赢用）
                p.MahJongSeats = seat.BindSeats;
            }
            // Shows the player's own Direction on the tools bar.
            mToolslist.RefreshDirect(player.Direction);
        }

        /// <summary>
        /// 先全部隐藏，再显示有人的座位的头像、名字、钱；新进来的人播一次音效
        /// </summary>
        void NotifiShowStateHead(Notification notify)
        {
            // Content other than a bool counts as false, which leaves every head hidden.
            bool state = notify.Content is bool && (bool)notify.Content;
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                // Hiding every head first keeps a seat hidden once its player has left, since the
                // next loop skips seats with no player.
                mSeatslist[i].ShowStateHead(false);
            }
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                MahJongPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                seats.ShowStateHead(state);
                seats.ShowStateName(state);
                seats.ShowStateMoney(state);
                if (p.IsNewRole())
                {
                    // 10002022 / 1000 = 10002, which isn't the background kind, so AudioManager
                    // records it as an effect, and only while effects are on.
                    AudioManager.Instance.PlayGameAudio(10002022);
                    p.State &= ~8;
                }
            }
            // The special button shows only while the game hasn't started.
            mToolslist.RefreshSpecialButton(!mGameScenes.IsStartGame());
        }

        /// <summary>
        /// 重连或中途进来：按快照把每个座位的手牌、牌河、碰杠直接摆好
        /// </summary>
        void NotifiSimulateGUI(Notification notify)
        {
            // These handlers are called directly, so other observers of MJ_BD_SS and MJ_SS_HD are
            // not notified; the null notification is fine because NotifiBindSeats never reads it.
            NotifiBindSeats(null);
            NotifiShowStateHead(new Notification("MJ_SS_HD", this, true));
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                MahJongPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                seats.SimulationMoveHead();
                RebuildHandCard(seats);
                // The river is cleared first and then every river card in the player's data is
                // added back in order, so repeated snapshots don't stack cards.
                seats.ResetRiverCard(false);
                for (int j = 0; j < p.RiverCard.Count; j++)
                {
                    seats.AddRiverCard(p.RiverCard[j].card, (uint)seats.mRiverCardList.Length);
                }
                // Melds come from WeaveCard, and the hand is placed after them.
                seats.SimulateTouchOrBarCard(p.WeaveCard);
                RefreshSeatHand(seats, p);
                // Only the banker's seat gets the mask; the others have it cleared.
                seats.ShowStateMask(p.ID == mGameScenes.CurrBankerId);
                seats.RoleInfo.RefreshFlowerCount(p.FlowerNum);
            }
            // Matches the tool state NotifiStartGame sets, since a snapshot arrives with the game
            // already started.
            mToolslist.RefreshSpecialButton(false);
            mToolslist.RefreshRoomNumber(false);
            mToolslist.RefreshRoomInfo();
            mToolslist.RefreshSurplusCount(mGameScenes.CurrSurplusCount);
            mToolslist.RefreshHuierCard(mGameScenes.CurrHuiCard, false);
            // With no FSM state, the flash and timer are left as they are.
            if (null != mGameScenes.mFSM.State)
            {
                FlashActionSeats(mGameScenes.mFSM.State.State);
            }
            // MJ_ST_TO goes out with true only after every seat is laid out.
            Notification touch = new Notification("MJ_ST_TO", this, true);
            touch.Send();
        }

        void NotifiStartGame(Notification notify)
        {
            mToolslist.RefreshSpecialButton(false);
            mToolslist.RefreshRoomNumber(false);
            mToolslist.RefreshRoomInfo();
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                if (null == mGameScenes.GetRolePlayer(seats.BindRoleId))
                {
                    continue;
                }
                // Only seats with a player move their head.
                seats.MoveHead();
            }
        }

        void NotifiDiceStart(Notification notify)
        {
            // Content must be a boxed TMahJongState; null is ignored.
            if (notify.Content == null)
            {
                return;
            }
            mDiceAnimation.ShowAnimation((TMahJongState)notify.Content);
        }

        // 色子停下：标出庄家
        void NotifiBankerEffect(Notification notify)
        {
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                if (null == mGameScenes.GetRolePlayer(seats.BindRoleId))
                {
                    continue;
                }
                // Only the banker's mask is shown; empty seats are left as they are.
                seats.ShowStateMask(seats.BindRoleId == mGameScenes.CurrBankerId);
            }
        }

        /// <summary>
        /// 发首牌：每个有人的座位重建手牌并按顺序发牌，发完由本家的 MJ_SC_FH 理牌
        /// </summary>
        void NotifiSendFirstBrand(Notification notify)
        {
            // MJ_ST_TO goes out with false before any hand is rebuilt.
            Notification touch = new Notification("MJ_ST_TO", this, false);
            touch.Send();
            mLiveOutCard = false;
            mToolslist.RefreshSurplusCount(mGameScenes.CurrSurplusCount);
            mToolslist.RefreshHuierCard(mGameScenes.CurrHuiCard, true);
            mToolslist.RefreshRoomNumber(false);
            // Counts occupied seats only: with players at bottom, right and left, the left seat
            // deals with index 2, not 3.
            int index = 0;
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                MahJongPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                seats.ResetHandPos();
                RebuildHandCard(seats);
                seats.ShowAholdCardState(false);
                seats.ShowStateMask(p.ID == mGameScenes.CurrBankerId);
                seats.SendHandCard(index++);
            }
        }

        // 发完牌：本家理牌，别人摆好手牌
        void NotifiSendCardFinish(Notification notify)
        {
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                MahJongPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                if (seats == mSeatsBottom)
                {
                    // The bottom seat arranges its hand from the scene and skips RefreshSeatHand,
                    // so its HandNum is not resynced here.
                    mSeatsBottom.ArrangeHandCard(mGameScenes);
                    continue;
                }
                RefreshSeatHand(seats, p);
            }
            // Once dealing is done, the timer restarts in the inter-action state.
            FlashActionSeats(TMahJongState.EM_MAHJONG_STATE_INTER_ACTION);
        }

        /// <summary>
        /// 轮到某人：手里 3n+1 张说明摸了一张（本家摸到的牌放到干牌上）；本家有可选操作时显示选择栏
        /// </summary>
        void NotifiActionUser(Notification notify)
        {
            mLiveOutCard = false;
            // The acting player comes from the scene, not from the notification.
            ulong id = mGameScenes.CurrActionUser;
            MahJongPlayer p = mGameScenes.GetRolePlayer(id);
            Seats seats = GetSeats(id);
            if (p == null || seats == null)
            {
                return;
            }
            if (seats == mSeatsBottom)
            {
                // A count of the form 3n+1 means the draw isn't in the hand yet: 13 % 3 = 1, so
                // the drawn card is added to make 14 and shown in the ahold slot. With
                // CurrSendCard at 0, nothing is added.
                if (p.HandCard.Count % 3 == 1 && mGameScenes.CurrSendCard != 0)
                {
                    p.AddHandCard(mGameScenes.CurrSendCard);
                    mSeatsBottom.ShowAholdCard(mGameScenes.CurrSendCard);
                }
                // HandNum follows HandCard in both cases.
                p.HandNum = p.HandCard.Count;
            }
            else if (p.HandNum % 3 == 1)
            {
                // For other seats only the count changes: 13 becomes 14, and the ahold slot is
                // shown with 0 instead of a card value.
                p.HandNum++;
                seats.ShowAholdCard(0);
            }

            // The choice bar opens only for the bottom seat with a nonzero CurrUserWIK; every
            // other turn hides it.
            if (seats == mSeatsBottom && mGameScenes.CurrUserWIK != 0)
            {
                NotifiShowUserChoice(notify);
            }
            else
            {
                mUserChoice.gameObject.SetActive(false);
            }
            mToolslist.RefreshSurplusCount(mGameScenes.CurrSurplusCount);
            FlashActionSeats(TMahJongState.EM_MAHJONG_STATE_INTER_ACTION);
        }

        /// <summary>
        /// 出牌：牌进牌河，本家的手牌让出空位把摸到的牌插进去
        /// </summary>
        void NotifiShowOutCard(Notification notify)
        {
            // The discard comes from CurrOutCard, and the panels are hidden before the player
            // check, so they close even when the discarder isn't seated.
            MsgOutCard outCard = mGameScenes.CurrOutCard;
            MahJongPlayer p = mGameScenes.GetRolePlayer(outCard.id);
            Seats seats = GetSeats(outCard.id);
            mUserChoice.gameObject.SetActive(false);
            mUserGuoBaiLao.gameObject.SetActive(false);
            if (p == null || seats == null)
            {
                return;
            }
            // Set only for a seated discarder; ShowWeave needs it to take the card back from the
            // river.
            mLiveOutCard = true;
            p.AddRiverCard(outCard.card);
            // The count drops for every seat; the bottom seat then resyncs it from HandCard once
            // the card is removed.
            p.HandNum--;
            seats.AddRiverCard(outCard.card, (uint)seats.mRiverCardList.Length);
            if (seats == mSeatsBottom)
            {
                p.RemoveHandCard(outCard.card);
                p.HandNum = p.HandCard.Count;
                // When HandOutCard returns true, the insertion effect takes over and MJ_ST_TO
                // isn't sent here; otherwise the hand is laid out again and MJ_ST_TO goes out with
                // true at once.
                if (mSeatsBottom.HandOutCard())
                {
                    mSeatsBottom.StartInsertHandEffect();
                }
                else
                {
                    mSeatsBottom.RefreshHandCard();
                    Notification touch = new Notification("MJ_ST_TO", this, true);
                    touch.Send();
                }
            }
            else
            {
                // Other seats drop one card and are laid out again from the lowered HandNum.
                seats.HandOutCard();
                RefreshSeatHand(seats, p);
            }
            RefreshMoney();
            // The timer switches to the out-card state.
            mCenterHint.RefreshTime(TMahJongState.EM_MAHJONG_STATE_OUT_CARD);
        }

        void NotifiShowUserChoice(Notification notify)
        {
            // A zero CurrUserWIK hides the bar even when a caller asked to show it.
            if (mGameScenes.CurrUserWIK == 0)
            {
                mUserChoice.gameObject.SetActive(false);
                return;
            }
            mUserChoice.gameObject.SetActive(true);
            mUserChoice.ShowUserChoice(mGameScenes.CurrUserWIK);
        }

        void NotifiHideUserChoice(Notification notify)
        {
            mUserChoice.gameObject.SetActive(false);
        }

        // Content 是吃的掩码；null 时是多张可杠的牌
        void NotifiShowCardGroup(Notification notify)
        {
            // Null Content shows the gang choices; otherwise Content must be a boxed uint eat
            // mask.
            if (notify.Content == null)
            {
                mUserCardGroup.ShowCardState();
                return;
            }
            mUserCardGroup.ShowEatCardState((uint)notify.Content);
        }

        void NotifiShowGuoBaiLao(Notification notify)
        {
            // Content of any other type is ignored, and the panel stays as it was.
            MsgOutCard send = notify.Content as MsgOutCard;
            if (send == null)
            {
                return;
            }
            mUserGuoBaiLao.gameObject.SetActive(true);
            mUserGuoBaiLao.ShowGuoBaiLao(send);
        }

        void NotifiHideGuoBaiLao(Notification notify)
        {
            mUserGuoBaiLao.gameObject.SetActive(false);
        }

        void NotifiTouchCard(Notification notify)
        {
            // NotifiTouchCard and NotifiEatCard pass true, so the bottom seat then shows its last
            // hand card in the ahold slot; the other four meld handlers pass false, and the whole
            // hand is laid out again.
            ShowWeave(notify.Content as MsgCardData, true, (s, d) =>
            {
                // Each meld handler hands ShowWeave one lambda that lays out the meld on the
                // acting seat, plays its sound and starts its effect.
                s.ShowTouchCard(d);
                s.PlayTouchOrBarErCiSound(d);
                s.MaJongPengEffect.PlaySpineEffect();
            });
        }

        void NotifiBarCard(Notification notify)
        {
            ShowWeave(notify.Content as MsgCardData, false, (s, d) =>
            {
                s.ShowBarCard(d);
                s.PlayTouchOrBarErCiSound(d);
                s.MaJongGangEffect.PlaySpineEffect();
            });
        }

        void NotifiEatCard(Notification notify)
        {
            ShowWeave(notify.Content as MsgCardData, true, (s, d) =>
            {
                s.ShowEatCard(d);
                s.PlayTouchOrBarErCiSound(d);
                s.MaJongEatEffect.PlaySpineEffect();
            });
        }

        void NotifiZuanCard(Notification notify)
        {
            ShowWeave(notify.Content as MsgCardData, false, (s, d) =>
            {
                s.ShowZuanCard(d);
                s.PlayZuanCardSound();
                s.MaJongZuanEffect.PlaySpineEffect();
            });
        }

        void NotifiSanZhiJianCard(Notification notify)
        {
            ShowWeave(notify.Content as MsgCardData, false, (s, d) =>
            {
                s.ShowSanZhiJianCard(d);
                s.PlaySZJCardSound();
                s.MaJongSZJEffect.PlaySpineEffect();
            });
        }

        void NotifiSiXiFengCard(Notification notify)
        {
            ShowWeave(notify.Content as MsgCardData, false, (s, d) =>
            {
                s.ShowSiXiFengCard(d);
                s.PlaySXFCardSound();
                s.MaJongSXFEffect.PlaySpineEffect();
            });
        }

        /// <summary>
        /// 吃碰杠：拿了刚打出的牌就从出牌人的牌河去掉；吃碰之后直接出牌（最后一张放在干牌上），
        /// 杠之后还要补一张，手牌全部摆好
        /// </summary>
        void ShowWeave(MsgCardData data, bool outNext, System.Action<Seats, MsgCardData> show)
        {
            // The panels close even when the data turns out to be null.
            mUserChoice.gameObject.SetActive(false);
            mUserCardGroup.HideCardState();
            if (data == null)
            {
                return;
            }
            // The taker is CurrActionUser, not an ID taken from the data.
            ulong id = mGameScenes.CurrActionUser;
            MahJongPlayer p = mGameScenes.GetRolePlayer(id);
            Seats seats = GetSeats(id);
            if (p == null || seats == null)
            {
                return;
            }
            MsgOutCard outCard = mGameScenes.CurrOutCard;
            // Worked case: A discards, which sets mLiveOutCard; B then melds with tarid A, so the
            // card leaves A's river. A meld with tarid equal to the taker, or one made after a
            // turn change cleared the flag, leaves every river alone.
            if (mLiveOutCard && data.tarid != id && data.tarid == outCard.id)
            {
                MahJongPlayer target = mGameScenes.GetRolePlayer(outCard.id);
                Seats targetSeats = GetSeats(outCard.id);
                // The river sprite is removed only when the card was found in the data, which
                // keeps the river UI and the data in step.
                if (target != null && target.RemoveRiverCard(outCard.card) && targetSeats != null)
                {
                    targetSeats.RemoveRiverCard(outCard.card);
                }
            }
            // Cleared in every case, so the same discard can't be taken twice.
            mLiveOutCard = false;

            show(seats, data);
            if (seats == mSeatsBottom)
            {
                // With outNext set and cards left, the hand is laid out for a discard and the last
                // HandCard entry is shown in the ahold slot; otherwise the whole hand is laid out
                // again.
                if (outNext && p.HandCard.Count > 0)
                {
                    mSeatsBottom.RefreshTouchHandCard();
                    mSeatsBottom.ShowAholdCard(p.HandCard[p.HandCard.Count - 1].card);
                }
                else
                {
                    mSeatsBottom.RefreshHandCard();
                }
                // HandNum resyncs from HandCard after the meld.
                p.HandNum = p.HandCard.Count;
            }
            else
            {
                RefreshSeatHand(seats, p);
            }
            RefreshMoney();
            FlashActionSeats(TMahJongState.EM_MAHJONG_STATE_INTER_ACTION);
        }

        // 杠钱
        void NotifiGangMoney(Notification notify)
        {
            // The gang comes from CurrBarCard, not from Content, and its srcid seat plays the
            // effect; money refreshes even when there is no gang.
            MsgCardData data = mGameScenes.CurrBarCard;
            Seats seats = data == null ? null : GetSeats(data.srcid);
            if (null != seats)
            {
                seats.MaJongGangEffect.PlaySpineEffect();
            }
            RefreshMoney();
        }

        void NotifiListen(Notification notify)
        {
            MsgListen listen = notify.Content as MsgListen;
            // Content must be a MsgListen; anything else, or an ID with no seat, does nothing.
            Seats seats = listen == null ? null : GetSeats(listen.id);
            if (null == seats)
            {
                return;
            }
            seats.MahJongListenEffect.PlaySpineEffect();
        }

        void NotifiHandMendFlower(Notification notify)
        {
            // Both flower handlers act on CurrActionUser.
            MahJongPlayer p = mGameScenes.GetRolePlayer(mGameScenes.CurrActionUser);
            Seats seats = GetSeats(mGameScenes.CurrActionUser);
            if (p == null || seats == null)
            {
                return;
            }
            seats.MahJongHandMendFlower.PlaySpineEffect();
            seats.RoleInfo.RefreshFlowerCount(p.FlowerNum);
            mToolslist.RefreshSurplusCount(mGameScenes.CurrSurplusCount);
        }

        // 摸到花牌：去掉干牌上的花牌
        void NotifiAholdMendFlower(Notification notify)
        {
            MahJongPlayer p = mGameScenes.GetRolePlayer(mGameScenes.CurrActionUser);
            Seats seats = GetSeats(mGameScenes.CurrActionUser);
            if (p == null || seats == null)
            {
                return;
            }
            seats.MahJongAholdMendFlowerEffect.PlaySpineEffect();
            // The flower to remove is the scene's AholdCard.
            seats.ResetAholdFlower(mGameScenes.AholdCard);
            seats.RoleInfo.RefreshFlowerCount(p.FlowerNum);
            mToolslist.RefreshSurplusCount(mGameScenes.CurrSurplusCount);
        }

        void NotifiShowCathState(Notification notify)
        {
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                // Seats without a player are skipped.
                if (null == mGameScenes.GetRolePlayer(seats.BindRoleId))
                {
                    continue;
                }
                seats.ShowCathState(true);
            }
        }

        void NotifiRefreshOnlineState(Notification notify)
        {
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                MahJongPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                if (p == null)
                {
                    continue;
                }
                // Each seated player's online flag is read fresh from the player data.
                seats.RefreshOnlineState(p.IsOnline());
            }
        }

        void NotifiRefreshTime(Notification notify)
        {
            // Content must be a boxed TMahJongState; null is ignored.
            if (notify.Content == null)
            {
                return;
            }
            FlashActionSeats((TMahJongState)notify.Content);
        }

        /// <summary>
        /// 结算：各座位亮出手牌，稍后打开结算界面
        /// </summary>
        void NotifiShowDown(Notification notify)
        {
            // Returns once the settlement UI is open, so the scores below are not added a second
            // time after that.
            if (UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI))
            {
                return;
            }
            // Per-player results come from ShowDownModule.ShowDownlist.
            ShowDownModule showDownModule = ModuleManager.Instance.GetModule<ShowDownModule>();
            mUserChoice.gameObject.SetActive(false);
            mUserCardGroup.HideCardState();
            mUserGuoBaiLao.gameObject.SetActive(false);
            mCenterHint.EndFlash();
            mCenterHint.ShowTimeState(false);
            // MJ_ST_TO goes out with false before the hands are shown.
            Notification touch = new Notification("MJ_ST_TO", this, false);
            touch.Send();
            for (int i = 0; i < mSeatslist.Count; i++)
            {
                Seats seats = mSeatslist[i];
                // Seats with no matching result or no GamePlayer are skipped. For a seat that has
                // both, money of 100 with a result of -20 and a pack_score of 5 ends at 85.
                MsgShowDown showDown = showDownModule.ShowDownlist.Find(x => x.roleid == seats.BindRoleId);
                if (null == showDown || null == seats.GamePlayer)
                {
                    continue;
                }
                // 本局输赢加进总分（下一局的快照才会再带总分）
                seats.GamePlayer.PlayerInfo.money += showDown.money + showDown.pack_score;
                seats.RefreshShowDownCard(showDown, true);
                // A nonzero hu_card plays the hu effect on that seat.
                if (showDown.hu_card != 0)
                {
                    seats.MahJongHuEffect.PlaySpineEffect();
                }
            }
            // Money labels are refreshed after all the sums have been added.
            RefreshMoney();
            StartCoroutine(WaitOpenShowDownGUI());
        }

        // 留一点时间看牌再打开结算
        IEnumerator WaitOpenShowDownGUI()
        {
            yield return new WaitForSeconds(1.5f);
            // If the scene changed during the wait, the settlement UI is not opened.
            if (Game.Instance.CurScene != mGameScenes)
            {
                yield break;
            }
            UIManager.GetInstance().OpenUI(EnumUIType.ShowDownGUI);
        }

        #endregion
    }
}
