/*
 * Drives the card visuals for the seat displayed in the middle of the table. Hand panels are built
 * once from the river prefab and laid out right to left at x = -i *
 * BiJiCardConfig.Instance.OffsetXCard. Dealing reveals nine of them in a staggered coroutine
 * without assigning card data. While GamePlayer.PeiPaiZhong stays true, a looping wave animation
 * runs over the hand until StopPeiPaiZhong resets it. Outgoing cards move the river parent from
 * BiJiGlobal.SEATRIGHTPOS to SEATRIGHTENDPOS, and most result and score display is left to the
 * base seat class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MessageDefine;
using SolnoVia;
namespace BiJi
{
    //自己所占位置====在中间显示
    public class BiJiSeatsCenter : BiJiBaseSeats 
    {
        public BiJiSeatsCenter()
        {

        }

        //重置所有手牌的位置和面板信息等
        public override void ResetHandCardBySubMit()
        {
            // Same reset as the bottom seat, except panels slide to (-100, 0, 0) before being
            // hidden and snapped home.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                card.SetCardInfo(null);
                card.transform.DOLocalMove(new Vector3(-100f, 0f, 0f), 0.4f).OnComplete(() => {
                    card.RefreshCardState(false);
                    card.transform.localPosition = card.ToMovePosition;
                });
            }
        }

        /// <summary>
        /// 扫弹手牌
        /// </summary>
        public override void PeiPaiZhong()
        {
            StartCoroutine(PeiPaiZhongIE());
        }
        IEnumerator PeiPaiZhongIE()
        {
            if (null == GamePlayer) yield break;
            // The flag is re-checked every 1.8 s. Each pass lifts panel i by 20 units and back,
            // with a 0.15 s per-panel delay. With nine panels, the last one finishes after 8 *
            // 0.15 + 0.3 = 1.5 s, inside the wait.
            while (GamePlayer.PeiPaiZhong)
            {
                mTexturePeiPaiZhong.alpha = 1f;
                for (int i = 0; i < mHandCardList.Count; i++)
                {
                    BiJiCardUIPanel card = mHandCardList[i];
                    if (null == card) continue;
                    card.transform.DOLocalMoveY(20f, 0.15f).SetDelay(i * 0.15f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        // Resets y and z to 0 so the panel lands on the baseline whatever the
                        // tween left.
                        card.transform.localPosition = new Vector3(card.transform.localPosition.x, 0f, 0f);
                    });
                }
                yield return new WaitForSeconds(1.8f);
            }
            // Reached once the flag turns false, so the overlay and positions are reset even when
            // the loop ends on its own.
            StopPeiPaiZhong();
        }
        public override void StopPeiPaiZhong()
        {
            // Clearing the flag ends a running PeiPaiZhongIE at its next check. Tweens already
            // started still finish, and their callbacks also set y to 0.
            GamePlayer.PeiPaiZhong = false;
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                card.transform.localPosition = new Vector3(card.transform.localPosition.x, 0f, 0f);
            }
            mTexturePeiPaiZhong.alpha =0f;
        }

        /// <summary>
        /// 显示从牌库弹出来的牌====放到牌框内挨个显示
        /// </summary>
        public override void ShowRiverCard()
        {
            base.ShowRiverCard();
        }

        /// <summary>
        /// 手牌最终结算时显示
        /// </summary>
        /// <param name="cardDataList"></param>
        public override void ShowEndHandCards(List<MsgCCCardData> cardDataList)
        {
            base.ShowEndHandCards(cardDataList);
        }

        /// <summary>
        /// 摆牌「比牌的时候显示」
        /// </summary>
        public override void ShowEndHandCardsInfo(List<MsgCCCardData> cardList,long sum)
        {
            base.ShowEndHandCardsInfo(cardList,sum);
        }
        
        //把每一个玩家摆牌后得分情况的一幅值
        public override void ShowEndHandCardAniStep(MsgCCCardData cardData, int index)
        {
            base.ShowEndHandCardAniStep(cardData, index);
        }
        //每一个玩家比牌得分的情况
        public override void ShowEndScoreStep(MsgCCCardData cardData, int index,int sum)
        {
            base.ShowEndScoreStep(cardData, index, sum);
        }
        public override void ShowEndHappyScore(long happy,long sum)
        {
            base.ShowEndHappyScore(happy,sum);
        }

        //出牌移动
        public override void OutCardMove()
        {
            base.OutCardMove();
            // The river parent is snapped to mOutCardStartPos and then tweened over 0.15 s to
            // SEATRIGHTENDPOS.
            float delayTime = 0.15f;
            Vector3 endPosition = BiJiGlobal.SEATRIGHTENDPOS;         
            mRiverParent.transform.localPosition = mOutCardStartPos;
            TweenPosition.Begin(mRiverParent, delayTime, endPosition);
        }
        public override void SetOutCardStartPos(List<BiJiCard> cardList)
        {
            base.SetOutCardStartPos(cardList);
            // Assigned after the base call, so this seat's start position replaces whatever the
            // base set.
            mOutCardStartPos = BiJiGlobal.SEATRIGHTPOS;
        }
        //创建UI
        public override void CreateHandCardInsetance()
        {           
            //如果已经创建则不走这里了
            if (mHandCardList.Count > 0) return;

            // Negative spacing stacks cards leftwards: if OffsetXCard were 30, slot 2 would sit at
            // x = -60. Unlike the bottom seat, CardIndex is not set and no pick component is
            // attached.
            for (int i = 0; i < BiJiGlobal.MAX_CARDS; i++)
            {
                GameObject obj = NGUITools.AddChild(mHandParent, mRiverPrefab);
                BiJiCardUIPanel card = obj.gameObject.GetComponent<BiJiCardUIPanel>();
                if (null == card) continue;

                //赋值每个UI的初始位置
                card.ToMovePosition = new Vector3(0 - i * BiJiCardConfig.Instance.OffsetXCard, 0f, card.transform.localPosition.z);
                //设置Depth层级关系
                card.SetSpriteDepthByIndex(i);
                //刷新UI位置信息
                card.RefreshPosition();
                //刷新UI显示状态为不显示，默认显示
                card.RefreshCardState(false);
                //添加到手牌集合中
                mHandCardList.Add(card);
            }
        }

        //发牌
        public override void SendHandCard(int index, int playerCount)
        {
            // Unlike the bottom seat, no card data is assigned here; only the staggered reveal
            // runs.
            if (null == GamePlayer) return;
            //逐次显示手牌
            StartCoroutine(ShowHandCardEffect(index, playerCount));
        }
        IEnumerator ShowHandCardEffect(int Count, int playerCount)
        {
            // Same seat-based start delay as the bottom seat, but the nine reveals play no sound
            // and send no notification.
            float IntervalTime = Count * 0.05f;//发牌间隔时间
            yield return new WaitForSeconds(IntervalTime);
            for (int i = 0; i < 9; i++)
            {
                SendFirstCardState(i, i, true);
                yield return new WaitForSeconds(0.1f);
            }
        }
        protected override void SendFirstCardState(int start, int count, bool State)
        {
            // Inclusive range, so ShowHandCardEffect's (i, i) touches one panel.
            for (int i = start; i <= count; i++)
            {
                if (i >= mHandCardList.Count) continue;
                BiJiCardUIPanel card = mHandCardList[i];

                if (null == card) continue;
                card.gameObject.SetActive(true);
                card.SetFirstCardAlpha();  //set第一张牌透明度
                card.transform.localPosition = card.ToMovePosition;

            }
        }
        //隐藏手牌
        public override void RefreshGiveUpCard()
        {
            // Each panel's completion callback shows the give-up sprite and plays the effect, so
            // they fire once per panel.
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                BiJiCardUIPanel card = mHandCardList[i];
                if (null == card) continue;
                card.SetCardInfo(null);
                card.transform.DOLocalMove(new Vector3(-100f, 0f, 0f), 0.4f).OnComplete(() => {
                    card.RefreshCardState(false);
                    card.transform.localPosition = card.ToMovePosition;
                    mGiveUpSpriteObj.SetActive(true);
                    mRunFastSeatsEffect.PlayTouXiang();
                });
            }
        }
    }
}
