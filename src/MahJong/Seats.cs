/*
 * Drives the on-table view of one mahjong seat: the hand card instances, the held (drawn) card,
 * the river of discards, the weave groups, the showdown row, the role info panel, the seat's
 * effects and its voice lines. Setting BindSeats runs InitSeats, which loads the per-seat layout
 * data, the current game scene, the seat's player and the shared animation data, so BindRoleId
 * must be assigned first. mRiverIDX is shared by AddRiverCard, RemoveRiverCard, GetNextRiver and
 * GetCurrentRiver as the next free river slot. Hand cards are built once by
 * CreateHandCardInsetance, then shown, hidden and reset in place until DestroyHandCardList empties
 * the list. Most methods are virtual so a derived seat can replace the layout or animation.
 */
using UnityEngine;
using DG.Tweening;
using GAMETimer;
using System.Collections.Generic;
using System;
using BiJi;

namespace MahJong
{
    /// <summary>
    /// Public fields are serialized Unity fields, so they can be set in the inspector or by other
    /// code; the private fields hold runtime state that InitSeats and the game flow fill in.
    /// </summary>
    public class Seats : MonoBehaviour
    {
        
        public List<ShowDownCardGUI> mShowDownCardList;             // 断层牌列表
        public ShowDownCardGUI mAholdShowDownCard;                  // 断层的干牌
        /// <summary>
        /// Slot i of this list sits at init_position + i * card_space_position under mHandParent;
        /// the list is filled only while it is empty and is emptied by DestroyHandCardList.
        /// </summary>
        protected List<HandCardGUI> mHandCardList = new List<HandCardGUI>();// 牌的实例列表
        public GameObject mHandParent;                              // 牌的父节点
        public RiverCardGUI[] mRiverCardList;                       // 牌河列表数量
        public RoleInfo mRoleInfo;                                  // 角色的信息统一管理类
        public HandCardGUI mAholdCard;                              // 干牌
        public TouchOrBarGroup[] mTouchOrBar;                       // 碰杠牌
        private MahJongPlayer mGamePlayer;                          // 游戏玩家
        public Transform mInterimTransform;                         // 临时的父节点
        public GameObject mHandCardPrefab;                          // 牌的模型
        /// <summary>
        /// Stays Vector3.zero until SaveHandPos runs, and ResetHandPos treats zero as "nothing
        /// saved", so a saved position of exactly zero is never restored.
        /// </summary>
        Vector3 mHandPos = new Vector3();                           // 保存手牌的位置坐标
        
        /// <summary>
        /// Compared with the current player's PID in IsSelf and used by InitSeats to look up the
        /// seat's player, so it has to be set before BindSeats.
        /// </summary>
        private ulong mBindRoleId;                                  // 绑定的角色
        public UISprite mSpriteDirect;                              // 方向
        /// <summary>
        /// Number of river slots filled so far, which is also the index the next AddRiverCard
        /// writes to.
        /// </summary>
        private int mRiverIDX;                                      // 牌河显示下标
        /// <summary>
        /// Set back to zero by ResetData.
        /// </summary>
        private int mTouchOrBarIDX;                                 // 碰杠牌显示下标
        private HandCardGUI mCurOutHand;                            // 当前出牌
        
        public MahJongAmerceEffect mMaJongAmerceEffect;             // 花猪特效
        public MahJongGangCardEffect mMaJongGangEffect;             // 杠牌特效
        public MahJongSZJCardEffect mMaJongSZJEffect;               // 中张箭特效
        public MahJongSXFCardEffect mMaJongSXFEffect;               // 四喜风特效
        public MahJongPengCardEffect mMaJongPengEffect;             // 碰牌的特效
        public MahJongZuanEffect mMaJongZuanEffect;                 // 钻牌特效
        public MahJongListenCardEffect mMahJongListenCardEffect;    // 报听特效
        public MahJongHuCardEffect mMahJongHuCardEffect;            // 胡牌的特效
        public MahJongGuoEffect mMahJongGuoEffect;					// 过牌的特效
        public MahJongSiBaiLaoEffect mMahJongSiBaiLaoEffect;		// 四百老特效
        public MahJongQIBaEffect mMahJongQIBaEffect;				// 七把特效

        protected MahJongGameScenes mGameScenes;                    // 游戏场景
        public MahJongCommonData mMahJongCommonData;                // 动画数据
        public MahJongInitData mMahJongInitData;                    // 初始位置相关数据
        
        public GameObject mSendCardPosition;                        // 发牌的位置
        public MaJongCathecticEffect mMaJongCathectiecEffect;       // 拱龙效果
        public MaJongEatEffect mMaJongEatEffect;                    // 吃的效果
        public UISprite m_CathCountSprite;                          // 拱龙计数
        public UILabel mCathCountLable;                             // 拱龙计数Label

        public MahJongAholdMendFlowerEffect mMahJongAholdMendFlowerEffect;      // 老补花动画效果
        public MahJongHandMendFlower mMahJongHandMendFlower;                    // 手补花动画效果

        MahJongSeats mBindSeats;                                    // 绑定座位

        public OutGuoBaiLao mOutGuoBaiLao;                          // 过 白老

        public MahJongSeats BindSeats                               // 绑定座位
        {
            get { return mBindSeats; }
            // Each assignment reruns InitSeats, which reloads the layout data for the new seat
            // value and registers the head click handler again.
            set 
            { 
                mBindSeats = value;
                InitSeats();
            }
        }

        public MahJongPlayer GamePlayer                             // 游戏玩家
        {
            get { return mGamePlayer; }
            set { mGamePlayer = value; }
        }

        public RoleInfo RoleInfo                                    // 角色信息
        {
            get { return mRoleInfo; }
            set { mRoleInfo = value; }
        }

        public MahJongGangCardEffect MaJongGangEffect               // 杠牌特效
        {
            get { return mMaJongGangEffect; }
            set { mMaJongGangEffect = value; }
        }

        public MahJongSZJCardEffect MaJongSZJEffect          // 中张箭特效
        {
            get { return mMaJongSZJEffect; }
            set { mMaJongSZJEffect = value; }
        }

        public MahJongSXFCardEffect MaJongSXFEffect               // 四喜风特效
        {
            get { return mMaJongSXFEffect; }
            set { mMaJongSXFEffect = value; }
        }

        public MahJongPengCardEffect MaJongPengEffect               // 碰牌的特效
        {
            get { return mMaJongPengEffect; }
            set { mMaJongPengEffect = value; }
        }

        public MaJongCathecticEffect MaJongCatheticEffect           // 拱龙效果
        {
            get { return mMaJongCathectiecEffect; }
            set { mMaJongCathectiecEffect = value; }
        }

        public MaJongEatEffect MaJongEatEffect           // 吃的效果
        {
            get { return mMaJongEatEffect; }
            set { mMaJongEatEffect = value; }
        }

        public MahJongZuanEffect MaJongZuanEffect                   // 钻牌特效
        {
            get { return mMaJongZuanEffect; }
            set { mMaJongZuanEffect = value; }
        }

        public MahJongAmerceEffect MahJongAmerceEffect              // 花猪特效
        {
            get { return mMaJongAmerceEffect; }
            set { mMaJongAmerceEffect = value; }
        }

        public MahJongHandMendFlower MahJongHandMendFlower          // 手补花特效
        {
            get { return mMahJongHandMendFlower; }
            set { mMahJongHandMendFlower = value; }
        }

        public MahJongListenCardEffect MahJongListenEffect          // 报听特效
        {
            get { return mMahJongListenCardEffect; }
            set { mMahJongListenCardEffect = value; }
        }
        public MahJongAholdMendFlowerEffect MahJongAholdMendFlowerEffect    // 老补花效果
        {
            get { return mMahJongAholdMendFlowerEffect; }
            set { mMahJongAholdMendFlowerEffect = value; }
        }

        public MahJongHuCardEffect MahJongHuEffect                  // 胡牌特效
        {
            get { return mMahJongHuCardEffect; }
            set { mMahJongHuCardEffect = value; }
        }

        public MahJongSiBaiLaoEffect MahJongSiBaiLaoEffect          // 四百老特效
        {
            get { return mMahJongSiBaiLaoEffect; }
            set { mMahJongSiBaiLaoEffect = value; }
        }

        public MahJongQIBaEffect MahJongQIBaEffect                  // 七把特效
        {
            get { return mMahJongQIBaEffect; }
            set { mMahJongQIBaEffect = value; }
        }

        public HandCardGUI CurOutHand                               // 当前出牌
        {
            get { return mCurOutHand; }
            set { mCurOutHand = value; }
        }
        
        public ulong BindRoleId                                     // 角色ID
        {
            get { return mBindRoleId; }
            set { mBindRoleId = value; }
        }

        public int RiverIDX                                         // 牌河下标
        {
            get { return mRiverIDX; }
            set { mRiverIDX = value; }
        }

        public int TouchOrBarIDX
        {
            get { return mTouchOrBarIDX; }
            set { mTouchOrBarIDX = value; }
        }

        public List<HandCardGUI> HandCardList
        {
            get { return mHandCardList; }
        }

        // 是不是自己
        public bool IsSelf()
        {
            // Needs mGameScenes, which only InitSeats assigns; called before BindSeats it
            // dereferences null.
            return mGameScenes.CurrPlayerData.PID == mBindRoleId;
        }

        // 保存位置
        public void SaveHandPos()
        {
            // Copies parent_position from the seat's init data, so the hand parent can be put back
            // there later by ResetHandPos.
            mHandPos = mMahJongInitData.parent_position;
        }

        // 是否显示头像遮罩
        public virtual void ShowStateHead(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            // ShowStateHead, ShowStateMoney and ShowStateName all toggle the same RoleInfo object,
            // so whichever of them runs last decides whether the panel is visible.
            RoleInfo.gameObject.SetActive(state);
            RoleInfo.ShowHead(BindRoleId);
        }

        // 是否显示拱龙状态
        public virtual void ShowCathState(bool bState)
        {
            // A true state shows the player's current count and a false state clears the display
            // by passing 0; with true and no player bound the label is left as it was.
            if (bState)
            {
                if (mGamePlayer == null)
                {
                    return;
                }
                ShowCathenSprite(mGamePlayer.GetCathCount);
                return;
            }

            ShowCathenSprite(0);
        }

        // 是否显示钱
        public virtual void ShowStateMoney(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(state);
            RoleInfo.ShowMoney(BindRoleId);
        }

        // 显示拱龙计数
        public virtual void ShowCathenSprite(uint unValue)
        {
            if (mCathCountLable == null)
            {
                return;
            }

            // The label is cleared first, so values below 2 leave it empty; for example 1 gives an
            // empty label and 2 or more gives the configured message with ID 212.
            mCathCountLable.text = "" ;
            if (unValue >= 2) 
            {
                mCathCountLable.text = System.String.Format(MessageConfig.Instance.GetString(212));
            }
        }

        public virtual void ResetShowCathSpirte()
        {
            // Hides the count sprite through its alpha, separately from the label that
            // ShowCathenSprite writes.
            m_CathCountSprite.alpha = 0;
        }
        
        // 显示名字
        public virtual void ShowStateName(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(state);
            RoleInfo.ShowName(BindRoleId);
        }

        public virtual void ShowStateMask(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.ShowMask(state);
        }

        public virtual void MoveHead() 
        {
            if (null == RoleInfo)
            {
                return;
            }
            // Activates the panel before asking it to move, whereas SimulationMoveHead below moves
            // first and activates afterwards.
            RoleInfo.gameObject.SetActive(true);
            RoleInfo.MoveHead();
        }

        public virtual void SimulationMoveHead()
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.SimulationMoveHead();
            RoleInfo.gameObject.SetActive(true);
        }

        public virtual void RefreshOnlineState(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.RefreshOnlineState(state);
        }
        
        public virtual void ShowAholdCard(uint card)
        {
            if (null == mAholdCard)
            {
                return;
            }
            // A card value of 0 keeps whatever face the held card already shows and only replays
            // its appearance.
            if (0 != card)
            {
                mAholdCard.RefreshZMSprite(card);
            }
            mAholdCard.RefreshCardState(true);

            // Queues a zero-duration move to y + ahold_down_position, then a move back to the y
            // read on this call over duration_time; when that finishes the callback reads y again
            // and builds a two-step sequence, up by ahold_shake_position and back, each step
            // taking duration_time.
            mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y + mMahJongInitData.ahold_down_position,0);
            mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y, mMahJongCommonData.duration_time).OnComplete(new TweenCallback(() =>
            {
                Sequence tSequence = DOTween.Sequence();
                Tweener tTweenGroup = mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y + mMahJongCommonData.ahold_shake_position,mMahJongCommonData.duration_time);
                Tweener tTweenGroup1 = mAholdCard.transform.DOLocalMoveY(mAholdCard.transform.localPosition.y, mMahJongCommonData.duration_time);

                tSequence.Append(tTweenGroup);
                tSequence.Append(tTweenGroup1);
            }));      
        }
        public virtual void HideAholdCard(uint card)
        {
            if (null == mAholdCard)
            {
                return;
            }
            // Only hides the held card and keeps its data, unlike ResetAholdCard, which clears the
            // data too.
            mAholdCard.RefreshCardState(false);
        }

        public virtual void SendHandCard(int idx)
        {
            // The base version only logs; a derived seat can override it.
            GameDebug.Log(" show hand card ... ");
        }

        public virtual bool HandOutCard()
        {
            // Plays the voice for mGameScenes.CurrOutCard.card and always reports success.
            PlayOutCardSound();
            return true;
        }

        public virtual void StartOutCard()
        {
            GameDebug.Log(" start out card ... ");
        }

        public virtual void PauseShowOutCard(RiverCardGUI RiverCard)
        {
			// Animates a just-discarded river card into its river slot, or toward the "guo bai
			// lao" widget when the first listen value is above the widget's current count; for
			// example Count 1 and listen_card[0] 2 takes the widget path.
			if (null == RiverCard)
            {				
                return;			
            }

            // The count is read once here; the completion callback below reads listen_card[0]
            // again when it fires.
            uint swGuoBaiLaoCount = mOutGuoBaiLao.Count;		// 过白老的计数
            bool isGuoBaiLao = false;

            // Both vectors are copies of RiverPos, so the card can be put back into its slot after
            // being moved to the widget.
            Vector3 oldPos = new Vector3(RiverCard.RiverPos.x, RiverCard.RiverPos.y, RiverCard.RiverPos.z);
            Vector3 EndValues = RiverCard.RiverPos;

            // The Count check guards the listen_card[0] read, so an empty listen list always takes
            // the normal river path.
            if (mGameScenes.CurrOutCard.listen_card.Count > 0 && mGameScenes.CurrOutCard.listen_card[0] > swGuoBaiLaoCount)
            {
                isGuoBaiLao = true;
                EndValues = mOutGuoBaiLao.transform.localPosition;

                mMahJongGuoEffect.PlayerGuoEffect();

                PlayGuoCardSound();
            }

            float dutationTime = mMahJongCommonData.transition_move_time;                   // 移动的时间
            float dutationDelayTime = mMahJongCommonData.transition_delay_time;                 // 延时时间
            // Scale and move share the same delay and duration, so the card reaches full size as
            // it lands.
            RiverCard.gameObject.transform.DOScale(1.0f, dutationTime).SetDelay(dutationDelayTime);
			RiverCard.gameObject.transform.DOLocalMove(EndValues, dutationTime).SetDelay(dutationDelayTime).OnComplete(new TweenCallback(() =>
            {
                RiverCard.ResetRiverData();
                // In the widget path this snaps the card back from the widget to its river slot
                // before RemoveRiverCard hides it, provided the slot's value matches the hui card.
                RiverCard.transform.localPosition = oldPos;
                AudioManager.Instance.PlayGameAudio(10002005);

                if (isGuoBaiLao)
                {
                    RefreshGuoBaiLao(mGameScenes.CurrOutCard.listen_card[0]);
                    RemoveRiverCard(mGameScenes.GetHuiErCard());
                   
                }
                else
                {
                    // In the normal path the river card is sent out with a "MJ_RV_ET" notification
                    // once it has landed.
                    Notification Evnet = new Notification("MJ_RV_ET", this, RiverCard);
                    Evnet.Send();
                }
            }));
        }
        
        public virtual void RefreshHandCard()
        {
            // ShowHandCardState treats count as an inclusive last index, so HandNum 13 shows slots
            // 0 to 12.
            RefreshHandCard(mGamePlayer.HandNum - 1);
        }

        public virtual void RefreshHandCard(int count)
        {
            // Hides every slot, shows slots 0 to count, then clears the held card; ResetAholdCard
            // runs after any ShowAholdCard call made inside ShowHandCardState.
            ResetHandCard();
			ShowHandCardState(0,count,true);
            ResetAholdCard();
        }
         
        public virtual void ResetHandCard()
        {
            // Keeps the instances and only clears their data and hides them, so
            // CreateHandCardInsetance does not need to run again.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI hold = mHandCardList[i];
                if (null == hold)
                {
                    continue;
                }
                hold.ResetCardData();
                hold.RefreshCardState(false);
            }
        }

        public virtual void ResetAholdCard()
        {
            if (null == mAholdCard)
            {
                return;
            }
            mAholdCard.ResetCardData();
            mAholdCard.RefreshCardState(false);
        }

        public virtual void RecoverPosition()
        {
            // Asks each card to restore its own position; a null entry returns from the method at
            // that point.
            for (int i = 0; i < mHandCardList.Count;i++ )
            {
                HandCardGUI Hand = mHandCardList[i];
                if(null == Hand)
                {
                    return;
                }
                Hand.RecoverPosition();
            }
        }

        public virtual void ShowHandCardState(int start, int count, bool State)
        {
            // Both bounds are inclusive and the loop stops at the end of the list, so a count past
            // the list is harmless.
            for (int i = start; i <= count; i++)
            {
                if (i >= mHandCardList.Count)
                {
                    break;
                }
                HandCardGUI Hand = mHandCardList[i];
                if (null == Hand)
                {
                    continue;
                }
                Hand.RefreshCardState(State);

                // On the last slot, a hand size where (HandNum - 2) is divisible by 3 also shows
                // the held card; HandNum 14 gives 12 % 3 = 0 and shows it, while HandNum 13 gives
                // 11 % 3 = 2 and does not.
                if (i == count && (mGamePlayer.HandNum-2) % 3 == 0)
                {
                    ShowAholdCard(0);
                    break;
                }
            }
        }

        /// <summary>
        /// Deals cards in two passes: the first snaps every card in the range to the send point,
        /// hides it and shrinks it to fly_card_scale; the second shows each card with the given
        /// state, fades it in, and tweens it to full scale at its own slot.
        /// </summary>
        protected virtual void SendFirstCardState(int start, int count, bool State)
        {
            for (int i = start; i <= count; i++)
            {
                // Index MaxHandNum stands for the held card rather than a hand slot, and reaching
                // it ends the pass.
                if (i == MahJongGlobal.MaxHandNum)
                {
                    // InverseTransformPoint turns the send point's world position into the card
                    // parent's local space, so the card starts exactly on the send point whatever
                    // the hierarchy.
                    mAholdCard.transform.localPosition = mAholdCard.transform.parent.InverseTransformPoint(mSendCardPosition.transform.position);
                    mAholdCard.RefreshCardState(false);
                    mAholdCard.transform.DOScale(mMahJongCommonData.fly_card_scale, 0);
                    break;
                }

                // Indices past the list are skipped with continue rather than break, so a range
                // reaching MaxHandNum can still move the held card.
                if (i >= mHandCardList.Count)
                {
                    continue;
                }
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }

                HandCard.transform.localPosition = HandCard.transform.parent.InverseTransformPoint(mSendCardPosition.transform.position);
                HandCard.RefreshCardState(false);
                HandCard.transform.DOScale(mMahJongCommonData.fly_card_scale, 0);
            }

            float dutationTime = mMahJongCommonData.fly_card_dutation_time;
            for (int i = start; i <= count; i++)
            {
                if (i == MahJongGlobal.MaxHandNum)
                {
                    mAholdCard.transform.DOScale(1.0f, mMahJongCommonData.fly_card_dutation_time);
                    // Once the held card reaches ahold_init_position, RefreshPosition runs on it.
                    mAholdCard.transform.DOLocalMove(mMahJongInitData.ahold_init_position, mMahJongCommonData.fly_card_dutation_time).OnComplete(new TweenCallback(() =>
                    {
                        mAholdCard.RefreshPosition();
                    }));
                    mAholdCard.PlayerAlphaAnimation();
                    mAholdCard.RefreshCardState(State);
                    break;
                }

                if (i >= mHandCardList.Count)
                {
                    continue;
                }
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                HandCard.RefreshCardState(State);
                HandCard.PlayerAlphaAnimation();
                
                HandCard.transform.DOScale(1.0f, dutationTime);
                // Slot i lands at init_position + i * card_space_position; for example i = 3 lands
                // three card spaces from init_position, matching where CreateHandCardInsetance
                // placed it.
                HandCard.transform.DOLocalMove(mMahJongInitData.init_position + i * mMahJongInitData.card_space_position, dutationTime);
            }
        }
        
        public virtual void ShowAholdCardState(bool State)
        {
            if (null == mAholdCard)
            {
                return;
            }
            mAholdCard.RefreshCardState(State);
        }

        public virtual void AddRiverCard(uint card, uint river_num)
        {
            // river_num caps how many discards are shown; with river_num 20 and RiverIDX already
            // 20 the card is ignored and the index does not move.
            if (RiverIDX >= river_num) 
            {
                return;
            }
			if (RiverIDX >= mRiverCardList.Length) 
			{
				return;
			}
			RiverCardGUI RiverCard = mRiverCardList [RiverIDX];
			if (null == RiverCard) 
			{
				return;
			}
            RiverCard.RefreshCardState(true);
			RiverCard.RefreshZMSprite (card);
            // Colors the slot with the hui color when the card is the current hui card, else with
            // the normal color.
            SetHuierColor(card, RiverCard.mHandBMSprite);
            // The index grows only after a slot was actually filled, so every early return leaves
            // it unchanged.
            mRiverIDX++;
        }

        public virtual void RemoveRiverCard(uint card)
        {
            // The decrement happens before any check, so a null slot or a card that does not match
            // still moves the index back by one, and an empty river leaves it negative.
            mRiverIDX--;
            if (mRiverIDX < 0)
            {
                return;
            }

            RiverCardGUI RiverCard = mRiverCardList[mRiverIDX];
            if (null == RiverCard)
            {
                return;
            }
            if (RiverCard.CardValue != card)
            {
                return;
            }
            RiverCard.RefreshCardState(false);
        }

        /// <summary>
        /// Returns the slot the next AddRiverCard would fill, or null when every slot is taken.
        /// </summary>
        public virtual RiverCardGUI GetNextRiver()
        {
            if (mRiverIDX >= mRiverCardList.Length)
            {
                return null;
            }
            RiverCardGUI RiverCard = mRiverCardList[mRiverIDX];
            if (null == RiverCard)
            {
                return null;
            }
            return RiverCard;
        }

        /// <summary>
        /// Returns the last filled slot, RiverIDX - 1; it is null when the river is empty and also
        /// when RiverIDX equals the array length.
        /// </summary>
        public virtual RiverCardGUI GetCurrentRiver()
        {
            if (mRiverIDX <= 0)
            {
                return null;
            }
            if (mRiverIDX >= mRiverCardList.Length)
            {
                return null;
            }
            RiverCardGUI RiverCard = mRiverCardList[mRiverIDX-1];
            if (null == RiverCard)
            {
                return null;
            }
            return RiverCard;
        }

        public virtual void ResetRiverCard(bool State)
        {
            // The index is reset to zero whatever State is, so showing every slot here does not
            // make them count as filled.
            mRiverIDX = 0;
            for (int i = 0; i < mRiverCardList.Length; i++ )
            {
               RiverCardGUI RiverCard = mRiverCardList[i];
               if(null == RiverCard)
               {
                   continue;
               }
               RiverCard.RefreshCardState(State);
            }
        }
        
        public virtual void DestroyHandCardList()
        {
            if (mHandCardList.Count <= 0)
            {
                return;
            }
            // Walks backwards so RemoveAt does not shift entries that are still to be visited;
            // null entries are skipped and stay in the list.
            for (int i = mHandCardList.Count - 1; i >= 0; i--)
            {
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                // Unity destroys the object at the end of the frame, while the list entry goes at
                // once, so CreateHandCardInsetance can rebuild straight away.
                Destroy(HandCard.gameObject); 
                mHandCardList.RemoveAt(i);
            }
        }

        public virtual void ResetHandPos()
        {
            if (Vector3.zero == mHandPos)
            {
                return;
            }
            mHandParent.gameObject.transform.localPosition = mHandPos;
        }

        /// <summary>
        /// Restores existing weaves by filling group i from weave i and moving the hand parent
        /// three card spaces per weave without a tween; two weaves shift it six spaces, and weaves
        /// beyond the number of groups end the method.
        /// </summary>
        public virtual void SimulateTouchOrBarCard(List<SolnoVia.MsgCardData> WeaveCardList)
        {
            for (int i = 0; i < WeaveCardList.Count;i++)
            {
                if (i >= mTouchOrBar.Length)
                {
                    return;
                }
                TouchOrBarGroup TouchOrBar = mTouchOrBar[i];
                if (null == TouchOrBar)
                {
                    continue;
                }
                
                TouchOrBar.RefreshCardState(true);
                SolnoVia.MsgCardData WeaveCard = WeaveCardList[i];
                TouchOrBar.RefreshTouchOrBar(WeaveCard);
                
                Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position*3;
                mHandParent.transform.localPosition = pos;
                // Checked on every weave, so the held card may be shown again with the value of
                // the player's last hand card.
                if (MahJongGlobal.CheckCardNormal(mGamePlayer.HandCard.Count))
                {
                    ShowAholdCard(GamePlayer.HandCard[mGamePlayer.HandCard.Count - 1].card);
                }
            }
        }

        public virtual void ShowTouchCard(SolnoVia.MsgCardData WeaveData)
        {
            if (null == WeaveData)
            {
                return;
            }
			// Only the WIK_PENGPENG action is handled; any other action is ignored.
			if (WeaveData.wik != (uint)EWeaveAction.WIK_PENGPENG) 
			{
				return;
			}
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            // The hand slides three card spaces over touch_move_time to make room for the new
            // group.
            mHandParent.transform.DOLocalMove(pos, mMahJongInitData.touch_move_time);
            
            // Uses the last entry of the player's WeaveCard list, so the new weave must already be
            // added there; an empty list gives index -1.
            ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveData);
        }

        public virtual void ShowBarCard(SolnoVia.MsgCardData WeaveCard)
        {
            if (WeaveCard.wik != (uint)EWeaveAction.WIK_GANG)
            {
                return;
            }
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            
            // Barkind 3 does not add a group: it finds the existing group whose card matches and
            // refills it, leaving the hand where it is; any other barkind shifts the hand and
            // fills the newest group.
            if (WeaveCard.barkind != 3u)
            {
                mHandParent.transform.DOLocalMove(pos, mMahJongInitData.bar_move_time);
                ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
            }
            else
            {   
                for (int i = 0; i < GamePlayer.WeaveCard.Count; i++)
                {
                    SolnoVia.MsgCardData hand = GamePlayer.WeaveCard[i];
                    if (null == hand)
                    {
                        // A null entry ends the search without updating any group.
                        return;
                    }
                    if (WeaveCard.card != hand.card)
                    {
                        continue;
                    }
                    ShowTouchOrBarWeave(i, WeaveCard);
                    break;
                }
            }
        }

        public virtual void ShowSanZhiJianCard(SolnoVia.MsgCardData WeaveData)
        {
            if (WeaveData.wik != (uint)EWeaveAction.WIK_SAN_GENG)
            {
                return ;
            }
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            // Uses bar_move_time, like ShowBarCard and ShowSiXiFengCard, rather than
            // touch_move_time.
            mHandParent.transform.DOLocalMove(pos, mMahJongInitData.bar_move_time);

            ShowSanZhiJianOrSiXiFengWeave(GamePlayer.WeaveCard.Count - 1, WeaveData);
        }

        public virtual void ShowSiXiFengCard(SolnoVia.MsgCardData WeaveData)
        {
            if (WeaveData.wik != (uint)EWeaveAction.WIK_SI_GENG)
            {
                return;
            }
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            mHandParent.transform.DOLocalMove(pos, mMahJongInitData.bar_move_time);

            ShowSanZhiJianOrSiXiFengWeave(GamePlayer.WeaveCard.Count - 1, WeaveData);
        }

        public virtual void ShowZuanCard(SolnoVia.MsgCardData WeaveCard)
        {
            // The action must equal 16384u exactly; the hand then shifts over touch_move_time like
            // a peng.
            if (WeaveCard.wik != 16384u)
            {
                return;
            }
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            mHandParent.transform.DOLocalMove(pos, mMahJongInitData.touch_move_time);
            
            ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        public HandCardGUI GetCurOutCardInstance()
        {
            // An out card index other than AholdIndex is used directly as a hand slot, with only a
            // 0 to MaxHandNum - 1 range check.
            if (mGameScenes.CurrOutCard.index != MahJongGlobal.AholdIndex)
            {
                if (mGameScenes.CurrOutCard.index < 0)
                {
                    return null;
                }
                if (mGameScenes.CurrOutCard.index >= MahJongGlobal.MaxHandNum)
                {
                    return null;
                }
                HandCardGUI HandCard = mHandCardList[mGameScenes.CurrOutCard.index];
                if (null == HandCard)
                {
                    return null;
                }
                return HandCard;
            }
            
            // For the held index, the held card is returned when either its value or its index
            // matches the out card.
            if (mAholdCard.CardValue == mGameScenes.CurrOutCard.card || mAholdCard.CardIndex == mGameScenes.CurrOutCard.index)
            {
                return mAholdCard;
            }

            // Otherwise the hand is searched from the right, so with duplicate values the
            // rightmost matching card is returned.
            for (int i = mHandCardList.Count - 1; i >= 0;i-- )
            {
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                if (HandCard.CardValue == mGameScenes.CurrOutCard.card)
                {
                    return HandCard;
                }
            }

            return null;
        }

        public void PlayAnBarCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            // Every voice method follows this pattern: fetch the player's WeChatData through
            // HeadPoolModule by username and pid, then pick the first audio ID when Sex is 2 and
            // the second otherwise; a missing player, module or data plays nothing.
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);
            
            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004104 : 10004103);
        }

        public void PlayMingBarCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004104 : 10004103);
        }

        public void PlaySZJCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004097 : 10004047);
        }

        public void PlaySXFCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004096 : 10004046);
        }

        public void PlayZuanCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004095 : 10004045);
        }

        public void PlayTouchCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004099 : 10004049);
        }

        public void PlayEatCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004095 : 10004045);
        }

        public void PlayGuoCardSound()
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10004085 : 10004035);
        }

        public void PlayCathecticSound(uint unValue)
        {
            if (mGamePlayer == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            // Values 0 and 1 share one pair of audio IDs and 2 and 3 share another; any other
            // value plays nothing.
            switch (unValue)
            {
                case 0:         // 单拱
                    AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10005038 : 10005035);
                    break;
                case 1:         // 拱龙
                    AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10005038 : 10005035);
                    break;
                case 2:         // 背拱
                    AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10005037 : 10005034);
                    break;
                case 3:         // 回拱
                    AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? 10005037 : 10005034);
                    break;
            }
        }

        public virtual void CreateHandCardInsetance() 
        {
            // Runs only while the list is empty, so repeated calls do not duplicate cards.
            if (mHandCardList.Count > 0)
            {
                return;
            }

            // The bound is inclusive; when InitHandCard is below MaxHandNum the loop creates
            // InitHandCard + 1 cards and never reaches the held card branch.
            for (int i = 0; i <= MahJongGlobal.InitHandCard; i++)
            {
                if (i == MahJongGlobal.MaxHandNum)
                {
                    ShowAholdCard(0);
                    return;
                }

                GameObject Instance = NGUITools.AddChild(mHandParent, mHandCardPrefab);
                Instance.transform.localPosition = mMahJongInitData.init_position + i * mMahJongInitData.card_space_position;
                HandCardGUI HandCard = Instance.gameObject.GetComponent<HandCardGUI>();
                if (null == HandCard)
                {
                    // An instance without HandCardGUI stays under mHandParent but is not tracked,
                    // so later slots shift down one position in the list.
                    continue;
                }
                HandCard.RefreshPosition();
                HandCard.RefreshCardState(false); 
                mHandCardList.Add(HandCard);
            }
        }

        public virtual void ShowEatCard(SolnoVia.MsgCardData WeaveCard)
        {
            if (null == WeaveCard)
            {
                return;
            }

            // Accepts any action with at least one of the bits 1, 2 or 4 set; the same mask picks
            // the eat masking in ShowRiverMask.
            if (!Convert.ToBoolean(WeaveCard.wik & 7u))
            {
                return;
            }
            Vector3 pos = mHandParent.transform.localPosition + mMahJongInitData.card_space_position * 3;
            mHandParent.transform.DOLocalMove(pos, mMahJongInitData.touch_move_time);

            ShowTouchOrBarWeave(GamePlayer.WeaveCard.Count - 1, WeaveCard);
        }

        // 显示碰杠的操作
        public virtual void ShowTouchOrBarWeave(int index, SolnoVia.MsgCardData weaveCard)
        {
            // Only the upper bound is checked, so callers passing WeaveCard.Count - 1 need at
            // least one weave.
            if (index >= mTouchOrBar.Length)
            {
                return;
            }

            TouchOrBarGroup TouchOrBar = mTouchOrBar[index];
            if (null == TouchOrBar)
            {
                return;
            }
            TouchOrBar.RefreshCardState(true);
            TouchOrBar.RefreshTouchOrBar(weaveCard);
        }

        public virtual void ShowSanZhiJianOrSiXiFengWeave(int Index, SolnoVia.MsgCardData WeaveCard)
        {
            if (Index >= mTouchOrBar.Length)
            {
                return;
            }
            TouchOrBarGroup TouchOrBar = mTouchOrBar[Index];
            if (null == TouchOrBar)
            {
                return;
            }
            TouchOrBar.RefreshCardState(true);
            TouchOrBar.RefreshTouchOrBar(WeaveCard);
        }

        public void PlayOutFaceSound(int id)
        {
            ChatFace face = ChatConfig.Instance.GetFaceString(id);
            if (face == null)
            {
                return;
            }

            // The current effect audio stops before the voice lookup, so it is silenced even when
            // no voice ends up playing.
            AudioManager.Instance.StopEffectAudio();

            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
            
            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? face.face_wuman : face.face_man);
        }

        /// <summary>
        /// Highlights cards matching the selected hand card: a river card with the same value gets
        /// SelectMinColor, other river cards SelectMaxColor, and hui cards keep the hui color; a
        /// null HandCard sets every non-hui card back to SelectMaxColor.
        /// </summary>
        public void ShowRiverMask(HandCardGUI HandCard)
        {
            for (int i = 0; i < mRiverCardList.Length; i++)
            {
                RiverCardGUI RiverCard = mRiverCardList[i];
                if (null == RiverCard)
                {
                    continue;
                }
                if (!RiverCard.IsShowState)
                {
                    // The river fills from slot 0, so the first hidden slot ends the scan.
                    break;
                }

                if (RiverCard.CardValue != mGameScenes.CurrHuiCard)
                {
                    RiverCard.SetColorValue(null != HandCard && HandCard.CardValue == RiverCard.CardValue ?
                          MahJongGlobal.SelectMinColor : MahJongGlobal.SelectMaxColor);
                }
                else
                {
                     SetHuierColor(RiverCard.CardValue, RiverCard.mHandBMSprite);
                }
            }

            for (int i = 0; i < mTouchOrBar.Length;i++ )
            {
                TouchOrBarGroup TouchOrBar = mTouchOrBar[i];
                if (null == TouchOrBar)
                {
                    continue;
                }

                // Groups whose action has none of the bits 1, 2 or 4 use the touch mask and the
                // rest use the eat mask; 0 is passed when no card is selected.
                if (!Convert.ToBoolean(TouchOrBar.mWeaveData.wik & 7u))
                {
                    TouchOrBar.ShowMaskTouch(null != HandCard ? HandCard.CardValue : 0);
                }
                else
                {
                    TouchOrBar.ShowMaskEat(null != HandCard ? HandCard.CardValue : 0);
                }
            }
        }

        public void RefreshShowDownCard(SolnoVia.MsgShowDown ShowDown, bool State)
        {
            if (null == ShowDown)
            {
                return;
            }
            mAholdCard.RefreshCardState(false);
            DestroyHandCardList();
            int idx = 0;
            // When a winning card is given and the hand size leaves 2 after dividing by 3, for
            // example 14 cards, one copy of hu_card is taken out of the message's own list
            // (List.Remove drops the first match), leaving 13.
            if(ShowDown.hu_card != 0&&(ShowDown.hand_card.Count - 2) % 3 == 0)
            {
                ShowDown.hand_card.Remove(ShowDown.hu_card);
            }
            // Right-aligns the hand in the showdown row: 14 slots and 13 cards give idx 1, filling
            // slots 1 to 13; more cards than slots shows nothing.
            idx = mShowDownCardList.Count - ShowDown.hand_card.Count;
            if (idx < 0)
            {
                return;
            }

            for (int i = 0; i < ShowDown.hand_card.Count; i++)
            {
                if (i + idx >= mShowDownCardList.Count)
                {
                    continue;
                }
                ShowDownCardGUI ShowDownCard = mShowDownCardList[i + idx];
                if (null == ShowDownCard)
                {
                    continue;
                }
                SetHuierColor(ShowDown.hand_card[i], ShowDownCard.mHandBMSprite);  
                ShowDownCard.RefreshCardState(State);
                ShowDownCard.RefreshZMSprite(ShowDown.hand_card[i]);
            }

            // The winning card gets its own slot only while more than one card remains in the
            // wall.
            if(ShowDown.hu_card != 0 && mGameScenes.CurrSurplusCount > 1)
            {
                SetHuierColor(ShowDown.hu_card, mAholdShowDownCard.mHandBMSprite);
                mAholdShowDownCard.RefreshCardState(State);
                mAholdShowDownCard.RefreshZMSprite(ShowDown.hu_card);
            }
        }

        public void SetHuierColor(uint Card, UISprite SpriteBM)
        {
            // Compares against the scene's current hui card, so mGameScenes must be set by
            // InitSeats.
            if (Card == mGameScenes.CurrHuiCard)
            {
                SpriteBM.color = MahJongGlobal.HuierColor;
            }
            else
            {
                SpriteBM.color = MahJongGlobal.SelectMaxColor;
            }
        }

        public void ResetShowDownCard(bool State)
        {
            for (int i = 0; i < mShowDownCardList.Count; i++)
            {
                ShowDownCardGUI ShowDownCard = mShowDownCardList[i];
                if (null == ShowDownCard)
                {
                    continue;
                }
                ShowDownCard.RefreshCardState(State);
            }
            // The separate winning-card slot is reset along with the row.
            mAholdShowDownCard.RefreshCardState(State);
        }

        public void ResetData(bool state)
        {
            mTouchOrBarIDX = 0;
            // Hides the panel, the held card and the hand, optionally plays the role tween in
            // reverse, then shows the panel again; ShowStateMoney(true) runs last, so RoleInfo
            // ends active whatever state was.
            ShowStateHead(false);
            ShowStateMoney(false);
            ShowAholdCardState(false);
            DestroyHandCardList();
            if (state)
            {
                mRoleInfo.mTweenPosition.PlayReverse();
            }
            mRoleInfo.ShowMask(false);
            ShowStateHead(state);
            ShowStateMoney(true);

            ShowCathState(false);
            mOutGuoBaiLao.ReSetData();
            // Also clears the count label, the "guo bai lao" widget and the flower count before
            // the next round.
            mRoleInfo.RefreshFlowerCount(-1);
        }

        public void PlayTouchOrBarErCiSound(SolnoVia.MsgCardData weaveCard)
        {
            // An action of 16 plays the touch voice and 1, 2 or 4 the eat voice; anything else is
            // a bar, where barkind 2 or 5 picks the an bar voice and the rest the ming bar voice.
            if (weaveCard.wik == 16u)
            {
                PlayTouchCardSound();
            }
            else if (weaveCard.wik == 1u || weaveCard.wik == 2u || weaveCard.wik == 4u)
            {
                PlayEatCardSound();
            }
            else if (weaveCard.barkind == 2u || weaveCard.barkind == 5u)
            {
                PlayAnBarCardSound();
            }
            else 
            {
                PlayMingBarCardSound();
            }
        }
        
        void EventTextureHead(ButtonScript obj, object args, int param1, int param2)
        {
            // BindRoleId is unsigned, so this rejects only zero, meaning no role is bound.
            if (0 >= BindRoleId)
            {
                return;
            }
            PlayerData pPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            // The clicked seat's role ID is stored in PlayerData before the other-player panel
            // opens, so that panel can read it.
            pPlayerData.LOOKROLEID = BindRoleId;
            UIManager.GetInstance().OpenUI(EnumUIType.OtherPlayerGUI_3);
        }

        void InitSeats()
        {
            // The seat enum value is the config key; the init data is loaded before the checks
            // below, so it is set even when the method returns early.
            mMahJongInitData = MahJongConfig.Instance.GetMahJongInitData((int)mBindSeats);
            mGameScenes = (Game.Instance.CurScene as MahJongGameScenes);
            // An early return here, or when the player or common data is missing, leaves the head
            // click handler unregistered and later fields unassigned.
            if (mGameScenes == null)
            {
                return;
            }
            mGamePlayer = mGameScenes.GetRolePlayer(BindRoleId);

            if (mGamePlayer == null)
            {
                return;
            }
            mMahJongCommonData = MahJongConfig.Instance.GetMahJongCommonData();
            if (mMahJongCommonData == null)
            {
                return;
            }

            UIManager.SetButtonEventHandler(mRoleInfo.mTextureHead.gameObject,EnumButtonEvent.OnClick, EventTextureHead, 0, 0);

        }

        void PlayOutCardSound()
        {
            if (GamePlayer == null)
            {
                return;
            }
            // The voice comes from the card's own texture data for the current out card, with a
            // man and a woman audio ID per card.
            MahJongTexture Texture = MahJongCardConfig.Instance.GetMahJongData(mGameScenes.CurrOutCard.card);
            if (Texture == null)
            {
                return;
            }
            HeadPoolModule tHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();

            if (tHeadPoolModule == null)
            {
                return;
            }
            WeChatData weChatData = tHeadPoolModule.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (weChatData == null)
            {
                return;
            }

            AudioManager.Instance.PlayGameAudio(weChatData.Sex == 2 ? Texture.wumanAudioID : Texture.manAudioID);
        }

        /// <summary>
        /// Adds up the values of shown hand cards only; for example shown cards 3 and 5 give 8, and
        /// the uint sum wraps on overflow.
        /// </summary>
        public uint GetHandListValue()
        {
            uint nValue = 0;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                if (!HandCard.IsShowState())
                {
                    continue;
                }
                nValue += HandCard.CardValue;
            }
            return nValue;
        }

        public uint GetHandListCount()
        {
            uint nValue = 0;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                HandCardGUI HandCard = mHandCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                if (!HandCard.IsShowState())
                {
                    continue;
                }
                nValue += 1;
            }
            return nValue;
        }

        public uint GetRiverListCount()
        {
            uint nValue = 0;
            // Counts every shown slot across the whole array, without stopping at the first hidden
            // one as ShowRiverMask does.
            for (int i = 0; i < mRiverCardList.Length; i++)
            {
                RiverCardGUI RiverCard = mRiverCardList[i];
                if (null == RiverCard)
                {
                    continue;
                }
                if (!RiverCard.IsShowState)
                {
                    continue;
                }
                nValue += 1;
            }
            return nValue;
        }

        public uint GetWeaveListCount()
        {
            uint nValue = 0;
            for (int i = 0; i < mTouchOrBar.Length; i++)
            {
                TouchOrBarGroup WeaveCard = mTouchOrBar[i];
                if (null == WeaveCard)
                {
                    continue;
                }
                if (!WeaveCard.IsShowState())
                {
                    continue;
                }
                nValue += 1;
            }
            return nValue;
        }

        public void RefreshGuoBaiLao(uint count)
        {
            // Only counts 1 to 4 show the widget; 0 or anything above 4 hides it.
            if (count <= 0 || count > 4)
            {
                mOutGuoBaiLao.gameObject.SetActive(false);
                return;
            }
            mOutGuoBaiLao.gameObject.SetActive(true);
            mOutGuoBaiLao.RefreshBaiLao(mGameScenes.CurrHuiCard, count);
        }

        public void ResetAholdFlower(uint card)
        {
            // Does nothing while 4 or more cards remain in the wall.
            if (mGameScenes.CurrSurplusCount >= 4)
            {
                return;
            }
            if (MahJongGlobal.IsExistAllFlower(card))
            {
                // Registers ResetAholdCard with GlobalTimerTrigger, passing 1, instead of clearing
                // the held card at once.
                GlobalTimerTrigger.AddTimerEvent(ResetAholdCard,1);
            }
        }

    }
}
