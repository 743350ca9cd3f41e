/*
 * Shows a card image and a count for the OutGuoBaiLao marker: RefreshBaiLao stores the count, sets
 * the image and writes the count text, and ReSetData zeroes the count, clears the text and hides
 * the marker.
 */
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 过百佬的标记：显示回儿牌和过的次数
    /// </summary>
    public class OutGuoBaiLao : MonoBehaviour
    {
        public TouchOrBarCardGUI mCard;
        public UILabel mLabelCount;

        private uint mCount;

        public uint Count
        {
            get { return mCount; }
        }

        public void ReSetData()
        {
            mCount = 0;
            mLabelCount.text = string.Empty;
            gameObject.SetActive(false);
        }

        public void RefreshBaiLao(uint card, uint count)
        {
            // Does not call SetActive, so after ReSetData the marker stays hidden even when
            // refreshed.
            mCount = count;
            mCard.RefreshZMTexture(card);
            mLabelCount.text = count.ToString();
        }
    }
}
