/*
 * Shows the open-card Spine animation: activates the object at the origin if hidden, resets it and
 * hides it when its animation state ends. Unlike the banker effect, it does not move.
 */
using UnityEngine;

public class BiJiStartOpenCardEffect : MahJongEffectBase {
    public SkeletonAnimation mBankerEffect;

    public void PlayOpenCardEffect()
    {
        if (!mBankerEffect.gameObject.activeSelf)
        {
            mBankerEffect.transform.localPosition = Vector3.zero;
            mBankerEffect.gameObject.SetActive(true);
        }

        SkeletonAnimation BankerEffect = mBankerEffect.GetComponent<SkeletonAnimation>();
        mBankerEffect.Reset();
        Spine.Animation animation = BankerEffect.skeleton.data.FindAnimation("animation");

        BankerEffect.state.End += (a, b) =>
        {
            BankerEffect.gameObject.SetActive(false);
        };

       
    }

}
