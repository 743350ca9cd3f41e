/*
 * Shows card faces on the mHandCard slots of one option row, either the same card on every slot or
 * three separate cards, one per slot.
 */
using UnityEngine;

namespace MahJong
{
    public class UserCardGroupCell : MonoBehaviour
    {
        public HandCardGUI[] mHandCard;

        /// <summary>
        /// Enables every slot and shows the same CardValue on each; this is the form used for gang
        /// choices.
        /// </summary>
        public void RefreshCard(uint CardValue)
        {
            for (int i = 0; i < mHandCard.Length; i++)
            {
                HandCardGUI mCardGUI = mHandCard[i];
                mCardGUI.gameObject.SetActive(true);
                mCardGUI.RefreshZMSprite(CardValue);
            }
        }
        //显示 组合卡片
        public void RefreshCard(uint CardValue1 , uint CardValue2 , uint CardValue3)
        {
            // Slot i shows value i, so this works for rows of up to three slots.
            uint[] mCardValue = new uint[3] { CardValue1, CardValue2, CardValue3 };
            if (null == mHandCard)
            {
                return;
            }
            for (int i = 0; i < mHandCard.Length; i++)
            {
                HandCardGUI mCardGUI = mHandCard[i];
                mCardGUI.gameObject.SetActive(true);
                mCardGUI.RefreshZMSprite(mCardValue[i]);
            }
        }
    }
}
