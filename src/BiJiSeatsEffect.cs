/*
 * Drives the per-seat result display: three hand-type sprites with voice lines, and a stack of
 * Spine badges for special hands. RefreshSpriteType shows one sprite and plays a clip chosen by
 * type and by the player's sex from the head pool. PlayEffect tests each special pattern in turn
 * and instantiates one badge prefab per match under this object. Badges are kept in a list that
 * sets their positions, and ClearEffect destroys them and hides the sprites.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BiJi;
using SolnoVia;

public class BiJiSeatsEffect : MonoBehaviour
{
    public Vector3 offsetX;
    /// <summary>
    /// Filled from the current scene in Start; it is null if that scene is not a BiJiGameScene.
    /// </summary>
    BiJiGameScene mGameScenes;
    public bool isPlayed = false;
    public UISprite mSprite_1;
    public UISprite mSprite_2;
    public UISprite mSprite_3;
    public SkeletonAnimation mTouXiangSpine;
    /// <summary>
    /// Badges created by PlaySpineEffect, in creation order; RefreshPosition lays them out by index
    /// and ClearEffect destroys and empties them.
    /// </summary>
    List<GameObject> mSpineEffectList = new List<GameObject>();
    void Start()
    {
        mGameScenes = Game.Instance.CurScene as BiJiGameScene;
    }

    public void PlayTouXiang()
    {
        mTouXiangSpine.Reset();
    }

    /// <summary>
    /// index picks the first, second or third sprite (0, 1 or 2); any other value leaves
    /// mTypeSprite null and the following line throws.
    /// </summary>
    public void RefreshSpriteType(BiJiPlayer player, int index, int type)
    {
        UISprite mTypeSprite = null;
        if (index == 0)
        {
            mTypeSprite = mSprite_1;
        }
        else if (index == 1)
        {
            mTypeSprite = mSprite_2;
        }
        else if (index == 2)
        {
            mTypeSprite = mSprite_3;
        }

        mTypeSprite.alpha = 1;
        // For example, type 3 selects sprite "card_3"; MakePixelPerfect then sizes the sprite to
        // that image.
        mTypeSprite.spriteName = "card_" + type;
        mTypeSprite.MakePixelPerfect();

        HeadPoolModule mHeadPool = ModuleManager.Instance.GetModule<HeadPoolModule>();
        // Without the head pool the sprite is still shown, but no voice plays.
        if (mHeadPool == null)
        {
            return;
        }
        WeChatData data = mHeadPool.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
        // The male voice is the default when no profile is found; Sex 1 means male and any other
        // value picks the second clip.
        bool bMale = true;
        if (data != null)
        {
            bMale = (data.Sex == 1) ? true : false;
        }

        // Only types 1 to 6 have a voice line; other types stay silent.
        switch (type)
        {
            case 1:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_card1member_1 : (int)Sound_Id.NiuNiu_card1member_2);
                break;
            case 2:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_ox2member_1 : (int)Sound_Id.NiuNiu_ox2member_2);
                break;
            case 3:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_ox3member_1 : (int)Sound_Id.NiuNiu_ox3member_2);
                break;
            case 4:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_ox4member_1 : (int)Sound_Id.NiuNiu_ox4member_2);
                break;
            case 5:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_ox5member_1 : (int)Sound_Id.NiuNiu_ox5member_2);
                break;
            case 6:
                AudioManager.Instance.PlayGameAudio(bMale ? (int)Sound_Id.NiuNiu_ox6member_1 : (int)Sound_Id.NiuNiu_ox6member_2);
                break;
        }
    }

    /// <summary>
    /// Moves every existing badge below this object by its index. It runs before each new badge is
    /// added at zero, so with step h the newest badge sits at 0 and the older ones below it in
    /// creation order: after A, B and C are added, A is at -h, B at -2h and C at 0.
    /// </summary>
    private void RefreshPosition()
    {
        for (int i = 0; i < mSpineEffectList.Count; i++)
        {
            mSpineEffectList[i].transform.localPosition = new Vector3(0, -(i + 1) * BiJiGlobal.spineHeightIndex, 0);
        }
    }

    /// <summary>
    /// The checks are independent, so a hand matching several patterns gets several stacked badges,
    /// added in this order. A null player shows nothing.
    /// </summary>
    public void PlayEffect(BiJiPlayer player)
    {
        if (player == null)
        {
            return;
        }
        // IsAllBlack pairs with TCCHappyColor and IsAllRed with TCCHappyBlack; PlaySpineEffect
        // maps those to CT_AllBlack and CT_AllRed, so each hand gets its matching prefab.
        if (player.IsAllBlack())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyColor);
        }

        if (player.IsAllRed())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyBlack);
        }

        //  A:全顺
        if (player.IsAllShun())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyShun);
        }

        //  A:全顺清
        if (player.IsAllShunQing())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyAllShunQing);
        }

        if (player.IsClearance())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyTongHua);
        }

        //  A:头道清
        if (player.IsFIRSTSHUNQING())
        {
            PlaySpineEffect(TCCHappyType.TCCHFSHUNQING);
        }

        //  A:四张
        if (player.IsFour())
        {
            PlaySpineEffect(TCCHappyType.TCCHappySizhang);
        }

        if (player.IsTHREEQING())
        {
            PlaySpineEffect(TCCHappyType.TCCHThreeQING);
        }

        //  A:三顺清
        if (player.IsThreeShunQing())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyThreeShunShunQing);
        }

        //  A:三条
        if (player.IsThreeSanTiao())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyAllSanTiao);
        }

        //  A:二四炸
        if (player.IsTwoFour())
        {
            PlaySpineEffect(TCCHappyType.TCCHTwoFourBoom);
        }

        if (player.IsTwoSanTiao())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyShuangSanTiaoTwo);
        }

        if (player.IsTwoShunQing())
        {
            PlaySpineEffect(TCCHappyType.TCCHappyShuangShunShuangQing);
        }
    }

    /// <summary>
    /// Repositions the older badges, then maps the type to a prefab name under Prefab/Spine/BiJi/,
    /// instantiates it under this object at zero and records it in the list. If the prefab fails to
    /// load, nothing is added.
    /// </summary>
    private void PlaySpineEffect(TCCHappyType Type)
    {
        RefreshPosition();
        string resName = string.Empty;
        switch (Type)
        {
            case TCCHappyType.TCCHappyBlack:
                {
                    resName = BiJiGlobal.CT_AllRed;
                }
                break;
            case TCCHappyType.TCCHappyColor:
                {
                    resName = BiJiGlobal.CT_AllBlack;
                }
                break;
            case TCCHappyType.TCCHappyShun:
                {
                    resName = BiJiGlobal.CT_AllShun;
                }
                break;
            case TCCHappyType.TCCHappyTongHua:
                {
                    resName = BiJiGlobal.CT_TongHua;
                }
                break;
            case TCCHappyType.TCCHappyShuangShunShuangQing:
                {
                    resName = BiJiGlobal.CT_ShuangShunQing;
                }
                break;
            case TCCHappyType.TCCHappyShuangSanTiaoTwo:
                {
                    resName = BiJiGlobal.CT_ShuangSanTiao;
                }
                break;
            case TCCHappyType.TCCHappyThreeShunShunQing:
                {
                    resName = BiJiGlobal.CT_SanShunQing;
                }
                break;
            case TCCHappyType.TCCHappySizhang://四张
                {
                    resName = BiJiGlobal.CT_SiZhang;
                }
                break;
            case TCCHappyType.TCCHappyAllShunQing:
                {
                    resName = BiJiGlobal.CT_AllShunQing;
                }
                break;
            case TCCHappyType.TCCHappyAllSanTiao:
                {
                    resName = BiJiGlobal.CT_AllSanTiao;
                }
                break;
            case TCCHappyType.TCCHFSHUNQING:
                {
                    resName = BiJiGlobal.CT_FirstShunqing;
                }
                break;
            case TCCHappyType.TCCHThreeQING:
                {
                    resName = BiJiGlobal.CT_SanQing;
                }
                break;
            case TCCHappyType.TCCHTwoFourBoom:
                {
                    resName = BiJiGlobal.CT_TwoSizhang;
                }
                break;
        }
        GameObject spine = (GameObject)ResourcesManager.Instance.GetResources("Prefab/Spine/BiJi/" + resName);
        if (null == spine)
        {
            return;
        }

        GameObject go = GameObject.Instantiate(spine) as GameObject;
        // Assigning transform.parent keeps world scale, which would change the local scale; saving
        // and restoring it keeps the prefab's own scale under this object.
        Vector3 localScale = go.transform.localScale;
        go.transform.parent = transform;
        go.transform.localScale = localScale;
        go.transform.localPosition = Vector3.zero;
        mSpineEffectList.Add(go);
        SkeletonAnimation mSkeletonAnimation = go.GetComponent<SkeletonAnimation>();
        Spine.Animation mAnimation = mSkeletonAnimation.skeleton.data.FindAnimation("animation");
        if (mAnimation == null)
        {
            return;
        }
    }

    /// <summary>
    /// Destroys all badges, skipping entries already destroyed, and hides the three sprites by
    /// alpha; RefreshSpriteType sets alpha back to 1 when a sprite is reused.
    /// </summary>
    public void ClearEffect()
    {
        if (mSpineEffectList != null)
        {
            for (int i = 0; i < mSpineEffectList.Count; i++)
            {
                if (mSpineEffectList[i] != null)
                {
                    GameObject.Destroy(mSpineEffectList[i]);
                }
            }
            mSpineEffectList.Clear();
        }

        mSprite_1.alpha = 0;
        mSprite_2.alpha = 0;
        mSprite_3.alpha = 0;
    }
}
