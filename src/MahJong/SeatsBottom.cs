/*
 * Drives the local player's hand at the bottom seat: dealing face sprites, laying the sorted hand
 * out in slots, flying a played card from its slot to the river, and sliding the other cards and
 * the drawn ("ahold") card into the gap. A play runs HandOutCard, then StartInsertHandEffect picks
 * the insert slot, and HandCardMove chooses a left shift, a right shift or no shift before
 * CommonAholdCardMove flies the drawn card in. Most paths end in RefreshHandCard, which re-lays
 * the slots from the scene's sorted hand, and then send the "MJ_ST_TO" notification with true;
 * StartOutCard sends it with false. Melds slide the hand parent and restore slot positions when
 * that tween ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using SolnoVia;

namespace MahJong
{
    public class SeatsBottom : Seats
    {
        /// <summary>
        /// Cached PickItem component on this seat's object. The hand slots and the ahold slot are
        /// registered with it for picking.
        /// </summary>
        private PickItem mPickItem;
        private List<HandCardGUI> mFirstHandCardList;
        /// <summary>
        /// Slot the incoming card should land in; -1 means none. StartInsertHandEffect sets it, and
        /// HandCardMove, the shift helpers and CommonAholdCardMove read it, so it must be set
        /// before they run.
        /// </summary>
        private int mInsertIndex = -1;

        /// <summary>
        /// Loads each slot's face sprite from the player's hand but hides it, so the deal coroutine
        /// can reveal the cards in batches; index staggers this seat's deal.
        /// </summary>
        public override void SendHandCard(int index)
        {
            if (GamePlayer == null)
            {
                return;
            }
            List<MahJongCard> HandCard = GamePlayer.HandCard;
            // Stops at whichever is shorter, the hand or the slot list. Null cards or slots are
            // skipped and keep their previous sprite.
            for (int i = 0; i < HandCard.Count; i++)
            {
                if (i >= mHandCardList.Count)
                {
                    break;
                }
                MahJongCard MJCard = HandCard[i];
                if (MJCard == null)
                {
                    continue;
                }
                HandCardGUI HandCardInstance = mHandCardList[i];
                if (null == HandCardInstance)
                {
                    continue;
                }
                HandCardInstance.RefreshZMSprite(MJCard.card);
                HandCardInstance.HideZMSprite();
            }

            // For the banker, the last hand card is also put on the ahold slot and hidden like the
            // others. An empty hand or a null last card returns before the deal coroutine starts.
            if (this.BindRoleId == mGameScenes.CurrBankerId)
            {
                if(HandCard.Count == 0)
                {
                    return;
                }
                MahJongCard tAholdCard = HandCard[HandCard.Count - 1];
                if (tAholdCard == null)
                {
                    return;
                }
                mAholdCard.RefreshZMSprite(tAholdCard.card);
                mAholdCard.HideZMSprite();
            }

            StartCoroutine(ShowHandCardEffect(index));
        }

        public SeatsBottom()
        {

        }

        /// <summary>
        /// Flips every slot and the ahold slot to the back sprite and plays a sound. After 0.5 s,
        /// ShowArrangeHandCardEffect lays the hand out face up in sorted order.
        /// </summary>
        public void ArrangeHandCard(MahJongGameScenes scenes)
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI item = mHandCardList[i];
                if (null == item)
                {
                    continue;
                }
                item.RefreshBMSprite();
            }

            mAholdCard.RefreshBMSprite();
            StartCoroutine(ShowArrangeHandCardEffect());
            AudioManager.Instance.PlayGameAudio(10002031);
        }

        /// <summary>
        /// The 0.5 s wait lets the backs show before RefreshHandCard turns the sorted hand face up.
        /// The "MJ_ST_TO" true notification is sent only after that.
        /// </summary>
        IEnumerator ShowArrangeHandCardEffect()
        {
            yield return new UnityEngine.WaitForSeconds(0.5f);
            RefreshHandCard();
            Notification NF = new Notification("MJ_ST_TO", this, true);
            NF.Send();
        }


        /// <summary>
        /// Sets the show state of slots 0 through count inclusive, returning once i passes the last
        /// slot; null slots are skipped.
        /// </summary>
        public override void ShowHandCardState(int start, int count, bool State)
        {
            for (int i = 0; i <= count; i++)
            {
                // Index MaxHandNum is the ahold position, so it goes to ShowAholdCard instead of
                // being looked up in the slot list.
                if (i == MahJongGlobal.MaxHandNum)
                {
                    ShowAholdCard(0);
                    continue;
                }

                if (i >= mHandCardList.Count)
                {
                    return;
                }

                HandCardGUI HandCardGui = mHandCardList[i];
                if (null == HandCardGui)
                {
                    continue;
                }
                HandCardGui.RefreshCardState(State);
            }
        }

        /// <summary>
        /// Builds the slots only once: a non-empty slot list returns at once. After base creation,
        /// each slot is registered for picking and given its index, and then the ahold slot gets
        /// AholdIndex.
        /// </summary>
        public override void CreateHandCardInsetance()
        {
            if (mHandCardList.Count > 0)
            {
                return;
            }

            base.CreateHandCardInsetance();

            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI item = mHandCardList[i];
                if (null == item)
                {
                    continue;
                }

                // The component is fetched on every pass. If the object has none, the method
                // returns before registering or indexing any slot, including the ahold slot.
                mPickItem = gameObject.GetComponent<PickItem>();
                if (null == mPickItem)
                {
                    return;
                }

                mPickItem.AddPickItem(item.gameObject);
                item.InitHandCardData(i);
            }

            mPickItem = gameObject.GetComponent<PickItem>();
            if (null == mPickItem)
            {
                return;
            }
            mPickItem.AddPickItem(mAholdCard.gameObject);
            mAholdCard.InitHandCardData(MahJongGlobal.AholdIndex);
        }

        /// <summary>
        /// Needs a chosen out card and a player for BindRoleId; if either is missing, nothing
        /// happens. Otherwise it sends "MJ_ST_TO" with false, hides the played slot, then runs the
        /// base step.
        /// </summary>
        public override void StartOutCard()
        {
            if (null == CurOutHand)
            {
                return;
            }
            MahJongPlayer curPlayer = mGameScenes.GetRolePlayer(BindRoleId);
            if(curPlayer == null)
            {
                return;
            }
            Notification NF = new Notification("MJ_ST_TO", this, false);
            NF.Send();

            CurOutHand.RefreshCardState(false);
            base.StartOutCard();
        }

        /// <summary>
        /// Plays the selected card: StartOutCard hides its slot, then the river card is scaled up
        /// and flown from the played slot to the interim point, where PauseShowOutCard takes over.
        /// Returns false if no card is selected or no river card exists; in the second case
        /// StartOutCard has already run.
        /// </summary>
        public override bool HandOutCard()
        {
            CurOutHand = GetCurOutCardInstance();
            if (null == CurOutHand)
            {
                return false;
            }
            StartOutCard();

            RiverCardGUI CurrRiverCard = GetCurrentRiver();
            if (null == CurrRiverCard)
            {
                return false;
            }
            CurrRiverCard.RecordRiverData();

            float playTimes = mMahJongCommonData.transition_scale_times;
            float playTime = mMahJongCommonData.transition_move_time;

            CurrRiverCard.transform.DOScale(playTimes, playTime);
            CurrRiverCard.RefreshCardState(true);
            // Both the played slot and the interim point are converted into the river card's
            // parent space, so the card starts exactly over the slot whatever transforms the two
            // hierarchies have.
            Vector3 temp = CurrRiverCard.transform.parent.InverseTransformPoint(CurOutHand.transform.position);
            Vector3 localFinish = CurrRiverCard.transform.parent.InverseTransformPoint(mInterimTransform.transform.position);
            CurrRiverCard.transform.localPosition = temp;
            CurrRiverCard.transform.DOLocalMove(localFinish, playTime).OnComplete(() =>
            {
                PauseShowOutCard(CurrRiverCard);
            });

            // base.HandOutCard runs as soon as the tweens are started, not after they finish.
            base.HandOutCard();

            return true;
        }

        /// <summary>
        /// Re-lays the sorted hand face up but never places the last sorted card, and leaves the
        /// last slot and the ahold slot in their reset state. Positions are not recomputed; each
        /// slot only returns to its down position. ShowBarCard uses this for concealed and added
        /// kongs and fills the ahold slot itself afterwards.
        /// </summary>
        public void RefreshTouchHandCard()
        {
            ResetHandCard();
            ResetAholdCard();
            List<MahJongCard> HandCardList = mGameScenes.SortHandMahJong();
            // Example: with 11 sorted cards and 14 slots, slots 0 to 9 are filled and the eleventh
            // card gets no slot here.
            for (int i = 0; i < HandCardList.Count - 1; i++)
            {
                if (i >= mHandCardList.Count - 1)
                {
                    break;
                }
                if (i >= MahJongGlobal.MaxHandNum)
                {
                    break;
                }
                MahJongCard MJCard = HandCardList[i];
                if (MJCard == null)
                {
                    continue;
                }
                HandCardGUI HandCardInstance = mHandCardList[i];
                if (null == HandCardInstance)
                {
                    continue;
                }
                HandCardInstance.RefreshCardState(true);
                HandCardInstance.RefreshZMSprite(MJCard.card);
                HandCardInstance.InitHandCardData(i);
                HandCardInstance.ResetCardDownPositiong();
                //检查灰色
                SetHuierColor(MJCard.card,HandCardInstance.mHandBMSprite);
            }
        }

        /// <summary>
        /// Rebuilds the whole hand from the scene's sorted list: every slot and the ahold slot are
        /// reset, then filled. Animation paths end here so that slot indices, positions and sprites
        /// match the sorted hand again.
        /// </summary>
        public override void RefreshHandCard()
        {
            ResetHandCard();
            ResetAholdCard();

            List<MahJongCard> HandCardList = mGameScenes.SortHandMahJong();
            ResetAholdCard();
            // Only a hand exactly one card longer than MaxHandNum puts its last sorted card on the
            // ahold slot; a shorter hand leaves that slot reset. A null last card returns before
            // any slot is filled.
            int AholdIndex = HandCardList.Count - 1;
            if (AholdIndex == MahJongGlobal.MaxHandNum)
            {
                MahJongCard mLastHand = HandCardList[AholdIndex];
                if (mLastHand == null)
                {
                    return;
                }
                mAholdCard.RefreshCardState(true);
                mAholdCard.RefreshZMSprite(mLastHand.card);
                SetHuierColor(mLastHand.card, mAholdCard.mHandBMSprite);
            }

            // Fills up to MaxHandNum slots, also limited by the slot count. Each slot is placed at
            // init_position plus i spacings (slot 3 sits at init_position + 3 ×
            // card_space_position) and re-indexed to i, so later plays refer to sorted positions.
            for (int i = 0; i < HandCardList.Count; i++)
            {
                if (i >= mHandCardList.Count)
                {
                    break;
                }
                if (i >= MahJongGlobal.MaxHandNum)
                {
                    break;
                }
                MahJongCard MJCard = HandCardList[i];
                if (MJCard == null)
                {
                    continue;
                }
                HandCardGUI HandCardInstance = mHandCardList[i];
                if (null == HandCardInstance)
                {
                    continue;
                }
                HandCardInstance.transform.localPosition = mMahJongInitData.init_position + (i * mMahJongInitData.card_space_position);
                HandCardInstance.RefreshPosition();
                HandCardInstance.RefreshCardState(true);
                HandCardInstance.RefreshZMSprite(MJCard.card);
                HandCardInstance.InitHandCardData(i);
                //检查灰色
                SetHuierColor(MJCard.card,HandCardInstance.mHandBMSprite);
            }
           
        }

        /// <summary>
        /// Eat meld: slides the hand parent three card spacings over touch_move_time, restores slot
        /// positions when the slide ends, and draws the newest weave entry.
        /// </summary>
        public override void ShowEatCard(MsgCardData WeaveCard)
        {
            if (!Convert.ToBoolean((int)(WeaveCard.wik & 3 | 4)))
            {
                return;
            }

            Vector3 TouchPosition = mHandParent.transform.localPosition + (mMahJongInitData.card_space_position * 3);
            mHandParent.transform.DOLocalMove(TouchPosition, mMahJongInitData.touch_move_time).OnComplete(TweenTouchOrBarFinish);

            base.ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        /// <summary>
        /// Starts placing the drawn card after a play. GetInsertCardIndex gives the slot for
        /// CurrSendCard; -1 skips the animation, re-lays the hand and sends "MJ_ST_TO" true.
        /// </summary>
        public void StartInsertHandEffect()
        {
            mInsertIndex = GamePlayer.GetInsertCardIndex(mGameScenes.CurrSendCard);
            if (mInsertIndex == -1)
            {
                RefreshHandCard();
                Notification NF = new Notification("MJ_ST_TO", this, true);
                NF.Send();
                return;
            }
            // An index of MaxHandNum means the end of the hand, so it is mapped onto the last
            // slot.
            if (mInsertIndex == MahJongGlobal.MaxHandNum)
            {
                mInsertIndex = mHandCardList.Count - 1;
            }
            // If the played card was the ahold card itself, the hand needs no shift: the hand is
            // re-laid, the played slot is hidden and re-indexed as AholdIndex, and the
            // notification goes out at once. Otherwise HandCardMove animates the shift.
            if (mGameScenes.CurrOutCard.index == MahJongGlobal.AholdIndex)
            {
                RefreshHandCard();
                CurOutHand.RefreshCardState(false);
                CurOutHand.InitHandCardData(MahJongGlobal.AholdIndex);
                Notification NF = new Notification("MJ_ST_TO", this, true);
                NF.Send();
            }
            else
            {
                HandCardMove();
            }
        }

        /// <summary>
        /// Shows a card on the ahold slot; 0 means no card and does nothing. Sprite, back colour
        /// and visibility are set before the scene checks, so they apply even when no animation
        /// follows.
        /// </summary>
        public override void ShowAholdCard(uint card)
        {
            if (card == 0u)
            {
                return;
            }
            if (null == mAholdCard)
            {
                return;
            }
            SetHuierColor(card, mAholdCard.mHandBMSprite);
            mAholdCard.RefreshZMSprite(card);
            mAholdCard.RefreshCardState(true);

            if (mGameScenes == null)
            {
                return;
            }

            if (mGameScenes.mFSM.State == null)
            {
                return;
            }
            AudioManager.Instance.PlayGameAudio(10002027);
            // The drop-in animation runs only in states ordered at or after MJGS_RECORD_PLAY in
            // MahJongGameState. Earlier states stop after the sound.
            if (mGameScenes.mFSM.State.State < MahJongGameState.MJGS_RECORD_PLAY)
            {
                return;
            }

            // The card snaps to start_position_y at the ahold x and drops to end_position_y. A
            // sequence then lifts it by ahold_shake_position and back to the y it had when the
            // drop ended.
            Vector3 start = new Vector3(mMahJongInitData.ahold_init_position.x, mMahJongCommonData.start_position_y,0);
            Vector3 end = new Vector3(mMahJongInitData.ahold_init_position.x, mMahJongCommonData.end_position_y,0);
            AholdImmediatelyMove(start);
            mAholdCard.transform.DOLocalMove(end, mMahJongCommonData.duration_time).OnComplete(() =>
             {
                 Sequence sequenceLoop = DOTween.Sequence();
                 Tweener tweenerUp = mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y + mMahJongCommonData.ahold_shake_position, mMahJongCommonData.duration_time);
                 Tweener tweenerDown = mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y, mMahJongCommonData.duration_time);
                 sequenceLoop.Append(tweenerUp);
                 sequenceLoop.Append(tweenerDown);
                 mAholdCard.RefreshPosition();
             });
        }

        /// <summary>
        /// Pung meld, accepted only for WIK_PENGPENG. Slides the hand parent three card spacings,
        /// restores slot positions when done, and draws the newest weave entry.
        /// </summary>
        public override void ShowTouchCard(MsgCardData WeaveCard)
        {
            if (WeaveCard.wik != (uint)EWeaveAction.WIK_PENGPENG)
            {
                return;
            }

            Vector3 TouchPosition = mHandParent.transform.localPosition + (mMahJongInitData.card_space_position * 3);
            mHandParent.transform.DOLocalMove(TouchPosition, mMahJongInitData.touch_move_time).OnComplete(TweenTouchOrBarFinish);

            base.ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        /// <summary>
        /// Same hand slide for a WIK_SAN_GENG meld, drawn through the SanZhiJian/SiXiFeng weave
        /// path with the newest weave entry.
        /// </summary>
        public override void ShowSanZhiJianCard(MsgCardData WeaveCard)
        {
            if (WeaveCard.wik != (uint)EWeaveAction.WIK_SAN_GENG)
            {
                return;
            }

            Vector3 TouchPosition = mHandParent.transform.localPosition + (mMahJongInitData.card_space_position * 3);
            mHandParent.transform.DOLocalMove(TouchPosition, mMahJongInitData.touch_move_time).OnComplete(TweenTouchOrBarFinish);

            base.ShowSanZhiJianOrSiXiFengWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        /// <summary>
        /// As ShowSanZhiJianCard, but for WIK_SI_GENG.
        /// </summary>
        public override void ShowSiXiFengCard(MsgCardData WeaveCard)
        {
            if (WeaveCard.wik != (uint)EWeaveAction.WIK_SI_GENG)
            {
                return;
            }

            Vector3 TouchPosition = mHandParent.transform.localPosition + (mMahJongInitData.card_space_position * 3);
            mHandParent.transform.DOLocalMove(TouchPosition, mMahJongInitData.touch_move_time).OnComplete(TweenTouchOrBarFinish);
            base.ShowSanZhiJianOrSiXiFengWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        /// <summary>
        /// Kong: the kind picks the path. An exposed kong redraws the existing weave whose card
        /// matches. Concealed and added kongs re-lay the hand, show the player's last hand card on
        /// the ahold slot and slide the hand. Any other kind only slides the hand and draws the
        /// newest weave.
        /// </summary>
        public override void ShowBarCard(MsgCardData WeaveCard)
        {
            if (WeaveCard.wik != (uint)EWeaveAction.WIK_GANG)
            {
                return;
            }
            Vector3 BarPosition = mHandParent.transform.localPosition + (mMahJongInitData.card_space_position * 3);
            if (WeaveCard.barkind == MahJongBarKind.BAR_MING)  //明杠
            {
                // Each weave whose card equals the kong card is redrawn at its own index; a null
                // weave entry ends the search.
                for (int i = 0; i < GamePlayer.WeaveCard.Count; i++)
                {
                    MsgCardData WeaveInstance = GamePlayer.WeaveCard[i];
                    if (WeaveInstance == null)
                    {
                        return;
                    }
                    if (WeaveCard.card != WeaveInstance.card)
                    {
                        continue;
                    }
                    base.ShowTouchOrBarWeave(i, WeaveCard);                   
                }
            }
            else if (WeaveCard.barkind == MahJongBarKind.BAR_AN || WeaveCard.barkind == MahJongBarKind.BAR_BU)  //暗杠补杠
            {
                RefreshTouchHandCard();
                ShowAholdCard(GamePlayer.HandCard[GamePlayer.HandCard.Count - 1].card);
                mHandParent.transform.DOLocalMove(BarPosition, mMahJongInitData.bar_move_time).OnComplete(TweenTouchOrBarFinish);
                base.ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
            }
            else  //连杠
            {
                mHandParent.transform.DOLocalMove(BarPosition, mMahJongInitData.bar_move_time).OnComplete(TweenTouchOrBarFinish);
                base.ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
            }
        }

        /// <summary>
        /// Hides the played slot and decides how the rest of the hand moves. An out-of-range or
        /// missing played slot falls back to a plain RefreshHandCard with no animation. Otherwise
        /// GamePlayer.IsNeedHandCardMove chooses between flying only the ahold card and shifting
        /// cards first.
        /// </summary>
        private void HandCardMove()
        {
            if (mGameScenes.CurrOutCard.index < 0)
            {
                RefreshHandCard();
                return;
            }
            if (mGameScenes.CurrOutCard.index >= mHandCardList.Count)
            {
                RefreshHandCard();
                return;
            }
            HandCardGUI Instance = mHandCardList[mGameScenes.CurrOutCard.index];
            if (null == Instance)
            {
                RefreshHandCard();
                return;
            }
            Instance.RefreshCardState(false);

            bool IsNeedMove = GamePlayer.IsNeedHandCardMove(mGameScenes.CurrOutCard.index, mInsertIndex);
            if (!IsNeedMove)
            {
                CommonAholdCardMove();
            }
            else
            {
                HandCardNeetMove();
            }
        }

        /// <summary>
        /// GamePlayer.IsLeftMove picks the shift direction from the played slot and the insert
        /// slot.
        /// </summary>
        private void HandCardNeetMove()
        {
            int OutIndex = mGameScenes.CurrOutCard.index;
            bool IsLeftMove = GamePlayer.IsLeftMove(OutIndex, mInsertIndex);
            if (IsLeftMove)
            {
                LeftMoveCardList(OutIndex, mInsertIndex);
            }
            else
            {
                RightMoveCardList(OutIndex, mInsertIndex);
            }
        }

        /// <summary>
        /// Closes the gap when the insert slot lies after the played slot: slots OutIndex+1 through
        /// InserIndex each move left one spacing from their SelfPosition. Example: OutIndex 2 and
        /// InserIndex 5 move slots 3, 4 and 5, freeing slot 5's position for the ahold card. Either
        /// index at -1 returns with no animation.
        /// </summary>
        private void LeftMoveCardList(int OutIndex, int InserIndex)
        {
            if (OutIndex == -1)
            {
                return;
            }
            if (InserIndex == -1)
            {
                return;
            }

            float MoveTime = mMahJongCommonData.transition_move_time;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                if (i <= OutIndex || i > InserIndex)
                {
                    continue;
                }
                HandCardGUI Instance = mHandCardList[i];
                if (null == Instance)
                {
                    continue;
                }
                Instance.transform.DOLocalMoveX(Instance.SelfPosition.x - mMahJongInitData.card_space_position.x, MoveTime);
            }
            CommonAholdCardMove();
        }

        /// <summary>
        /// The opposite case, where the insert slot lies before the played slot: slots InserIndex
        /// through OutIndex-1 move right one spacing. Example: InserIndex 1 and OutIndex 4 move
        /// slots 1, 2 and 3, opening slot 1's position.
        /// </summary>
        private void RightMoveCardList(int OutIndex, int InserIndex)
        {
            if (OutIndex == -1)
            {
                return;
            }
            if (InserIndex == -1)
            {
                return;
            }

            float MoveTime = mMahJongCommonData.transition_move_time;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                if (i < InserIndex || i >= OutIndex)
                {
                    continue;
                }
                HandCardGUI Instance = mHandCardList[i];
                if (null == Instance)
                {
                    continue;
                }
                Instance.transform.DOLocalMoveX(Instance.SelfPosition.x + mMahJongInitData.card_space_position.x, MoveTime);
            }
            CommonAholdCardMove();
        }

        /// <summary>
        /// Flies the ahold card to the world x of the insert slot, then TweenHandMoveFinish settles
        /// everything. An insert index past the slot list re-lays the hand without animation.
        /// </summary>
        private void CommonAholdCardMove()
        {
            if (mInsertIndex >= mHandCardList.Count)
            {
                RefreshHandCard();
                return;
            }
            HandCardGUI item = mHandCardList[mInsertIndex];
            if (null == item)
            {
                return;
            }

            Sequence mySequence = DOTween.Sequence();
            // If the insert slot is the last hand position (HandNum - 1), the card only slides
            // sideways. Otherwise it lifts, slides and drops, so it passes over the other cards.
            if ((GamePlayer.HandNum - 1) == mInsertIndex)
            {
                Tweener tweenerSN1 = mAholdCard.transform.DOMoveX(item.transform.position.x, mMahJongCommonData.transition_move_time);
                mySequence.Append(tweenerSN1);
                mySequence.AppendCallback(TweenHandMoveFinish);
            }
            else
            {
                float MoveUp = mMahJongCommonData.ahold_move_up;
                float MoveUpTime = mMahJongCommonData.ahold_up_move_time;
                float MoveDownTime = mMahJongCommonData.ahold_down_move_time;
                float MoveOneCardSpaceTime = mMahJongCommonData.ahold_move_one_card_time;
                Tweener tweenerSN1 = mAholdCard.transform.DOLocalMoveY(mAholdCard.SelfPosition.y + MoveUp, MoveUpTime);
                if (mInsertIndex == MahJongGlobal.AholdIndex)
                {
                    RefreshHandCard();
                    return;
                }
                // Slide time grows with the number of cards from the insert slot to the hand end;
                // any count of 5 or fewer becomes 7. Example: HandNum 14 with insert 4 gives 10 ×
                // ahold_move_one_card_time; insert 11 gives 3, raised to 7.
                int MoveOneCardSpaceCount = ((GamePlayer.HandNum - mInsertIndex) <= 0) ? 1 : ((GamePlayer.HandNum - mInsertIndex));
                int MoveOneCardCount = ((MoveOneCardSpaceCount <= 5) ? 7 : MoveOneCardSpaceCount);
                Tweener tweenerSN2 = mAholdCard.transform.DOMoveX(item.transform.position.x, MoveOneCardCount * MoveOneCardSpaceTime);
                Tweener tweenerSN3 = mAholdCard.transform.DOLocalMoveY(mAholdCard.SelfPosition.y, MoveDownTime);
                mySequence.Append(tweenerSN1);
                mySequence.Append(tweenerSN2);
                mySequence.Append(tweenerSN3);
                mySequence.AppendCallback(TweenHandMoveFinish);
            }
        }

        /// <summary>
        /// Runs at the end of the sequence. Snaps the ahold card home with a zero-time tween,
        /// restores the base and slot positions, re-lays the sorted hand, then sends "MJ_ST_TO"
        /// true.
        /// </summary>
        private void TweenHandMoveFinish()
        {
            AholdImmediatelyMove(mMahJongInitData.ahold_init_position);
            RecoverPosition();
            RestoreHandCardPosition();
            RefreshHandCard();
            Notification NF = new Notification("MJ_ST_TO", this, true);
            NF.Send();
        }
        private void TweenTouchOrBarFinish()
        {
            RestoreHandCardPosition();
        }

        /// <summary>
        /// Re-applies back colour and stored position to each slot in order. The walk stops at the
        /// first slot that is not shown, so later slots keep their current position.
        /// </summary>
        private void RestoreHandCardPosition()
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI Instance = mHandCardList[i];
                if (null == Instance)
                {
                    continue;
                }

                if (!Instance.IsShowState())
                {
                    return;
                }
                SetHuierColor(Instance.CardValue,Instance.mHandBMSprite);
                Instance.RefreshPosition();
            }
        }

        /// <summary>
        /// Deal animation. Waits Count × send_card_time to stagger the seats, then reveals four
        /// batches (0–3, 4–7, 8–11, then 12 alone for a 13-card hand or 12–13 otherwise), each with
        /// a sound and 4 × send_card_time apart. Example: send_card_time 0.1 and Count 2 start
        /// after 0.2 s, with batches 0.4 s apart. After a last sound and 0.4 s, it sends
        /// "MJ_SC_FH".
        /// </summary>
        IEnumerator ShowHandCardEffect(int Count)
        {
            float SendCardIntervalTime = mMahJongCommonData.send_card_time;
            float IntervalTime = Count * SendCardIntervalTime;
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            AudioManager.Instance.PlayGameAudio(10002004);
            SendFirstCardState(0, 3, true);
            IntervalTime = (SendCardIntervalTime * 4);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            AudioManager.Instance.PlayGameAudio(10002004);
            SendFirstCardState(4, 7, true);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            AudioManager.Instance.PlayGameAudio(10002004);
            SendFirstCardState(8, 11, true);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            AudioManager.Instance.PlayGameAudio(10002004);
            SendFirstCardState(12, GamePlayer.HandNum == 13 ? 12 : 13, true);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            AudioManager.Instance.PlayGameAudio(10002004);
            yield return new UnityEngine.WaitForSeconds(0.4f);
            Notification NF = new Notification("MJ_SC_FH", this, null);
            NF.Send();
        }

        /// <summary>
        /// Zero-duration DOTween move, used to jump the ahold card into place without a visible
        /// slide.
        /// </summary>
        private void AholdImmediatelyMove(Vector3 Posistion)
        {
            mAholdCard.transform.DOLocalMove(Posistion, 0f);
        }

        public void CheckAholdCardCollider()
        {
        }
    }
}
