/*
 * Plays the banker animation and flies it to a seat. The Spine object is shown at the origin if
 * hidden, reset, and hidden again when its animation state ends. A coroutine waits 0.9 s, tweens
 * it over 0.9 s to the seat's head texture and then sends the "BJ_SS_HD" notification.
 */
using UnityEngine;
using System.Collections;
using BiJi;
using DG.Tweening;

public class BiJiBankerEffect : MahJongEffectBase {
    public SkeletonAnimation mBankerEffect;

    public void PlayerBankerEffectEffect(BiJiBaseSeats seats)
    {
        if (!mBankerEffect.gameObject.activeSelf)
        {
            mBankerEffect.transform.localPosition = Vector3.zero;
            mBankerEffect.gameObject.SetActive(true);
        }

        SkeletonAnimation BankerEffect = mBankerEffect.GetComponent<SkeletonAnimation>();
        mBankerEffect.Reset();
        Spine.Animation animation = BankerEffect.skeleton.data.FindAnimation("play");

        BankerEffect.state.End += (a,b) => 
        {
            BankerEffect.gameObject.SetActive(false);
        };

        StartCoroutine(WaitMoveBanker(seats));

    }

    IEnumerator WaitMoveBanker(BiJiBaseSeats seats)
    {
        yield return new WaitForSeconds(0.9f);

        if (null == seats)
        {
            yield break;
        }
        // DOLocalMove works in the parent's space, so the head's world position is converted into
        // that space first.
        Vector3 MovePosition = mBankerEffect.transform.parent.InverseTransformPoint(seats.RoleInfo.mTextureHead.transform.position);

        mBankerEffect.transform.DOLocalMove(MovePosition, 0.9f).OnComplete(() =>
        {
            Notification notify = new Notification("BJ_SS_HD", this, true);
            notify.Send();
        });

    }
}
