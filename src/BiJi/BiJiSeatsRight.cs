/*
 * Drives the hand-card display for a seat whose cards are rotated 90 degrees and stacked downward
 * along local Y. CreateHandCardInsetance creates the panels once into mHandCardList, and on later
 * calls it only re-applies the rotation. The deal, PeiPaiZhong shake, reset and give-up methods
 * animate those panels and return each one to its ToMovePosition. The shake coroutine runs while
 * GamePlayer.PeiPaiZhong is true and finishes through StopPeiPaiZhong. OutCardMove plays from
 * mOutCardStartPos, which SetOutCardStartPos sets to this seat's right-side start. The
 * end-of-round overrides defer to the base seat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SolnoVia;
using UnityEngine;

namespace BiJi
{
    /// <summary>
    /// 上家
    /// </summary>
    public class BiJiSeatsRight : BiJiBaseSeats
    {
        public override void ResetHandCardBySubMit()
        {

            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                if (null != cardObj)
                {
                    cardObj.SetCardInfo(null);
                    // Each panel slides to local (0,-100,0) in 0.4 s, then its own callback hides
                    // it and puts it back in its slot.
                    cardObj.transform.DOLocalMove(new Vector3(0, -100f, 0), 0.4F).OnComplete(() =>
                    {
                        cardObj.RefreshCardState(false);
                        cardObj.transform.localPosition = cardObj.ToMovePosition;
                    });
                }
            }
        }

        /// <summary>
        /// 配牌中
        /// </summary>
        public override void PeiPaiZhong()
        {
            this.StartCoroutine(this.PeiPaiZhongIE());
        }

        private IEnumerator PeiPaiZhongIE()
        {
            if (GamePlayer == null)
            {
                yield break;
            }

            // Clearing GamePlayer.PeiPaiZhong ends the loop after the current 1.8 s wait, and then
            // StopPeiPaiZhong runs.
            while (GamePlayer.PeiPaiZhong)
            {
                mTexturePeiPaiZhong.alpha = 1;
                for (int k = 0; k < mHandCardList.Count; k++)
                {
                    BiJiCardUIPanel cardObj = mHandCardList[k];
                    if (null != cardObj)
                    {
                        // This seat nudges toward negative X: card k moves to x=-20 after k*0.15 s
                        // and comes back 0.15 s later.
                        cardObj.transform.DOLocalMoveX(-20, 0.15F).SetDelay(k * 0.15F).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                        {
                            // X and Z return to 0 while Y is kept, because the stacked slots
                            // differ only in Y.
                            cardObj.transform.localPosition = new Vector3(0, cardObj.transform.localPosition.y, 0);
                        });
                    }
                }
                yield return new WaitForSeconds(1.8F);
            }

            this.StopPeiPaiZhong();
        }

        /// <summary>
        /// 停止配牌中
        /// </summary>
        public override void StopPeiPaiZhong()
        {
            // Clearing the flag here also lets a running shake coroutine exit at its next check.
            GamePlayer.PeiPaiZhong = false;
            for (int k = 0; k < mHandCardList.Count; k++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[k];
                if (null != cardObj)
                {
                    cardObj.transform.localPosition = new Vector3(0, cardObj.transform.localPosition.y, 0);
                }
            }
            mTexturePeiPaiZhong.alpha = 0;
        }

        /// <summary>
        /// 显示出牌动画
        /// </summary>
        public override void ShowRiverCard()
        {
            base.ShowRiverCard();
        }

        /// <summary>
        /// 显示组牌和打枪信息
        /// </summary>
        /// <param name="cardList"></param>
        /// <param name="sum"></param>
        public override void ShowEndHandCardsInfo(List<MsgCCCardData> cardList, long sum)
        {
            base.ShowEndHandCardsInfo(cardList, sum);
        }

        /// <summary>
        /// 显示手牌
        /// </summary>
        /// <param name="cardDataList"></param>
        public override void ShowEndHandCards(List<MsgCCCardData> cardDataList)
        {
            base.ShowEndHandCards(cardDataList);
        }

        public override void ShowEndHandCardAniStep(MsgCCCardData cardData, int index)
        {
            base.ShowEndHandCardAniStep(cardData, index);
        }

        /// <summary>
        /// 显示最后得分
        /// </summary>
        /// <param name="cardData"></param>
        /// <param name="index"></param>
        /// <param name="sum"></param>
        public override void ShowEndScoreStep(MsgCCCardData cardData, int index, int sum)
        {
            base.ShowEndScoreStep(cardData, index, sum);
        }

        public override void ShowEndHappyScore(long happy, long sum)
        {
            base.ShowEndHappyScore(happy, sum);
        }

        public override void OutCardMove()
        {
            // After the base move, the river restarts at mOutCardStartPos and tweens to
            // SEATRIGHTENDPOS.
            base.OutCardMove();
            // 0.15 s gives a brief slide rather than a jump.
            float time = 0.15f;
            Vector3 desPos = BiJiGlobal.SEATRIGHTENDPOS;
            mRiverParent.transform.localPosition = mOutCardStartPos;

            TweenPosition.Begin(mRiverParent, time, desPos);
        }

        public override void SetOutCardStartPos(List<BiJiCard> cardList)
        {
            base.SetOutCardStartPos(cardList);
            // Assigned after the base call, so this seat always starts from
            // BiJiGlobal.SEATRIGHTPOS.
            mOutCardStartPos = BiJiGlobal.SEATRIGHTPOS;
        }

        public override void CreateHandCardInsetance()
        {

            // When panels already exist, only their 90-degree rotation is applied again, and no
            // new ones are created.
            if (mHandCardList.Count > 0)
            {
                for (int i = 0; i < mHandCardList.Count; i++)
                {
                    mHandCardList[i].transform.localEulerAngles = new Vector3(0, 0, 90);//手牌横放
                }
            }
            else
            {
                for (int i = 0; i < BiJiGlobal.MAX_CARDS; i++)
                {
                    GameObject go = NGUITools.AddChild(mHandParent, mRiverPrefab);
                    BiJiCardUIPanel handCard = go.gameObject.GetComponent<BiJiCardUIPanel>();
                    if (null == handCard)
                    {
                        continue;
                    }
                    // Slot i sits at y = -i*OffsetXCard; with an offset of 25, card 4 sits at
                    // y=-100.
                    handCard.ToMovePosition = new Vector3(0, -i * BiJiCardConfig.Instance.OffsetXCard, handCard.transform.localPosition.z);
                    handCard.transform.localEulerAngles = new Vector3(0, 0, 90);//手牌横放
                    handCard.SetSpriteDepthByIndex(i);
                    handCard.RefreshPosition();
                    handCard.RefreshCardState(false);
                    mHandCardList.Add(handCard);
                }
            }
        }

        public override void SendHandCard(int index, int playerCount)
        {
            if (GamePlayer == null)
            {
                return;
            }
            List<BiJiCard> cardlist = this.GamePlayer.HandList;
            this.StartCoroutine(ShowHandCardEffect(index, playerCount));
        }

        private IEnumerator ShowHandCardEffect(int Count, int playerCount)
        {
            // The index argument sets the start delay at 0.05 s per step; for example, index 3
            // waits 0.15 s.
            float IntervalTime = Count * 0.05f;
            yield return new WaitForSeconds(IntervalTime);
            // Panels 0 to 8 appear one at a time, 0.1 s apart, about 0.9 s in all.
            for (int i = 0; i < 9; i++)
            {
                SendFirstCardState(i, i, true);
                yield return new WaitForSeconds(0.1F);
            }
        }

        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // start and count form an inclusive index range, and indices past the end of the list
            // are skipped.
            for (int i = start; i <= count; i++)
            {
                if (i >= mHandCardList.Count)
                {
                    continue;
                }
                BiJiCardUIPanel handCardPanel = mHandCardList[i];
                if (null == handCardPanel)
                {
                    continue;
                }
                handCardPanel.gameObject.SetActive(true);
                handCardPanel.SetFirstCardAlpha();
                handCardPanel.transform.localPosition = handCardPanel.ToMovePosition;
            }
        }

        public override void RefreshGiveUpCard()
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                if (null != cardObj)
                {
                    cardObj.SetCardInfo(null);
                    // Each panel's callback also shows the give-up sprite and plays PlayTouXiang,
                    // so these run once per non-null panel.
                    cardObj.transform.DOLocalMove(new Vector3(0, -100f, 0), 0.4F).OnComplete(() =>
                    {
                        cardObj.RefreshCardState(false);
                        cardObj.transform.localPosition = cardObj.ToMovePosition;
                        mGiveUpSpriteObj.SetActive(true);
                        mRunFastSeatsEffect.PlayTouXiang();
                    });
                }
            }
        }

    }
}
