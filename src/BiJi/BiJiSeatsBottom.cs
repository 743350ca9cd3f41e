/*
 * Drives the hand-card and river-card visuals for the seat shown at the bottom of the table. Hand
 * panels are instantiated once into mHandCardList, 130 units apart on x, and registered with a
 * BiJiPickItem component. Dealing fills them from the sorted GamePlayer.HandList and reveals them
 * one by one in a coroutine that ends by sending a BJ_REFRESHNOTICESTATE notification. The river
 * methods fill RiverCardList in three groups of three (slots 0–2, 3–5, 6–8) from server card data.
 * The reset methods return panels to their stored ToMovePosition and clear their raised or usable
 * flags, and the give-up path also shows a give-up sprite and effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using SolnoVia;
using MessageDefine;
using UnityEngine.UI;

namespace BiJi
{ 
    //==========玩家自己在下面====
    public class BiJiSeatsBottom : BiJiBaseSeats 
    {
        IEnumerator coroutine;

        /// <summary>
        /// Looked up on this seat's own GameObject when the hand panels are created; every created
        /// hand card is registered with it there.
        /// </summary>
        public BiJiPickItem mPickItem;
        int TimerID;
        int idx = 0;      //记录点击最后那张牌的下标位置
        float offsetX;   //记录点击牌后的偏移位置，防止左右超出出牌区
        public BiJiSeatsBottom()
        {
            
        }
        //重置所有手牌的位置和面板信息等
        public override void ResetHandCardBySubMit()
        {
            // Each panel is emptied and slid to local (520, 0, 0) over 0.4 s. Only when that tween
            // completes is it hidden and snapped back to its slot, so it returns to ToMovePosition
            // already invisible. card is declared inside the loop, so each completion callback
            // acts on its own panel.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                card.SetCardInfo(null);
                card.transform.DOLocalMove(new Vector3(520f, 0f, 0f), 0.4f).OnComplete(() => {
                    card.RefreshCardState(false);
                    card.transform.localPosition = card.ToMovePosition;
                });
            }
        }
        /// <summary>
        /// Clears the raised flag on every non-null hand panel at once, with no tween, unlike
        /// RefreshResetHandCardAll.
        /// </summary>
        public void SetCardNormal()
        {
            for(int i=0;i<mHandCardList.Count;i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if(null == card) continue;
                card.IsUp = false;
            }
        }

        /// <summary>
        /// 创建手牌UI实例化
        /// </summary>
        public override void CreateHandCardInsetance()
        {
            //如果已经创建则不走这里了
            if (mHandCardList.Count > 0) return;

            // Slot x is i * 130: index 3 sits at x = 390. y comes from BiJiGlobal.STARTPOS and z
            // keeps the prefab's own value.
            for (int i = 0; i <BiJiGlobal.MAX_CARDS; i++)
            {
                GameObject obj = NGUITools.AddChild(mHandParent, mHandCardPrefab);
                BiJiCardUIPanel card = obj.gameObject.GetComponent<BiJiCardUIPanel>();
                if (null == card) continue;

                //赋值每个UI的初始位置
                card.ToMovePosition = new Vector3(0 + i * 130, BiJiGlobal.STARTPOS.y, card.transform.localPosition.z);
                //设置Depth层级关系
                card.SetSpriteDepthByIndex(i);
                //刷新UI位置信息
                card.RefreshPosition();
                //刷新UI显示状态为不显示，默认显示
                card.RefreshCardState(false);
                // Records the slot index; RefreshSortHandCard reassigns it from list order.
                card.CardIndex = i; 

                //添加到手牌集合中
                mHandCardList.Add(card);
            }

            //添加Pick 控件到每个手牌
            for(int i = 0;i<mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                // The pick component is read from the seat, not from the card. If it is missing,
                // the method returns before any card is registered, and because mHandCardList is
                // already filled, the early guard stops a later call from retrying.
                mPickItem = gameObject.GetComponent<BiJiPickItem>();

                if (null == mPickItem) return;
                mPickItem.AddPickItem(card.gameObject);
            }
        }

        /// <summary>
        /// 发牌
        /// </summary>
        /// <param name="index">当前玩家下标</param>
        /// <param name="playerCount">玩家总数</param>
        public override void SendHandCard(int index, int playerCount)
        {
            // The hand is sorted in place through mGameScenes before it is read, so panel i gets
            // the i-th card in sorted order.
            if (null == GamePlayer) return;
            mGameScenes.SortCardList(GamePlayer.HandList);
            List<BiJiCard> cardsList = GamePlayer.HandList;
            //逐次显示手牌
            for (int i = 0; i < cardsList.Count; i++)
            {
                // Cards beyond the number of panels are ignored.
                if (i >= mHandCardList.Count) break;

                BiJiCard card = cardsList[i];
                if (null == card) continue;


                BiJiCardUIPanel handCard = mHandCardList[i];
                if (null == handCard) continue;

                // Card data is assigned now with the false flag and the bottom alpha is set false;
                // the visible reveal happens later, in ShowHandCardEffect.
                handCard.SetCardInfo(card,false);
                handCard.SetBottomAlpha(false);
            }
            // The seat index becomes the coroutine's Count, which only sets the start delay.
            StartCoroutine(ShowHandCardEffect(index, playerCount));
        }

        /// <summary>
        /// 依次发牌的表现
        /// </summary>
        /// <param name="Count">序列</param>
        /// <param name="playerCount">玩家总数(极速游戏最大2人次数，极速初始玩法只有单次发牌的情况)</param>
        /// <returns></returns>
        IEnumerator ShowHandCardEffect(int Count, int playerCount)
        {
            // The delay grows with seat index: seat 4 waits 4 * 0.05 = 0.2 s before its first
            // card.
            float IntervalTime = Count * 0.05f;//发牌间隔时间
            yield return new WaitForSeconds(IntervalTime);
            // Nine cards are revealed 0.1 s apart, each with a sound. Passing i as both start and
            // count makes SendFirstCardState touch exactly one panel, because its loop bound is
            // inclusive.
            for (int i = 0; i < 9; i++)
            {
                AudioManager.Instance.PlayGameAudio(20000030);

                SendFirstCardState(i, i ,true);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);

            // Sent after a further 0.5 s, so seat 0 sends it about 0.9 + 0.5 = 1.4 s after dealing
            // starts.
            Notification notification = new Notification("BJ_REFRESHNOTICESTATE", this);
            notification.Send();
        }
        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // The range start..count is inclusive. Indices past the list are skipped rather than
            // ending the loop.
            for (int i = start; i <=count; i++)
            {
                if (i >= mHandCardList.Count) continue;
                BiJiCardUIPanel card = mHandCardList[i];

                if (null == card) continue;
                card.gameObject.SetActive(true);

                card.SetBottomAlpha(State);
                card.transform.localPosition = card.ToMovePosition;
            }
        }
        /// <summary>
        /// 显示手牌状态  显示范围值是小于
        /// </summary>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="State"></param>
        public override void ShowHandCardState(int start, int count,bool State)
        {
            if (null == GamePlayer) return;
            List<BiJiCard> cardsList = GamePlayer.HandList;
            // The upper bound is exclusive here: (0, 3) shows panels 0, 1 and 2.
            for (int i = start; i < count; i++)
            {
                if (i >= mHandCardList.Count) continue;
                BiJiCardUIPanel card = mHandCardList[i];

                if (null == card) continue;
                card.gameObject.SetActive(true);

                // The hand list is read with the panel index, so it must hold at least count
                // entries.
                BiJiCard data = cardsList[i];
                if (null == data) continue;
                card.SetCardInfo(data, true);
                card.SetBottomAlpha(true);
            }
        }
        //发牌且显示牌
        public void ShowHandCard()
        {
            if (null == GamePlayer) return;
            mGameScenes.SortCardList(GamePlayer.HandList);
            List<BiJiCard> cardsList = GamePlayer.HandList;

            // Reads a fixed nine panels and nine cards with no length check, so both lists need at
            // least nine entries.
            for (int i = 0; i < 9; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;

                BiJiCard data = cardsList[i];
                if (null == data) continue;
                card.SetCardInfo(data, true);
                card.SetBottomAlpha(true);
            }
        }
       //牌型提示时摆牌
        public override void ShowSunbMitCards(MsgCCClientCardData data)
        {
            // Front cards fill river slots 0–2, middle cards 3–5 and back cards 6–8.
            if (data != null)
            {
                //设置头道三张牌
                for (int i = 0; i < data.front_card.Count; i++)
                {
                    BiJiCardUIPanel card = RiverCardList[i];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(data.front_card[i].card);
                    card.SetCardInfo(cardkey);
                }

                //设置二道三张牌
                for (int i = 0; i < data.middle_card.Count; i++)
                {
                    BiJiCardUIPanel card = RiverCardList[i + 3];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(data.middle_card[i].card);
                    card.SetCardInfo(cardkey);
                }

                //设置尾道三张牌
                for (int i = 0; i < data.back_card.Count; i++)
                {
                    BiJiCardUIPanel card = RiverCardList[i + 6];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(data.back_card[i].card);
                    card.SetCardInfo(cardkey);
                }
            }
            // The animation runs even when data is null, replaying whatever the river panels
            // already show.
            StartCoroutine(ShowBottomRiverCardIE());
        }

        //摆牌「比牌的时候显示」
        public override void ShowEndHandCardsInfo(List<MsgCCCardData> cardList, long sum)
        {
            base.ShowEndHandCardsInfo(cardList,sum);
        }

        //牌局结束不发牌的时候显示手牌摆拍
        public override void ShowEndHandCardsWithNoSubMit(List<MsgCCCardData> cardList)
        {
            // An empty list leaves the river untouched and skips the animation.
            if (cardList.Count == 0) return;
            for (int i = 0; i < cardList.Count; i++)
            {
                // Group i fills river slots i*3 to i*3+2, and j % 3 maps each slot back to 0–2
                // inside that group's card_info. For example, group 1 fills slots 3, 4 and 5 from
                // card_info[0], [1] and [2].
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel card = RiverCardList[j];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(cardList[i].card_info[j % 3].card);                            
                    card.SetCardInfo(cardkey);
                }
            }
            StartCoroutine(ShowBottomRiverCardIE());
        }
        /// <summary>
        /// Each river panel starts at 0.6 scale and grows to full size over 0.06 s. The next panel
        /// starts 0.03 s later, so neighbouring animations overlap.
        /// </summary>
        IEnumerator ShowBottomRiverCardIE()
        {
            for (int i = 0; i < RiverCardList.Count; i++)
            {
                BiJiCardUIPanel card = RiverCardList[i];
                if (null == card) continue;
                card.gameObject.SetActive(true);
                card.transform.localScale = Vector3.one * 0.6f;
                card.PlayerAlphaAnimation(false);

                card.transform.DOScale(1f, 0.06f).OnComplete(() =>
                {
                    // Forces an exact unit scale once the tween ends.
                    card.transform.localScale = Vector3.one;
                    card.SetFirstCardAlpha();
                });
                yield return new WaitForSeconds(0.03f);
            }
        }
        /// <summary>
        /// Uses the same group-to-slot mapping as ShowEndHandCardsWithNoSubMit but shows the panels
        /// at once, with no scale animation.
        /// </summary>
        public override void ShowEndHandCards(List<MsgCCCardData> cardDataList)
        {
            if (cardDataList.Count == 0) return;

            for (int i = 0; i < cardDataList.Count; i++)
            {
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel card = RiverCardList[j];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(cardDataList[i].card_info[j % 3].card);
                    card.SetCardInfo(cardkey);

                    card.gameObject.SetActive(true);
                    card.SetFirstCardAlpha();
                }
            }
        }
        /// <summary>
        /// Same mapping as ShowEndHandCards, but the alpha is set through SetCardAlpha(true)
        /// instead of SetFirstCardAlpha.
        /// </summary>
        public override void ShowEndHandCardsSuimGUI(List<MsgCCCardData> cardDataList)
        {
            if (cardDataList.Count == 0) return;//不摆牌

            for (int i = 0; i < cardDataList.Count; i++)
            {
                for (int j = i * 3; j < i * 3 + 3; j++)
                {
                    BiJiCardUIPanel card = RiverCardList[j];
                    if (null == card) continue;
                    var cardkey = new BiJiCard(cardDataList[i].card_info[j % 3].card);
                    card.SetCardInfo(cardkey);
                    card.gameObject.SetActive(true);
                    card.SetCardAlpha(true);
                }
            }
        }
        public override void ShowEndHandCardAniStep(MsgCCCardData cardData,int index)
        {
            base.ShowEndHandCardAniStep(cardData, index);
        }
        public override void ShowEndScoreStep(MsgCCCardData cardData, int index,int sum)
        {
            base.ShowEndScoreStep(cardData, index, sum);
        }
        public override void ShowEndHappyScore(long happy,long sum)
        {
            base.ShowEndHappyScore(happy,sum);
        }

        //主要用来刷新出牌的时候牌的出现
        public void RefreshHandCardPosition()
        {
            // Packs only panels flagged canUseNow into consecutive 130-unit slots, keeping each
            // panel's current y. If panels 1 and 3 are unusable, panels 0, 2 and 4 move to x 0,
            // 130 and 260.
            int index = 0;
            if (mHandCardList.Count <= 0) return;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                if (mHandCardList[i] != null && mHandCardList[i].canUseNow)  //判断是否可以移动
                {
                    Vector3 EndVector = new Vector3(0 + index * 130, mHandCardList[i].transform.localPosition.y, 0f);
                    mHandCardList[i].transform.DOLocalMove(EndVector, 0.03f);
                    index = index + 1;
                }
            }
        }

        //刷新手牌位置「配牌够牌后继续发的牌向下移动」
        public void RefreshSortHandCard()
        {
            // The first pass rewrites every panel's home slot, depth and CardIndex from its list
            // position. ToMovePosition therefore keeps full spacing even for panels the second
            // pass skips.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;

                //赋值每个UI的初始位置
                card.ToMovePosition = new Vector3(0 + i * 130, BiJiGlobal.STARTPOS.y, card.transform.localPosition.z);
                //设置Depth层级关系
                card.SetSpriteDepthByIndex(i);
                card.CardIndex = i; 
            }


            int index = 0;
            if (mHandCardList.Count <= 0) return;

            // The second pass packs usable panels leftwards like RefreshHandCardPosition, but with
            // a slower 0.3 s tween.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                if (mHandCardList[i] != null && mHandCardList[i].canUseNow)  //判断是否可以移动
                {
                    Vector3 EndVector = new Vector3(0 + index * 130, mHandCardList[i].transform.localPosition.y, 0f);
                    mHandCardList[i].transform.DOLocalMove(EndVector, 0.3f);
                    index = index + 1;
                }
            }
        }

        //刷新所有的手牌状态
        public void RefreshResetHandCardAll()
        {
            // Every non-null panel is marked usable and tweened back to its home slot over 0.3 s.
            // IsUp is cleared only when the tween completes.
            for (int i = 0; i < HandCardList.Count; i++)
            {
                if (HandCardList[i] != null)
                {
                    HandCardList[i].canUseNow = true;
                    if (HandCardList[i].canUseNow)
                    {
                        BiJiCardUIPanel card = HandCardList[i];
                        card.transform.DOLocalMove(card.ToMovePosition, 0.3f).OnComplete(() => {
                            card.transform.localPosition = card.ToMovePosition;
                            card.IsUp = false;  //获取图片状态
                        });
                    }
                }
            }
        }
        /// <summary>
        /// The immediate variant: it restores scale, alpha and flags without moving any panel.
        /// </summary>
        public void RefreshResetHandCardAllByNoCard()
        {
            for (int i = 0; i < HandCardList.Count; i++)
            {
                if (HandCardList[i] != null)
                {
                    HandCardList[i].transform.localScale = Vector3.one;
                    HandCardList[i].SetCardAlpha(true);
                    HandCardList[i].canUseNow = true;
                    HandCardList[i].IsUp = false;  //获取图片状态
                }
            }
        }
        //刷新所有的手牌状态
        public void RefreshResetHandCardAllByNoCard1()
        {
            // Clears the raised flag only on panels still marked usable.
            for (int i = 0; i < HandCardList.Count; i++)
            {
                if (HandCardList[i] != null && HandCardList[i].canUseNow)
                {
                    HandCardList[i].IsUp = false;  //获取图片状态
                }
            }
        }
        //隐藏手牌
        public override void RefreshGiveUpCard()
        {
            // The first pass snaps every panel home and resets its flags before the second pass
            // empties the panels and slides them out.
            for (int i = 0; i < HandCardList.Count; i++)
            {
                if (HandCardList[i] != null)
                {
                    HandCardList[i].canUseNow = true;
                    HandCardList[i].transform.localPosition = HandCardList[i].ToMovePosition;
                    HandCardList[i].IsUp = false;  //获取图片状态
                }
            }
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                card.SetCardInfo(null);
                // The give-up sprite and effect are triggered inside each panel's completion
                // callback, so they fire once per panel.
                card.transform.DOLocalMove(new Vector3(520f, 0f, 0f), 0.4f).OnComplete(() => {
                    card.RefreshCardState(false);
                    card.transform.localPosition = card.ToMovePosition;
                    mGiveUpSpriteObj.SetActive(true);
                    mRunFastSeatsEffect.PlayTouXiang();
                });
            }
        }
    }
}
