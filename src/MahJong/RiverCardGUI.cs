/*
 * Represents one discarded tile in the river. RefreshZMSprite stores the tile value and picks its
 * face sprite from MahJongCardConfig. RefreshCardState keeps the shown flag in step with the
 * object's active state. Before an animation moves the tile, RecordRiverData saves its local
 * position; ResetRiverData afterwards restores that position and unit scale, so record must come
 * before reset.
 */
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 牌河里的一张牌：记下自己在牌河的位置，出牌动画结束后回到这里
    /// </summary>
    public class RiverCardGUI : MonoBehaviour
    {
        public UISprite mHandZMSprite;
        public UISprite mHandBMSprite;

        private uint mCardValue;
        private bool mShowState;
        private Vector3 mRiverPos;

        public uint CardValue
        {
            get { return mCardValue; }
        }

        public bool IsShowState
        {
            get { return mShowState; }
        }

        public Vector3 RiverPos
        {
            get { return mRiverPos; }
        }

        public void RefreshZMSprite(uint card)
        {
            mCardValue = card;
            mHandZMSprite.spriteName = MahJongCardConfig.Instance.GetMahJongTexture(card);
        }

        public void RefreshCardState(bool state)
        {
            mShowState = state;
            gameObject.SetActive(state);
        }

        // 出牌动画之前记下牌河的位置
        public void RecordRiverData()
        {
            mRiverPos = transform.localPosition;
        }

        // 动画结束：恢复大小和位置
        public void ResetRiverData()
        {
            transform.localScale = Vector3.one;
            // Uses the last recorded position; if RecordRiverData has not run yet, this is the
            // zero vector.
            transform.localPosition = mRiverPos;
        }

        public void SetColorValue(Color value)
        {
            mHandBMSprite.color = value;
            mHandZMSprite.color = value;
        }
    }
}
