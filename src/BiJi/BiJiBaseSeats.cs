/*
 * Base view for one seat at the card table. It holds the seat's hand card panels, its table
 * (river) card panels, the head info, the score labels and the effect hooks. Setting BindSeats
 * looks up the current scene and this seat's player by BindRoleId and wires the head click, so
 * BindRoleId and RoleInfo must be set before it. River cards are addressed three to a row (slots
 * 0–2, 3–5, 6–8) and are filled from server card data. Coroutines and DOTween tweens then scale,
 * flip or fade them in. The score labels hold one label per row plus a last total label, which the
 * end-of-round methods fill and animate. Several virtual methods have empty bodies here.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using SolnoVia;

namespace BiJi
{
    public class BiJiBaseSeats : MonoBehaviour
    {
        /// <summary>
        /// The hand cards now in play, a subset of mHandAllCardList. RestHandCards rebuilds it by
        /// card value, and ClearHandCards empties it without destroying any objects.
        /// </summary>
        protected List<BiJiCardUIPanel> mHandCardList = new List<BiJiCardUIPanel>();  // 手牌牌list

        /// <summary>
        /// Holds every hand card panel object. ClearHandCardsObject destroys these panels and
        /// clears both lists.
        /// </summary>
        protected List<BiJiCardUIPanel> mHandAllCardList = new List<BiJiCardUIPanel>();   // 所有手牌牌除去静态界面的

        public List<BiJiCardUIPanel> HandCardList
        {
            get { return mHandCardList; }
        }

        public List<BiJiCardUIPanel> HandAllCardList
        {
            get { return mHandAllCardList; }
        }

        /// <summary>
        /// Table cards, three slots per row: 0–2 front, 1 row of 3–5 middle, 6–8 back, as
        /// ShowSunbMitCards fills them. The end-of-round methods index it by row times three.
        /// </summary>
        public List<BiJiCardUIPanel> mRiverAllCardList = new List<BiJiCardUIPanel>();   // 所有桌牌

        public List<BiJiCardUIPanel> RiverCardList
        {
            get { return mRiverAllCardList; }
        }

        public GameObject mSendCardPosition;  // 打牌的起始位置

        public GameObject mHandParent;       // 自己手牌的父节点

        public Vector3 mOutCardStartPos = new Vector3();  // 桌牌显示的起始位置

        /// <summary>
        /// ResetHandPos treats a zero value as no saved position and then leaves the hand parent
        /// where it is.
        /// </summary>
        private Vector3 mHandPos = new Vector3();  // 手牌的起始位置

        public RoleInfo mRoleInfo;      // 头像信息

        private BiJiSeats mBindSeats;  // 绑定的座位信息

        public BiJiSeats BindSeats
        {
            get { return mBindSeats; }
            // Assigning runs InitSeats straight away, so BindRoleId must already hold this seat's
            // id and RoleInfo must be bound, or the lookups use the wrong player.
            set
            {
                mBindSeats = value;
                InitSeats();
            }
        }


        private BiJiPlayer mGamePlayer;

        public BiJiPlayer GamePlayer
        {
            get { return mGamePlayer; }
            set { mGamePlayer = value; }
        }

        public RoleInfo RoleInfo
        {
            get { return mRoleInfo; }
            set { mRoleInfo = value; }
        }

        public GameObject mHandCardPrefab;  // 预制件

        public TweenPosition mRoleInfoTween;


        private ulong mBindRoleId;

        public ulong BindRoleId
        {
            get { return mBindRoleId; }
            set { mBindRoleId = value; }
        }

        public BiJiGameBaseScene mGameScenes;

        private BiJiCardLayout mCardLayout;

        public BiJiCardLayout HandCardLayout
        {
            get { return mCardLayout; }
            set { mCardLayout = value; }
        }

        /// <summary>
        /// Needs mGameScenes, which InitSeats sets, so calling this before BindSeats is assigned
        /// reaches a null scene.
        /// </summary>
        public bool IsSelf()
        {
            return mGameScenes.CurrPlayerData.PID == mBindRoleId;
        }


        public GameObject mRiverPrefab;

        public GameObject mRiverParent;

        private bool mIsTurnCard;

        public bool IsTurnCard
        {
            get { return mIsTurnCard; }
            set { mIsTurnCard = value; }
        }

        public BiJiSeatsEffect mRunFastSeatsEffect;

        public UIFont mFont_1;
        public UIFont mFont_2;
        private bool mIsSubmit;
        public UILabel mLableHappy;

        public bool IsSubmitCard
        {
            get { return mIsSubmit; }
            set { mIsSubmit = value; }
        }

        private uint mSumScore;

        public uint SumScore
        {
            get { return mSumScore; }
            set { mSumScore = value; }
        }

        #region 头像状态控件的开显隐
        /// <summary>
        /// 开头像
        /// </summary>
        public virtual void ShowStateHead(bool state)
        {
            // Every head-state toggle below returns quietly when no RoleInfo is bound.
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(state);
            RoleInfo.RefreshHeadTexture(BindRoleId);
            // The tween is played forward whatever state is passed, so hiding the head still runs
            // the forward tween.
            mRoleInfoTween.PlayForward();
        }

        /// <summary>
        /// 在线状态
        /// </summary>
        public virtual void RefreshOnlineState(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.RefreshOnlineState(state);
        }

        /// <summary>
        /// 刷新卡牌状态
        /// </summary>
        public virtual void RefreshCardState(bool state)
        {

        }

        /// <summary>
        /// 开金钱显示
        /// </summary>
        public virtual void ShowStateMoney(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(state);
        }

        /// <summary>
        /// 开显示名称
        /// </summary>
        public virtual void ShowStateName(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(state);
            RoleInfo.ShowName(BindRoleId);
        }

        /// <summary>
        /// 开遮罩
        /// </summary>
        public virtual void ShowStateMask(bool state)
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.ShowMask(state);
        }
        #endregion

        public virtual void ResetScoreLabel()
        {
            // Row labels are cleared and restacked 50 units apart, so three rows sit at y 0, -50
            // and -100. The last label, the total, is only cleared and keeps its position; the
            // list needs at least one label.
            for (int i = 0; i < mLabelScore.Count - 1; i++)
            {
                mLabelScore[i].text = string.Empty;
                mLabelScore[i].transform.localPosition = new Vector3(0, -50 * i, 0);
            }
            mLabelScore[mLabelScore.Count - 1].text = string.Empty;
        }

        /// <summary>
        /// 显示头像
        /// </summary>
        public virtual void MoveHead()
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(true);
        }

        /// <summary>
        /// 界面上看见移动头像的操作
        /// </summary>
        public virtual void SimulationMoveHead()
        {
            if (null == RoleInfo)
            {
                return;
            }
            RoleInfo.gameObject.SetActive(true);
        }

        /// <summary>
        /// 发手牌
        /// </summary>
        public virtual void SendHandCard()
        {
            GameDebug.Log(" show hand card ... ");
        }

        /// <summary>
        /// 出牌
        /// </summary>
        public virtual bool HandOutCard()
        {
            PlayOutCardSound();
            return true;
        }

        /// <summary>
        /// 开始出牌
        /// </summary>
        public virtual void StartOutCard()
        {
            GameDebug.Log(" start out card ... ");
        }

        #region 清除东西
        /// <summary>
        /// 清除手牌
        /// </summary>
        public virtual void DestroyHandCardList()
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // this loop and every child is reached.
            for (int i = 0; i < mHandParent.transform.childCount; i++)
            {
                Transform tmp = mHandParent.transform.GetChild(i);
                if (null == tmp)
                {
                    continue;
                }
                Destroy(tmp.gameObject);
            }

            // Only mHandCardList is cleared here; mHandAllCardList keeps its references to the
            // destroyed panels.
            mHandCardList.Clear();
        }

        /// <summary>
        /// 重置手牌的显示位置
        /// </summary>
        public virtual void ResetHandPos()
        {
            // A zero mHandPos means no position was recorded, so the parent is not moved back to
            // the origin.
            if (Vector3.zero == mHandPos)
            {
                return;
            }
            mHandParent.gameObject.transform.localPosition = mHandPos;
        }

        public List<UILabel> mLabelScore = new List<UILabel>();

        #endregion


        #region 声音


        void PlayOutCardSound()
        {
        }

        public void PlayOutFaceSound(int id)
        {
            // An unknown face id returns without sound. Current effect audio is stopped before the
            // new clip so the two do not overlap.
            ChatFace chatConfig = ChatConfig.Instance.GetFaceString(id);
            if (null == chatConfig)
            {
                return;
            }

            //关闭设备播放
            AudioManager.Instance.StopEffectAudio();
            HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
            if (null == module)
            {
                return;
            }
            // With no profile data the face_man1 clip plays. Sex value 2 selects face_wuman1, and
            // any other value selects face_man1.
            WeChatData data = module.GetWeChatBaseData(GamePlayer.PlayerInfo.username, GamePlayer.PlayerInfo.pid);

            if (null == data)
            {
                AudioManager.Instance.PlayGameAudio(chatConfig.face_man1);
                return;
            }

            AudioManager.Instance.PlayGameAudio(data.Sex == 2 ? chatConfig.face_wuman1 : chatConfig.face_man1);
        }

        #endregion
        #region 事件回调函数
        /// <summary>
        /// 查看角色面板事件
        /// </summary>
        private void EventTextureHead(ButtonScript obj, object args, int param1, int param2)
        {
            // BindRoleId is unsigned, so this only rejects zero, meaning no player is bound.
            if (BindRoleId <= 0)
            {
                return;
            }
            PlayerData data = ModuleManager.Instance.GetModule<PlayerData>();
            // The id to view is handed over through PlayerData before the panel opens, so it must
            // be written first.
            data.LOOKROLEID = BindRoleId;

            UIManager.GetInstance().OpenUI(EnumUIType.BiJiOtherPlayerGUI);
        }
        #endregion

        /// <summary>
        /// 初始化座位数据
        /// </summary>
        private void InitSeats()
        {
            // If either lookup fails, the head click stays unwired. mGameScenes can still be set
            // when only the player lookup fails.
            mGameScenes = Game.Instance.CurScene as BiJiGameBaseScene;
            if (mGameScenes == null)
            {
                return;
            }
            mGamePlayer = mGameScenes.GetRolePlayer(BindRoleId);
            if (mGamePlayer == null)
            {
                return;
            }

            UIManager.SetButtonEventHandler(RoleInfo.mTextureHead.gameObject, EnumButtonEvent.OnClick, EventTextureHead);
        }

        /// <summary>
        /// 敦化
        /// </summary>
        public virtual void SetCardLayout()
        {
        }

        public void SetAllHandCardsMove()
        {
            // Null panels are skipped. After every card gets its position tween, depths are
            // reassigned by list index.
            for (int i = 0; i < mHandAllCardList.Count; i++)
            {
                BiJiCardUIPanel tmp = mHandAllCardList[i];
                if (tmp != null)
                {
                    tmp.AddTPosition();
                }
            }

            SetAllHandsCardsLayoutInfo();
        }

        public void SetAllHandsCardsLayoutInfo()
        {
            for (int i = 0; i < mHandAllCardList.Count; i++)
            {
                // Depth follows list order, so reordering mHandAllCardList changes how the cards
                // stack.
                mHandAllCardList[i].SetSpriteDepthByIndex(i);
            }
        }

        /// <summary>
        /// Centres cards around zero with spacing CARDDIS * 0.02; e.g. 4 cards and spacing 1 give a
        /// start of -(2 - 0.5) = -1.5, so positions -1.5, -0.5, 0.5, 1.5.
        /// </summary>
        public float GetOffsetX(int i)
        {
            // The count comes from HandCardList, not the full list. With three cards and spacing
            // 1, half width is 1.5 and the start is -1, so the positions are -1, 0 and 1.
            int CardAmount = HandCardList.Count;
            int mod = CardAmount % 2;
            float CardHeight = BiJiCardConfig.Instance.HeightLayout[0];
            float offsetX = BiJiGlobal.CARDDIS * 0.02f;
            float halfOffsetX = CardAmount * 0.5f * offsetX;
            float startOffsetX = -(halfOffsetX - 0.5f * offsetX);

            return startOffsetX + offsetX * i;

        }


        public void ClearHandCards()
        {
            mHandCardList.Clear();
        }

        public void ClearHandCardsObject()
        {
            for (int i = 0; i < mHandAllCardList.Count; i++)
            {
                BiJiCardUIPanel tmp = mHandAllCardList[i];
                if (tmp != null)
                {
                    tmp.DestoryObject();
                }
            }
            mHandCardList.Clear();
            mHandAllCardList.Clear();
        }

        public void RestHandCards(List<BiJiCard> cardList)
        {
            // A null or empty list keeps the current subset unchanged.
            if (cardList == null || cardList.Count == 0)
            {
                return;
            }
            ClearHandCards();
            for (int i = 0; i < cardList.Count; i++)
            {
                BiJiCard info = cardList[i];
                // Matching is by card value, and the result follows cardList order. A value with
                // no panel is skipped. With duplicate values, Find returns the same first panel
                // each time.
                BiJiCardUIPanel cont = mHandAllCardList.Find(obj => obj.CardInfo.card == info.card);
                if (null != cont)
                {
                    mHandCardList.Add(cont);
                }
            }
        }

        public virtual void LayoutHandCards()
        {
        }

        /// <summary>
        /// 桌牌头像的移动
        /// </summary>
        public virtual void OutCardMove()
        {

        }

        /// <summary>
        /// 重置桌牌初始的坐标点
        /// </summary>
        public virtual void SetOutCardStartPos(List<BiJiCard> cardList)
        {
            // The base version ignores cardList and only zeroes the start position.
            mOutCardStartPos = Vector3.zero;
        }

        /// <summary>
        /// 配牌中
        /// </summary>
        public virtual void PeiPaiZhong()
        {

        }

        /// <summary>
        /// 关闭配牌功能
        /// </summary>
        public virtual void StopPeiPaiZhong()
        {

        }

        public UITexture mTexturePeiPaiZhong;

        /// <summary>
        /// 庄家推到别的家的时候显示牌型
        /// </summary>
        public virtual void ShowSunbMitCards(MsgCCClientCardData data)
        {
            if (null == data)
            {
                return;
            }
            // Front cards go to river slots 0–2, middle cards to 3–5 and back cards to 6–8. The
            // offsets 3 and 6 fit rows of at most three cards.
            for (int i = 0; i < data.front_card.Count; i++)
            {
                BiJiCardUIPanel six = RiverCardList[i];
                if (null == six)
                {
                    continue;
                }
                BiJiCard card = new BiJiCard(data.front_card[i].card);
                // Rotation is zeroed before the face is set so the card shows face on.
                six.transform.localEulerAngles = new Vector3(0, 0, 0);
                six.SetCardInfo(card);
            }

            for (int i = 0; i < data.middle_card.Count; i++)
            {
                BiJiCardUIPanel six = RiverCardList[i + 3];
                if (null == six)
                {
                    continue;
                }
                BiJiCard card = new BiJiCard(data.middle_card[i].card);
                six.transform.localEulerAngles = new Vector3(0, 0, 0);
                six.SetCardInfo(card);
            }

            for (int i = 0; i < data.back_card.Count; i++)
            {
                BiJiCardUIPanel six = RiverCardList[i + 6];
                if (null == six)
                {
                    continue;
                }
                BiJiCard card = new BiJiCard(data.back_card[i].card);
                six.transform.localEulerAngles = new Vector3(0, 0, 0);
                six.SetCardInfo(card);
            }
            // The faces are set first, then the reveal coroutine shows every river slot in order.
            StartCoroutine(ShowRiverCardIE());
        }

        IEnumerator ShowRiverCardIE()
        {

            // Cards are revealed one after another, 0.03 s apart. Each scales from 0.6 to 1 over
            // 0.06 s, so with nine cards the last one starts about 0.24 s in.
            for (int i = 0; i < RiverCardList.Count; i++)
            {
                var HandCard = RiverCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                HandCard.gameObject.SetActive(true);
                HandCard.transform.localScale = Vector3.one * 0.6f;
                HandCard.PlayerAlphaAnimation(false);
                HandCard.transform.DOScale(1, 0.06f).OnComplete(() =>
                {
                    // On completion, scale is forced to exactly one before alpha is set.
                    HandCard.transform.localScale = Vector3.one;
                    HandCard.SetFirstCardAlpha();
                });


                yield return new WaitForSeconds(0.03f);
            }
        }

        /// <summary>
        /// 结束时显示牌型(没推牌)
        /// </summary>
        public virtual void ShowEndHandCardsWithNoSubMit(List<MsgCCCardData> cardList)
        {
            if (cardList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < cardList.Count; i++)
            {
                // Entry i fills slots 3i to 3i+2, and j % 3 picks its card. For i = 1, slots 3, 4
                // and 5 take card_info 0, 1 and 2, so each entry needs three card_info items.
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel six = RiverCardList[j];

                    if (null == six)
                    {
                        continue;
                    }
                    BiJiCard card = new BiJiCard(cardList[i].card_info[j % 3].card);
                    six.transform.localEulerAngles = new Vector3(0, 0, 0);
                    six.SetCardInfo(card);
                }
            }
            StartCoroutine(ShowRiverCardIE());
        }

        /// <summary>
        /// 结束时显示牌型
        /// </summary>
        public virtual void ShowRiverCard()
        {

            for (int i = 0; i < RiverCardList.Count; i++)
            {
                BiJiCardUIPanel six = RiverCardList[i];
                if (null == six)
                {
                    continue;
                }
                six.SetFirstCardAlpha();
            }
        }

        // 已提交的牌直接摆出来，只有自己的座位（BiJiSeatsBottom）有
        public virtual void ShowEndHandCardsSuimGUI(List<MsgCCCardData> cardDataList)
        {
        }

        /// <summary>
        /// 结束时显示牌型
        /// </summary>
        public virtual void ShowEndHandCards(List<MsgCCCardData> cardList)
        {
            if (cardList.Count == 0)
            {
                return;
            }

            // Uses the same slot mapping as above, but sets alpha at once with no reveal
            // coroutine, so the cards appear without animation.
            for (int i = 0; i < cardList.Count; i++)
            {
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel six = RiverCardList[j];

                    if (null == six)
                    {
                        continue;
                    }
                    BiJiCard card = new BiJiCard(cardList[i].card_info[j % 3].card);
                    six.transform.localEulerAngles = new Vector3(0, 0, 0);
                    six.SetCardInfo(card);
                    six.SetFirstCardAlpha();

                }
            }
        }

        public UIFont mFont_2_h;

        public UIFont mFont_1_h;

        public virtual void ShowEndHandCardsInfo(List<MsgCCCardData> cardList, long sum)
        {
            if (cardList.Count == 0)
            {
                return;
            }

            for (int i = 0; i < cardList.Count; i++)
            {
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel six = RiverCardList[j];

                    if (null == six)
                    {
                        continue;
                    }
                    BiJiCard card = new BiJiCard(cardList[i].card_info[j % 3].card);
                    six.transform.localEulerAngles = new Vector3(0, 0, 0);
                    six.SetCardInfo(card);
                }

            }

            // The coroutine reveals the cards first and only then writes the total into the last
            // score label.
            StartCoroutine(ShowEndHandCardsInfoIE(cardList, sum));
        }

        IEnumerator ShowEndHandCardsInfoIE(List<MsgCCCardData> cardList, long sum)
        {
            for (int i = 0; i < RiverCardList.Count; i++)
            {
                var HandCard = RiverCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                HandCard.gameObject.SetActive(true);
                HandCard.transform.localScale = Vector3.one * 0.6f;
                // Alpha is set both before and after the scale tween, so the card is visible
                // during the whole reveal.
                HandCard.SetCardAlpha(true);
                HandCard.transform.DOScale(1, 0.06f).OnComplete(() =>
                {
                    HandCard.transform.localScale = Vector3.one;
                    HandCard.SetCardAlpha(true);
                });

                yield return new WaitForSeconds(0.03f);


            }
            // A total of zero or more uses mFont_1 with a plus sign, so 5 shows "+5". A negative
            // total uses mFont_2, so -3 shows "-3".
            if (mLabelScore.Count > 0)
            {
                mLabelScore[mLabelScore.Count - 1].bitmapFont = sum >= 0 ? mFont_1 : mFont_2;

                mLabelScore[mLabelScore.Count - 1].text = sum >= 0 ? "+" + sum : sum.ToString();

                mLabelScore[mLabelScore.Count - 1].alpha = 1;
            }
        }

        /// <summary>
        /// 显示结束时牌型
        /// </summary>
        public virtual void ShowEndHandCardAniStep(MsgCCCardData cardData, int index)
        {
            StartCoroutine(ShowEndHandCardAniStepIE(cardData, index));
        }

        /// <summary>
        /// index is the row: 0 for front, 1 for middle, 2 for back. It selects slots 3*index to
        /// 3*index+2.
        /// </summary>
        IEnumerator ShowEndHandCardAniStepIE(MsgCCCardData cardData, int index)
        {
            if (cardData == null)
            {
                yield break;
            }

            // A row with fewer than three cards is not shown at all.
            if (cardData.card_info.Count < 3)
            {
                yield break;
            }

            BiJiCardUIPanel riverCard = RiverCardList[index * 3];
            if (null == riverCard)
            {
                yield break;
            }
            riverCard.gameObject.SetActive(true);
            BiJiCard card = new BiJiCard(cardData.card_info[0].card);
            riverCard.SetCardInfo1(card);
            Sequence seq = DOTween.Sequence();
            // The card turns to 90 degrees in 0.35 s and back again (yoyo, 0.7 s in total). At
            // 0.36 s, just after the edge-on point, alpha is set so the change is hidden mid-flip.
            seq.Append(riverCard.transform.DORotate(new Vector3(0, 90, 0), 0.35f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear));
            seq.InsertCallback(0.36f, () =>
            {
                riverCard.SetCardAlpha(true);
            });


            // All three sequences start in the same frame, so the row's cards flip together. A
            // missing panel stops the cards after it from flipping.
            BiJiCardUIPanel riverCard1 = RiverCardList[index * 3 + 1];
            if (null == riverCard1)
            {
                yield break;
            }
            riverCard1.gameObject.SetActive(true);
            BiJiCard card1 = new BiJiCard(cardData.card_info[1].card);
            riverCard1.SetCardInfo1(card1);
            Sequence seq1 = DOTween.Sequence();
            seq1.Append(riverCard1.transform.DORotate(new Vector3(0, 90, 0), 0.35f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear));
            seq1.InsertCallback(0.36f, () =>
            {
                riverCard1.SetCardAlpha(true);
            });

            BiJiCardUIPanel riverCard2 = RiverCardList[index * 3 + 2];
            if (null == riverCard2)
            {
                yield break;
            }
            riverCard2.gameObject.SetActive(true);
            BiJiCard card2 = new BiJiCard(cardData.card_info[2].card);
            riverCard2.SetCardInfo1(card2);

            Sequence seq2 = DOTween.Sequence();
            seq2.Append(riverCard2.transform.DORotate(new Vector3(0, 90, 0), 0.35f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear));
            seq2.InsertCallback(0.36f, () =>
            {
                riverCard2.SetCardAlpha(true);
            });

            yield return null;
        }

        /// <summary>
        /// 显示结束时牌型
        /// </summary>
        public virtual void ShowEndScoreStep(MsgCCCardData cardData, int index, int sum)
        {
            // An index with no matching label is ignored. The sum argument is not read here.
            if (mLabelScore.Count <= index)
            {
                return;
            }

            // single_score is converted to float before the sign test, and the text uses the same
            // "+" rule as the totals.
            float score = cardData.single_score;
            mLabelScore[index].bitmapFont = score >= 0 ? mFont_1 : mFont_2;
            mLabelScore[index].alpha = 1;
            mLabelScore[index].text = score >= 0 ? "+" + score : score.ToString();

            // Passes the player, the row index and the row's card type to the seat effect.
            mRunFastSeatsEffect.RefreshSpriteType(GamePlayer, index, (int)cardData.card_type);
        }

        public virtual void ShowEndHappyScore(long happy, long sum)
        {
            Vector3 startPos = mLableHappy.transform.localPosition;

            // Needs at least one score label. The last one is the total, and the bonus label flies
            // to it.
            Vector3 endPos = mLabelScore[mLabelScore.Count - 1].transform.localPosition;

            float hapyNum = happy;
            mLableHappy.bitmapFont = hapyNum >= 0 ? mFont_1 : mFont_2;

            mLableHappy.alpha = 1;
            mLableHappy.text = hapyNum >= 0 ? "+" + hapyNum : hapyNum.ToString();

            // The bonus text waits 0.8 s, then slides onto the total label in 0.5 s. On arrival it
            // hides, returns to its start, and the total label shows sum.
            mLableHappy.transform.DOLocalMove(new Vector3(endPos.x, endPos.y, endPos.z), 0.5f, false).SetDelay(0.8f).OnComplete(() =>
            {
                mLableHappy.alpha = 0;
                mLableHappy.transform.localPosition = startPos;
                mLabelScore[mLabelScore.Count - 1].bitmapFont = sum >= 0 ? mFont_1 : mFont_2;
                mLabelScore[mLabelScore.Count - 1].text = sum >= 0 ? "+" + sum : sum.ToString();

                mLabelScore[mLabelScore.Count - 1].alpha = 1;
            });
            // The row labels start their own matching slide in the same frame, so all of them
            // converge on the total together.
            SetLableScore();

        }

        private void SetLableScore()
        {
            // Needs at least three labels, with the last one as the total. Each start position is
            // captured before its tween so it can be restored after the label hides.
            Vector3 endPos = mLabelScore[mLabelScore.Count - 1].transform.localPosition;
            Vector3 startPos1 = mLabelScore[0].transform.localPosition;
            mLabelScore[0].transform.DOLocalMove(new Vector3(endPos.x, endPos.y, endPos.z), 0.5f, false).SetDelay(0.8f).OnComplete(() =>
            {
                mLabelScore[0].alpha = 0;
                mLabelScore[0].transform.localPosition = startPos1;
            });
            Vector3 startPos2 = mLabelScore[1].transform.localPosition;
            mLabelScore[1].transform.DOLocalMove(new Vector3(endPos.x, endPos.y, endPos.z), 0.5f, false).SetDelay(0.8f).OnComplete(() =>
            {
                mLabelScore[1].alpha = 0;
                mLabelScore[1].transform.localPosition = startPos2;
            });
            Vector3 startPos3 = mLabelScore[2].transform.localPosition;
            mLabelScore[2].transform.DOLocalMove(new Vector3(endPos.x, endPos.y, endPos.z), 0.5f, false).SetDelay(0.8f).OnComplete(() =>
            {
                mLabelScore[2].alpha = 0;
                mLabelScore[2].transform.localPosition = startPos3;
            });
        }

        public virtual void SubmittedCard()
        {
        }

        /// <summary>
        /// 创建除自己之外三家的手牌实例化
        /// </summary>
        public virtual void CreateHandCardInsetance()
        {

        }

        /// <summary>
        /// 发手牌
        /// </summary>
        public virtual void SendHandCard(int idx, int playerCount)
        {
            GameDebug.Log(" show hand card ... ");
        }

        protected virtual void SendFirstCardState(int start, int count, bool State)
        {

        }

        /// <summary>
        /// 重置所有的手牌(牌为0张)
        /// </summary>
        public virtual void ResetHandCardBySubMit()
        {
            // Blanks each hand panel. Unlike ResetHandCard, it leaves the give-up sprite and the
            // river cards as they are.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel six = mHandCardList[i];
                if (null == six)
                {
                    continue;
                }
                six.SetCardInfo(null);
                six.RefreshCardState(false);
            }
        }

        public GameObject mGiveUpSpriteObj;

        /// <summary>
        /// 重置所有的手牌(牌为0张)
        /// </summary>
        public virtual void ResetHandCard()
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel six = mHandCardList[i];
                if (null == six)
                {
                    continue;
                }
                six.SetCardInfo(null);
                six.RefreshCardState(false);
                // The give-up sprite is hidden inside the loop, so with no hand cards it keeps its
                // current state.
                mGiveUpSpriteObj.SetActive(false);
            }

            // River cards and score labels are reset after the hand cards.
            ResetRiverCard();
        }

        public virtual void ResetRiverCard()
        {
            // Blanks every river card, then hides and empties every score label, the total
            // included.
            for (int i = 0; i < RiverCardList.Count; i++)
            {
                BiJiCardUIPanel six = RiverCardList[i];
                if (null == six)
                {
                    continue;
                }
                six.SetCardInfo(null);
                six.RefreshCardState(false);
            }

            for (int i = 0; i < mLabelScore.Count; i++)
            {
                mLabelScore[i].alpha = 0;
                mLabelScore[i].text = string.Empty;
            }
        }

        /// <summary>
        /// 重置前start个手牌状态
        /// </summary>
        public virtual void ShowHandCardState(int start, int count, bool State = true)
        {
            // Runs only when count equals the hand size. Alpha is then set for cards from start to
            // the end, so start 3 and count 9 on nine cards touches indices 3–8.
            if (mHandCardList.Count != count)
            {
                return;
            }

            for (int i = start; i < count; i++)
            {
                BiJiCardUIPanel six = mHandCardList[i];

                if (null == six)
                {
                    continue;
                }
                six.SetFirstCardAlpha();
            }
        }

        /// <summary>
        /// 认输
        /// </summary>
        public virtual void RefreshGiveUpCard()
        {

        }

        /// <summary>
        /// 认输小结算
        /// </summary>
        public virtual void RefreshGiveUpCardSmallShowDown()
        {
            // Blanks the hand cards, then shows the give-up sprite and plays the seat's surrender
            // effect.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel six = mHandCardList[i];
                if (null == six)
                {
                    continue;
                }
                six.SetCardInfo(null);
                six.RefreshCardState(false);
            }
            mGiveUpSpriteObj.SetActive(true);
            mRunFastSeatsEffect.PlayTouXiang();
        }
    }
}
