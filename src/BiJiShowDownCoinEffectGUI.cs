/*
 * Prepares the showdown coin effect: OnLoad caches the game scene, the showdown module and the
 * main game GUI. CreatCoin then keeps the module's ShowDown data in mShowDown, closing this UI if
 * any of these is missing. CloneEffect starts a coroutine that flies a stream of coin effects
 * between two positions.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using BiJi;
using System.Collections.Generic;
using Common;
using SolnoVia;

/// <summary>
/// 金币效果
/// </summary>
public class BiJiShowDownCoinEffectGUI : BaseUI
{
    public UnityEngine.GameObject mCoinItem;
    public Transform node;

    BiJiGameScene mBiJiGameScene;//特殊
    BiJiShowDownModule mBiJiShowDownModule;//比牌结束
    BiJiGameGUI mBiJiGameGUI; //Gmae场景中

    /// <summary>
    /// Set only when CreatCoin finds every dependency; stays null when the UI closes itself.
    /// </summary>
    MsgCCRoomShowDown mShowDown; //结算数据
    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiShowDownCoinEffectGUI;
    }
    protected override void OnLoad()
    {
        mBiJiGameScene = Game.Instance.CurScene as BiJiGameScene;
        mBiJiShowDownModule = ModuleManager.Instance.GetModule<BiJiShowDownModule>();
        mBiJiGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
        CreatCoin();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
    /// <summary>
    /// 关闭UI
    /// </summary>
    void CloseUI()
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownCoinEffectGUI);
    }
    /// <summary>
    /// 创建动画
    /// </summary>
    void CreatCoin()
    {
        if (mBiJiGameScene == null)
        {
            CloseUI();
            return;
        }
        if (mBiJiShowDownModule == null)
        {
            CloseUI();
            return;
        }
        if (null == mBiJiGameGUI)
        {
            CloseUI();
            return;
        }
        if (mBiJiShowDownModule.ShowDown == null)
        {
            CloseUI();
            return;
        }
        mShowDown = mBiJiShowDownModule.ShowDown;
    }

    Vector3 GetPosition(Vector3 v1, Vector3 v2, Vector3 v3)
    {
        // Plain component-wise sum of the three vectors.
        return v1 + v2 + v3;
    }

    void CloneEffect(Vector3 from, Vector3 to)
    {
        StartCoroutine(CloneEffectIE(from, to));
    }

    IEnumerator CloneEffectIE(Vector3 from, Vector3 to)
    {
        // One travel time, from Utilities.GetRunTime, is used for all 20 coins. Spawns come every
        // 0.08 s, so the last coin starts 1.52 s after the first.
        float duration = Utilities.GetRunTime(from, to, 1f);
        for (int i = 0; i < 20; i++)
        {

            GameObject Effect = (GameObject)ResourcesManager.Instance.GetResources("Prefab/Spine/NiuNiu/" + BiJiGlobal.CT_JINBI);
            if (null == Effect)
            {
                // A missing prefab stops any further spawning; coins already launched keep flying.
                yield break;
            }
            GameObject spine = UnityEngine.GameObject.Instantiate(Effect) as GameObject;
            Vector3 Scale = new Vector3(0.003f, 0.003f, 0.003f);
            spine.transform.localScale = Scale;
            spine.transform.position = from;
            GameDebug.Log("To:" + to + "   form:" + from);
            TweenPosition tw = spine.AddComponent<TweenPosition>();
            tw.delay = 0.05f;
            tw.duration= duration;
            tw.from = from;
            tw.to = to;
            tw.PlayForward();
            // Each coin is destroyed 0.2 s after its tween duration. This covers the 0.05 s tween
            // delay and leaves 0.15 s after arrival.
            GameObject.Destroy(spine, duration + 0.2f);

            yield return new WaitForSeconds(0.08f);

        }
    }


}
