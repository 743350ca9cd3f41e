/*
 * Holds one card's face and back sprites. RefreshZMSprite stores the value and picks the face
 * sprite from it, and RefreshCardState activates the object and sets both sprites' alpha.
 */
namespace MahJong
{
    public class ShowDownCardGUI : UnityEngine.MonoBehaviour
    {
        private uint mCardValue;
        public UISprite mHandZMSprite;
        public UISprite mHandBMSprite;

        public void RefreshZMSprite(uint card)
        {
            mCardValue = card;
            mHandZMSprite.spriteName = MahJongCardConfig.Instance.GetMahJongTexture(mCardValue);
        }

        /// <summary>
        /// Always activates the object, so false only dims both sprites to MinAlpha and does not
        /// hide the card.
        /// </summary>
        public void RefreshCardState(bool state)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            float Alpha = state ? MahJongGlobal.MaxAlpha : MahJongGlobal.MinAlpha;
            if (null != this.mHandBMSprite)
            {
                this.mHandBMSprite.alpha = Alpha;
            }
            if (null != this.mHandZMSprite)
            {
                this.mHandZMSprite.alpha = Alpha;
            }
        }
    }
}
