/*
 * Drives one tile's face and back sprites. RefreshZMSprite sets the value and the face sprite, and
 * the alpha calls switch between showing the face and the back. Position works from a stored base:
 * RefreshPosition records the current local position, SetUp raises the card above that base, and
 * RecoverPosition or ResetCardDownPositiong put it back there. RefreshCardState shows or hides the
 * object, and puts a raised card down when hiding it.
 */
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 一张手牌（也用作干牌和选择栏里的牌）：记下牌值、在手里的下标和原位置；选中时抬起
    /// </summary>
    public class HandCardGUI : MonoBehaviour
    {
        public UISprite mHandZMSprite;      // 牌面
        public UISprite mHandBMSprite;      // 牌底

        /// <summary>
        /// Set to 0 by ResetCardData.
        /// </summary>
        private uint mCardValue;
        /// <summary>
        /// Stays -1 until InitHandCardData sets an index; ResetCardData leaves it unchanged.
        /// </summary>
        private int mCardIndex = -1;
        private Vector3 mSelfPosition;
        private bool mShowState;
        /// <summary>
        /// True only between SetUp(true) and the next call that returns the card to its base.
        /// </summary>
        private bool mIsUp;

        const float UP_HEIGHT = 20f;        // 选中抬起的高度

        public uint CardValue
        {
            get { return mCardValue; }
        }

        /// <summary>
        /// 手里的位置；干牌是 MahJongGlobal.AholdIndex
        /// </summary>
        public int CardIndex
        {
            get { return mCardIndex; }
        }

        public Vector3 SelfPosition
        {
            get { return mSelfPosition; }
        }

        public bool IsUp
        {
            get { return mIsUp; }
        }

        public bool IsShowState()
        {
            return mShowState;
        }

        public void InitHandCardData(int index)
        {
            mCardIndex = index;
            // Clears only the flag; the card stays where it is.
            mIsUp = false;
        }

        public void RefreshZMSprite(uint card)
        {
            mCardValue = card;
            mHandZMSprite.spriteName = MahJongCardConfig.Instance.GetMahJongTexture(card);
            // A new value always shows the face at full alpha.
            mHandZMSprite.alpha = MahJongGlobal.MaxAlpha;
        }

        // 发牌时先扣着
        public void HideZMSprite()
        {
            mHandZMSprite.alpha = MahJongGlobal.MinAlpha;
        }

        // 理牌时翻成背面
        public void RefreshBMSprite()
        {
            mHandZMSprite.alpha = MahJongGlobal.MinAlpha;
            mHandBMSprite.alpha = MahJongGlobal.MaxAlpha;
        }

        public void RefreshCardState(bool state)
        {
            mShowState = state;
            gameObject.SetActive(state);
            if (!state)
            {
                ResetCardDownPositiong();
            }
        }

        // 记下现在的位置作为原位置
        public void RefreshPosition()
        {
            // If called while the card is raised, the raised spot becomes the new base.
            mSelfPosition = transform.localPosition;
            mIsUp = false;
        }

        public void RecoverPosition()
        {
            transform.localPosition = mSelfPosition;
            mIsUp = false;
        }

        public void ResetCardData()
        {
            mCardValue = 0;
            ResetCardDownPositiong();
        }

        // 放下抬起的牌
        public void ResetCardDownPositiong()
        {
            // A card that isn't raised stays where it is, even if that differs from the stored
            // base.
            if (!mIsUp)
            {
                return;
            }
            RecoverPosition();
        }

        // 选中抬起 / 放下
        public void SetUp(bool up)
        {
            if (up == mIsUp)
            {
                return;
            }
            if (up)
            {
                // The height is added to the base, not to the current position: a base y of 0
                // gives y 20, and a repeated call with the same value returns early.
                transform.localPosition = mSelfPosition + new Vector3(0, UP_HEIGHT, 0);
                mIsUp = true;
            }
            else
            {
                RecoverPosition();
            }
        }

        // 发牌时淡入
        public void PlayerAlphaAnimation()
        {
            mHandBMSprite.alpha = MahJongGlobal.MinAlpha;
            // TweenAlpha fades the back from the minimum up to full over 0.2 seconds.
            TweenAlpha.Begin(mHandBMSprite.gameObject, 0.2f, MahJongGlobal.MaxAlpha);
        }
    }
}
