/*
 * Drives the right-seat opponent's hand: a staggered, batched deal, a played card flown from the
 * ahold slot to the river, and its own slot creation with depths that fall card by card.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using SolnoVia;

namespace MahJong
{
    public class SeatsRight : Seats
    {
        public override void SendHandCard(int idx)
        {
            StartCoroutine(ShowHandTimer(idx));
        }

        /// <summary>
        /// Deal stagger is idx × send_card_time, with 1 s per step when no common data is set. It
        /// then reveals batches 0–3, 4–7, 8–11 and 12 (or 12–13 unless HandNum is 13), 4 ×
        /// send_card_time apart.
        /// </summary>
        IEnumerator ShowHandTimer(int idx)
        {
            float SendCardIntervalTime = (null != mMahJongCommonData) ? mMahJongCommonData.send_card_time : 1f;
            float IntervalTime = (idx * SendCardIntervalTime);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            SendFirstCardState(0, 3, true);
            IntervalTime = (SendCardIntervalTime * 4);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            SendFirstCardState(4, 7, true);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            SendFirstCardState(8, 11, true);
            yield return new UnityEngine.WaitForSeconds(IntervalTime);

            SendFirstCardState(12, GamePlayer.HandNum == 13 ? 12 : 13, true);
        }
        public SeatsRight()
        {

        }


        public override void StartOutCard()
        {
            base.StartOutCard();
        }

        /// <summary>
        /// Starts the river card over the ahold slot in the river parent's space, then scales and
        /// moves it to the interim point, where PauseShowOutCard takes over. Returns false with no
        /// river card.
        /// </summary>
        public override bool HandOutCard()
        {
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
            Vector3 temp = CurrRiverCard.transform.parent.InverseTransformPoint(mAholdCard.transform.position);
            Vector3 localFinish = CurrRiverCard.transform.parent.InverseTransformPoint(mInterimTransform.transform.position);
            CurrRiverCard.transform.localPosition = temp;
            CurrRiverCard.transform.DOLocalMove(localFinish, playTime).OnComplete(() =>
            {
                PauseShowOutCard(CurrRiverCard);
            });

            base.HandOutCard();

            return true;
        }

        /// <summary>
        /// Creates hand slots 0 up to InitHandCard, stopping when MaxHandNum is reached. Each slot
        /// sits at init_position plus i spacings and stays hidden until dealt. Face depth falls by
        /// one per slot: depth 100 gives slot 0 depth 100 and slot 3 depth 97, so in NGUI each card
        /// draws over the next. A prefab without HandCardGUI ends creation.
        /// </summary>
        public override void CreateHandCardInsetance()
        {
            for (int i = 0; i <= MahJongGlobal.InitHandCard; i++)
            {
                if (i == MahJongGlobal.MaxHandNum)
                {
                    ShowAholdCard(0);
                    return;
                }

                UnityEngine.GameObject go = NGUITools.AddChild(mHandParent, mHandCardPrefab);
                go.transform.localPosition = mMahJongInitData.init_position + (i * mMahJongInitData.card_space_position);
                HandCardGUI HandCardInstance = go.gameObject.GetComponent<HandCardGUI>();
                if (null == HandCardInstance)
                {
                    return;
                }
                HandCardInstance.mHandZMSprite.depth = mMahJongInitData.depth - i;
                HandCardInstance.RefreshPosition();
                HandCardInstance.RefreshCardState(false);
                mHandCardList.Add(HandCardInstance);
            }
        }
    }
}
