/*
 * Drives the top-seat opponent's hand: a staggered, batched deal, and a played card that flies
 * from the ahold slot's position to the interim point before PauseShowOutCard takes over.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MahJong
{
    public class SeatsTop : Seats
    {
        public override void SendHandCard(int idx)
        {
            StartCoroutine(ShowHandTimer(idx));
        }

        /// <summary>
        /// Staggers by idx × send_card_time, or 1 s per step without common data. It then reveals
        /// cards 0–3, 4–7, 8–11 and 12 (12–13 unless HandNum is 13), waiting 4 × send_card_time
        /// between batches.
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
        public SeatsTop()
        {

        }

        public override void StartOutCard()
        {
            base.StartOutCard();
        }

        /// <summary>
        /// Returns false when there is no river card, after StartOutCard has already run. Both
        /// points are converted into the river parent's space, so the card starts exactly over the
        /// ahold slot.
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
