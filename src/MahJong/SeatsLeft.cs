/*
 * Drives the left-seat opponent's hand: a staggered deal that reveals cards in four batches, and a
 * played card whose river card flies from the ahold slot to the interim point.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MahJong
{
    public class SeatsLeft : Seats
    {
        public override void SendHandCard(int idx)
        {
            StartCoroutine(ShowHandTimer(idx));
        }

        /// <summary>
        /// Waits idx × send_card_time, or idx seconds when no common data is set. It then reveals
        /// batches 0–3, 4–7, 8–11 and 12 (12–13 when HandNum is not 13), 4 × send_card_time apart.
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
        public SeatsLeft()
        {

        }

        public override void StartOutCard()
        {
            base.StartOutCard();
        }

        /// <summary>
        /// An opponent's played card starts at the ahold slot's position, converted into the river
        /// parent's space. It is scaled, moved to the interim point and handed to PauseShowOutCard.
        /// Returns false when there is no river card, after StartOutCard has already run.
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
    }
}
