/*
 * Drives the hand-card display for a seat whose cards run leftward along negative local X. Its
 * deal gathers every panel at mSendCardPosition and then flies them out to their slots.
 * CreateHandCardInsetance builds mHandCardList only once, and SendHandCard starts a coroutine that
 * calls SendFirstCardState after a delay based on the seat index. SetOutCardStartPos has to run
 * before OutCardMove, which reads mOutCardStartPos. The other overrides defer to the base seat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    /// <summary>
    /// 下家
    /// </summary>
    public class BiJiSeatsTop : BiJiBaseSeats
    {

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
        IEnumerator ShowEndHandCardAni(List<MsgCCCardData> cardList)
        {
            // Reveals panels 0 to cardList.Count-1 one by one, 0.01 s apart. Here panel i maps
            // directly to row i.
            float time = 0.01f;
            for (int i = 0; i < cardList.Count; i++)
            {
                BiJiCardUIPanel cardObj = mHandCardList[i];
                cardObj.gameObject.SetActive(true);
                cardObj.SetCardAlpha(true);
                yield return new WaitForSeconds(time);
            }
        }

        public override void OutCardMove()
        {
            // After the base move, the river is reset to mOutCardStartPos and slides to
            // SEATLEFTENDPOS over 0.15 s.
            base.OutCardMove();
            //向左移动一点点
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
            // Later calls return at once, so the panels are created only on the first call.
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
                // Negative X offsets lay the cards out leftward; with an offset of 30, card 2 sits
                // at x=-60.
                handCard.ToMovePosition = new Vector3(-i * BiJiCardConfig.Instance.OffsetXCard, 0, handCard.transform.localPosition.z);
                // Depth runs MAX_OUT_CARDS - i, so each later card gets a lower depth value than
                // the one before it.
                handCard.SetSpriteDepthByIndex(BiJiGlobal.MAX_OUT_CARDS - i);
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
            // The stagger is 0.2 s per index step; for example, index 2 waits 0.4 s.
            float IntervalTime = Count * 0.2f;
            yield return new WaitForSeconds(IntervalTime);
            AudioManager.Instance.PlayGameAudio(20000030);
            // The range 0 to 9 is inclusive, covering ten slots; any at or past
            // mHandCardList.Count are skipped.
            SendFirstCardState(0, 9, true);

            // The final wait keeps the coroutine alive for as long as the 0.5 s fly-out tweens
            // run.
            yield return new WaitForSeconds(0.5f);
        }

        /// <summary>
        /// send card to hand card
        /// </summary>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <param name="State"></param>
        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // The first pass gathers and hides every panel at 0.6 scale before the second pass
            // starts any fly-out. All cards therefore leave from the same pile.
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
                //手牌归堆,获取相对当前节点的坐标
                handCardPanel.transform.localPosition = handCardPanel.transform.parent.InverseTransformPoint(mSendCardPosition.transform.position);
                handCardPanel.RefreshCardState(false);
                handCardPanel.transform.DOScale(0.6f, 0.0f);
            }
            // The second pass fades each card in, scales it to 1 and moves it to ToMovePosition
            // over 0.5 s.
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
                handCardPanel.SetFirstCardAlpha();
                handCardPanel.PlayerAlphaAnimation(false);
                handCardPanel.transform.DOScale(1f, 0.5f);
                handCardPanel.transform.DOLocalMove(handCardPanel.ToMovePosition, 0.5f);
            }
        }
    }
}
