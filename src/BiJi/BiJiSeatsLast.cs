/*
 * Drives the hand-card display for one seat whose cards lie rotated 90 degrees and stack downward
 * along local Y. CreateHandCardInsetance fills mHandCardList once from mRiverPrefab. The deal,
 * PeiPaiZhong shake, reset and give-up methods then animate those same panels, and each leaves a
 * panel back at its ToMovePosition. The PeiPaiZhong coroutine loops while GamePlayer.PeiPaiZhong
 * stays true and then hands over to StopPeiPaiZhong, which clears that flag and snaps the cards
 * back. SetOutCardStartPos has to run before OutCardMove, because OutCardMove reads
 * mOutCardStartPos. The end-of-round overrides defer to the base seat.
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
    /// 下家
    /// </summary>
    public class BiJiSeatsLast : BiJiBaseSeats
    {
        public override void ResetHandCardBySubMit()
        {
            // Each panel has its card data cleared and slides to local (0,-100,0) over 0.4 s. It
            // is then hidden through RefreshCardState(false) and put back at its ToMovePosition,
            // ready for the next deal.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                if (null != cardObj)
                {
                    cardObj.SetCardInfo(null);
                    // cardObj is declared inside the loop, so each completion callback captures
                    // and resets its own panel rather than the last one in the list.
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
            // Without a player the coroutine ends at once, and StopPeiPaiZhong is not reached from
            // here.
            if (GamePlayer == null)
            {
                yield break;
            }

            // The flag is re-read on every pass, so clearing GamePlayer.PeiPaiZhong ends the loop
            // after the current 1.8 s wait.
            while (GamePlayer.PeiPaiZhong)
            {
                mTexturePeiPaiZhong.alpha = 1;
                for (int k = 0; k < mHandCardList.Count; k++)
                {
                    BiJiCardUIPanel cardObj = mHandCardList[k];
                    if (null != cardObj)
                    {
                        // Card k starts its nudge to x=20 after k*0.15 s and returns in another
                        // 0.15 s. For example, with 9 panels the last one starts at 1.2 s and is
                        // back at 1.5 s, inside the 1.8 s wait before the next pass.
                        cardObj.transform.DOLocalMoveX(20, 0.15F).SetDelay(k * 0.15F).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                        {
                            // X and Z are forced to 0 while Y is kept, matching ToMovePosition for
                            // this seat, whose X is always 0.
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
            // Clearing the flag here also makes a running PeiPaiZhongIE loop exit at its next
            // check.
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


        IEnumerator ShowEndHandCardAni(List<MsgCCCardData> cardList)
        {
            float time = 0.01f;
            // The last mLabelScore entry serves as the running-total label, and each row label
            // flies to its world position.
            Vector3 endPos = mLabelScore[mLabelScore.Count - 1].transform.position;
            for (int i = 0; i < cardList.Count; i++)
            {
                for (int j = 0; j < cardList[i].card_info.Count; j++)
                {
                    // Row i, card j maps to panel 3*i+j, so rows sit three slots apart; for
                    // example, row 1, card 2 uses panel 5.
                    BiJiCardUIPanel cardObj = mHandCardList[3 * i + j];
                    cardObj.gameObject.SetActive(true);
                    cardObj.SetCardAlpha(true);
                    yield return new WaitForSeconds(time);
                }

                // The text written here is what OnComplete later parses and adds to the total.
                mLabelScore[i].text = cardList[i].single_score.ToString();
                mLabelScore[i].transform.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                // The row's label is held in a local, so the label passed to OnComplete is the one
                // chosen when the tween starts.
                UILabel rowLabel = mLabelScore[i];
                rowLabel.transform.DOMove(new Vector3(endPos.x, endPos.y, endPos.z), 0.5f).OnComplete(() => { OnComplete(rowLabel); });
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Runs when a row label lands on the total label. It hides the row label, parses its text
        /// as uint and adds it to SumScore. It then shows the new total and plays a scale pop from
        /// 1.5; for example, SumScore 4 and a label of "3" give "7".
        /// </summary>
        private void OnComplete(UILabel label)
        {
            Debug.Log("OnComplete");
            label.transform.gameObject.SetActive(false);
            SumScore = SumScore + uint.Parse(label.text);
            mLabelScore[mLabelScore.Count - 1].text = SumScore.ToString();
            mLabelScore[mLabelScore.Count - 1].transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5F).From();
        }

        public override void OutCardMove()
        {
            // A 0.01 s duration makes the river move almost instantly.
            float time = 0.01f;
            Vector3 desPos = BiJiGlobal.SEATLEFTENDPOS;
            // The river is reset to the start first, so every tween begins from mOutCardStartPos.
            mRiverParent.transform.localPosition = mOutCardStartPos;

            TweenPosition.Begin(mRiverParent, time, desPos);
        }

        public override void SetOutCardStartPos(List<BiJiCard> cardList)
        {
            base.SetOutCardStartPos(cardList);
            // Assigned after the base call, so this seat starts at BiJiGlobal.SEATLEFTPOS whatever
            // the base call left in mOutCardStartPos.
            mOutCardStartPos = BiJiGlobal.SEATLEFTPOS;
        }

        public override void CreateHandCardInsetance()
        {
            // On later calls the existing panels are only re-rotated; none are created again.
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
                        // An instance without BiJiCardUIPanel stays under mHandParent but is left
                        // out of mHandCardList, so the list can be shorter than MAX_CARDS.
                        continue;
                    }
                    // The Y offset -i*OffsetXCard stacks cards downward; with an offset of 30,
                    // card 2 sits at y=-60.
                    handCard.ToMovePosition = new Vector3(0, -i * (BiJiCardConfig.Instance.OffsetXCard), handCard.transform.localPosition.z);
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
            this.StartCoroutine(ShowHandCardEffect(index, playerCount));
        }

        private IEnumerator ShowHandCardEffect(int Count, int playerCount)
        {
            // The index argument staggers the start; for example, index 2 waits 0.1 s before this
            // seat's cards appear.
            float IntervalTime = Count * 0.05f;
            yield return new WaitForSeconds(IntervalTime);
            // Nine reveals, 0.1 s apart, take 0.9 s.
            for (int i = 0; i < 9; i++)
            {
                // Passing the same value for start and count shows exactly one panel per step.
                SendFirstCardState(i, i, true);
                yield return new WaitForSeconds(0.1F);
            }
        }

        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // count is an inclusive last index, not a number of cards, and indices past the end of
            // mHandCardList are skipped.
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
                // The card snaps straight to its slot; there is no tween.
                handCardPanel.transform.localPosition = handCardPanel.ToMovePosition;
            }
        }

        public override void RefreshGiveUpCard()
        {
            // Works like ResetHandCardBySubMit, but each completion also shows the give-up sprite
            // and plays PlayTouXiang.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                if (null != cardObj)
                {
                    cardObj.SetCardInfo(null);
                    cardObj.transform.DOLocalMove(new Vector3(0, -100f, 0), 0.4F).OnComplete(() =>
                    {
                        cardObj.RefreshCardState(false);
                        cardObj.transform.localPosition = cardObj.ToMovePosition;
                        // This sits inside the per-panel callback, so it runs once for every
                        // non-null panel.
                        mGiveUpSpriteObj.SetActive(true);
                        mRunFastSeatsEffect.PlayTouXiang();
                    });
                }
            }
        }

    }
}
