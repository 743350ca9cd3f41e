/*
 * Plays a two-stage settlement effect between two world points. PlayEffect spawns a spinning
 * prefab at Form, tweens it to To over 1.2 s and starts a coroutine that waits the same 1.2 s. The
 * coroutine then destroys it and spawns a second prefab at To under this object, which is
 * destroyed after 1.5 s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class showDownEffectData
{
    public Vector3 Form;
    public Vector3 To;
    public showDownEffectData(Vector3 f, Vector3 t)
    {
        Form = f;
        To = t;
    }
}


public class BiJiShowDownEffect : MonoBehaviour
{
    public void PlayEffect(showDownEffectData data)
    {
        GameObject spine = (GameObject)ResourcesManager.Instance.GetResources("Prefab/Spine/NiuNiu/txjindaixuanzhuan");
        if (null == spine)
        {
            return;
        }

        GameObject Effectobj = GameObject.Instantiate(spine) as GameObject;
        // The spawned object has no parent, so this local scale is also its world scale.
        Vector3 localScale = Vector3.one * 0.006f;
        Effectobj.transform.localScale = localScale;

        Effectobj.transform.position = data.Form;
        SkeletonAnimation mSkeletonAnimation = Effectobj.GetComponent<SkeletonAnimation>();
        if (null == mSkeletonAnimation)
        {
            return;
        }
        Spine.Animation mAnimation = mSkeletonAnimation.skeleton.data.FindAnimation("animation");
        float time = Utilities.GetRunTime(data.Form, data.To, 1.0f);
        TweenPosition.Begin(Effectobj, 1.2f, data.To);
        StartCoroutine(WaitDestroyGiftSpine(Effectobj, 1.2f, data.To));

    }



    IEnumerator WaitDestroyGiftSpine(GameObject spine, float arriveTime, Vector3 to)
    {
        yield return new WaitForSeconds(arriveTime);
        // A destroyed Unity object compares equal to null, so if the first effect was removed
        // early the second one is not played.
        if (null != spine)
        {
            Destroy(spine);
            PlaySpecialSpine(to);
        }
    }

    void PlaySpecialSpine(Vector3 to)
    {
        GameObject spine = (GameObject)ResourcesManager.Instance.GetResources("Prefab/Spine/NiuNiu/txjindai");
        if (null == spine)
        {
            return;
        }
        GameObject Spineobj = GameObject.Instantiate(spine) as GameObject;
        Spineobj.transform.parent = transform;
        Spineobj.transform.localScale = Vector3.one;
        Spineobj.transform.position = to;
        Destroy(Spineobj, 1.5f);
    }
}
