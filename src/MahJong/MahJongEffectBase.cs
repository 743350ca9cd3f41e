/*
 * Shows a table effect by activating its object, then hides it mPlayTime seconds later through a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 牌桌特效的基类（麻将座位特效、比鸡定庄/开牌特效）：播放时显示特效，播完自动隐藏
/// </summary>
public class MahJongEffectBase : MonoBehaviour
{
    public float mPlayTime = 1.5f;      // 特效显示的时间

    // animation：要播的动画名（Spine 动画由特效预制体自己播放）
    public virtual void PlaySpineEffect(string animation = null)
    {
        gameObject.SetActive(true);
        // The object is activated first because a coroutine can't start on an inactive object;
        // stopping the old coroutine makes a replay wait the full time again.
        StopAllCoroutines();
        StartCoroutine(WaitStopEffect());
    }

    public virtual void StopSpineEffect()
    {
        gameObject.SetActive(false);
    }

    IEnumerator WaitStopEffect()
    {
        yield return new WaitForSeconds(mPlayTime);
        StopSpineEffect();
    }
}
