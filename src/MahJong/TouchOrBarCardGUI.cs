/*
 * Draws one mahjong tile of a meld or special-card slot as two NGUI sprites, a block sprite and a
 * face sprite, and records whether the tile was last drawn as face or back. Face and back
 * refreshes set sprites, alpha and that record, which IsFace and IsBack report so callers can skip
 * back tiles when tinting. SetColorValue tints the block with a special color when the tile
 * matches the scene's current hui card, and SetCardArrow points an arrow sprite toward a player's
 * seat.
 */
using UnityEngine;
using DG.Tweening;

namespace MahJong
{
    //中间操作区域的麻将牌
    public class TouchOrBarCardGUI : MonoBehaviour
    {
        public UISprite mZMSprite;
        public UISprite mBMSprite;
        public UISprite mSpriteJianTou;
        /// <summary>
        /// Card last given to a RefreshZMTexture overload; SetColorValue compares it with the
        /// scene's hui card.
        /// </summary>
        private uint mCardCalue;
        /// <summary>
        /// Face/back record behind IsFace and IsBack.
        /// </summary>
        private MahJongCardNoodles mNoodles = MahJongCardNoodles.CARD_FACE;
        public bool IsFace()
        {
            return this.mNoodles == MahJongCardNoodles.CARD_FACE;
        }

        public bool IsBack()
        {
            return this.mNoodles == MahJongCardNoodles.CARD_BACK;
        }
        //正面麻将牌
        public void RefreshZMTexture(uint Card)
        {
            mCardCalue = Card;
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (Scenes == null)
                return;
            mBMSprite.color = MahJongGlobal.SelectMaxColor;
            mZMSprite.alpha = MahJongGlobal.MaxAlpha;
            mBMSprite.alpha = MahJongGlobal.MaxAlpha;
            mBMSprite.spriteName = "front_block_image_29";
            mZMSprite.spriteName = MahJongCardConfig.Instance.GetMahJongTexture(Card); ;
            mNoodles = MahJongCardNoodles.CARD_FACE;
        }

        /// <summary>
        /// State picks a face-up or back-block look for the tile, yet either way the tile is
        /// recorded as a back, so IsBack is true afterwards and the tint loops in TouchOrBarGroup
        /// skip it.
        /// </summary>
        public void RefreshZMTexture(uint Card,bool state)
        {
            mCardCalue = Card;
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (Scenes == null)
                return;
            mBMSprite.color = MahJongGlobal.SelectMaxColor;
            mZMSprite.alpha = state ? MahJongGlobal.MaxAlpha : MahJongGlobal.MinAlpha;
            mBMSprite.alpha = MahJongGlobal.MaxAlpha;
            mBMSprite.spriteName = state ? "front_block_image_29" : "front_block_back_29";

            mZMSprite.spriteName = MahJongCardConfig.Instance.GetMahJongTexture(Card);
            mNoodles = MahJongCardNoodles.CARD_BACK;
        }

        /// <summary>
        /// Rotates the arrow at once, zero duration, by the seat of the given player: 180 degrees
        /// for DIRECT1, -90 for DIRECT2, 0 for DIRECT3 and 90 for DIRECT4. An unknown player leaves
        /// the arrow unchanged.
        /// </summary>
        public void SetCardArrow(ulong RoleId)
        {
            if (null == mSpriteJianTou)
                return;
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            MahJongPlayer PlayerRole = Scenes.GetRolePlayer(RoleId);
            if (PlayerRole == null)
                return;
            mSpriteJianTou.gameObject.SetActive(true);
            switch (PlayerRole.MahJongSeats)
            {
                case MahJongSeats.DIRECT1:
                    mSpriteJianTou.transform.DOLocalRotate(new Vector3(0, 0, 180), 0, RotateMode.Fast);
                    break;
                case MahJongSeats.DIRECT2:
                    mSpriteJianTou.transform.DOLocalRotate(new Vector3(0, 0, -90), 0, RotateMode.Fast);
                    break;
                case MahJongSeats.DIRECT3:
                    mSpriteJianTou.transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
                    break;
                case MahJongSeats.DIRECT4:
                    mSpriteJianTou.transform.DOLocalRotate(new Vector3(0, 0, 90), 0, RotateMode.Fast);
                    break;
                default:
                    break;
            }
        }
        //背面麻将牌
        public void RefreshBMTexture()
        {
            base.gameObject.SetActive(true);
            mBMSprite.spriteName = "front_block_back_29";
            mZMSprite.alpha = MahJongGlobal.MinAlpha;
            mNoodles = MahJongCardNoodles.CARD_BACK;
        }

        public void SetColorValue(Color value)
        {
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (Scenes == null)
                return;
            // Hui card tiles keep the HuierColor block so they stay recognisable under any tint;
            // the face sprite always takes the given color.
            mBMSprite.color = mCardCalue == Scenes.CurrHuiCard ? MahJongGlobal.HuierColor : value;
            mZMSprite.color = value;
        }

        /// <summary>
        /// Activates or deactivates the tile and sets both sprites to full or minimum alpha to
        /// match.
        /// </summary>
        public void RefreshCardState(bool State)
        {
            base.gameObject.SetActive(State);
            float Alpha = State ? MahJongGlobal.MaxAlpha : MahJongGlobal.MinAlpha;
            if (null != mBMSprite)
                mBMSprite.alpha = Alpha;
            if (null != mZMSprite)
                mZMSprite.alpha = Alpha;
        }
    }
}
