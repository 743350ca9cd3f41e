/*
 * Drives the hand-card display for a seat whose unrotated cards run along positive local X.
 * CreateHandCardInsetance builds mHandCardList only once; the deal, PeiPaiZhong shake, reset and
 * give-up methods then move those panels and finish each one at its ToMovePosition. The shake
 * coroutine loops while GamePlayer.PeiPaiZhong stays true and ends through StopPeiPaiZhong, which
 * clears the flag. OutCardMove reads mOutCardStartPos, so SetOutCardStartPos has to run first. The
 * end-of-round overrides defer to the base seat.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    /// <summary>
    /// 对家
    /// </summary>

    public class BiJiSeatsLeft : BiJiBaseSeats
    {
        public override void ResetHandCardBySubMit()
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                if (null != cardObj)
                {
                    cardObj.SetCardInfo(null);
                    // Cards slide to local (100,0,0) over 0.4 s before being hidden and put back
                    // at ToMovePosition. Each callback captures its own loop-local panel.
                    cardObj.transform.DOLocalMove(new Vector3(100f, 0, 0), 0.4F).OnComplete(() =>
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

            // The flag is re-read each pass, so clearing it stops the shake after the current 1.8
            // s wait.
            while (GamePlayer.PeiPaiZhong)
            {
                mTexturePeiPaiZhong.alpha = 1;
                for (int k = 0; k < mHandCardList.Count; k++)
                {
                    BiJiCardUIPanel cardObj = mHandCardList[k];
                    if (null != cardObj)
                    {
                        // This seat shakes on Y: card k rises to y=20 after k*0.15 s and drops
                        // back over the next 0.15 s.
                        cardObj.transform.DOLocalMoveY(20, 0.15F).SetDelay(k * 0.15F).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                        {
                            // Y and Z are reset to 0 while X is kept, because this seat's
                            // ToMovePosition varies only in X.
                            cardObj.transform.localPosition = new Vector3(cardObj.transform.localPosition.x, 0, 0);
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
            // Clearing the flag here also ends a running PeiPaiZhongIE at its next check.
            GamePlayer.PeiPaiZhong = false;
            for (int k = 0; k < mHandCardList.Count; k++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[k];
                if (null != cardObj)
                {
                    cardObj.transform.localPosition = new Vector3(cardObj.transform.localPosition.x, 0, 0);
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
            // The base move runs first, and this override then restarts the river from
            // mOutCardStartPos.
            base.OutCardMove();
            // 0.15 s gives a short visible slide from SEATLEFTPOS to SEATLEFTENDPOS.
            float time = 0.15f;
            Vector3 desPos = BiJiGlobal.SEATLEFTENDPOS;
            mRiverParent.transform.localPosition = mOutCardStartPos;

            TweenPosition.Begin(mRiverParent, time, desPos);
        }

        public override void SetOutCardStartPos(List<BiJiCard> cardList)
        {
            base.SetOutCardStartPos(cardList);
            mOutCardStartPos = BiJiGlobal.SEATLEFTPOS;
        }

        public override void CreateHandCardInsetance()
        {
            // Once the list is filled, later calls do nothing, so panels are created only on the
            // first call.
            if (mHandCardList.Count > 0)
            {
                return;
            }
            for (int i = 0; i < BiJiGlobal.MAX_CARDS; i++)
            {
                GameObject go = NGUITools.AddChild(mHandParent, mRiverPrefab);
                BiJiCardUIPanel handCard = go.gameObject.GetComponent<BiJiCardUIPanel>();
                if (null == handCard)
                {
                    continue;
                }
                // Cards spread rightward by OffsetXCard; with an offset of 30, card 3 sits at
                // x=90. Unlike the rotated seats, no rotation is applied here.
                handCard.ToMovePosition = new Vector3(i * (BiJiCardConfig.Instance.OffsetXCard), 0, handCard.transform.localPosition.z);
                handCard.SetSpriteDepthByIndex(i);
                handCard.RefreshPosition();
                handCard.RefreshCardState(false);
                mHandCardList.Add(handCard);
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
            // For example, index 4 delays this seat's deal by 0.2 s.
            float IntervalTime = Count * 0.05f;
            yield return new WaitForSeconds(IntervalTime);
            // Nine single-card steps, 0.1 s apart, reveal panels 0 to 8.
            for (int i = 0; i < 9; i++)
            {
                SendFirstCardState(i, i, true);
                yield return new WaitForSeconds(0.1F);
            }
        }

        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // The range from start to count is inclusive, and indices at or past
            // mHandCardList.Count are skipped.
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
                    // Like the reset, but each panel's callback also shows the give-up sprite and
                    // plays PlayTouXiang. Both therefore run once for every non-null panel.
                    cardObj.transform.DOLocalMove(new Vector3(100, 0, 0), 0.4F).OnComplete(() =>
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
