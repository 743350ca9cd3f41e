/*
 * Holds the card panels of one hand, along with a seat reference and a sort index that callers set
 * and read. The group adds no cards itself: callers fill HandCardList directly, clear it with
 * ClearGroupCards, and then call SetAllHandsCardsLayoutInfo to pass each panel its position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BiJi
{
    public class BiJiHandCardGroup
    {
        protected List<BiJiCardUIPanel> mHandCardList = new List<BiJiCardUIPanel>();
        public List<BiJiCardUIPanel> HandCardList
        {
            get
            {
                return mHandCardList;
            }
        }

        private BiJiBaseSeats mCurSeat;
        public BiJiBaseSeats CurSeat
        {
            get
            {
                return mCurSeat;
            }
            set
            {
                mCurSeat = value;
            }
        }

        private int mCurSortIndex = 0;
        public int SortIndex
        {
            get
            {
                return mCurSortIndex;
            }
            set
            {
                mCurSortIndex = value;
            }
        }

        public void ClearGroupCards()
        {
            mHandCardList.Clear();
        }

        public void SetAllHandsCardsLayoutInfo(int column)
        {
            for (int i = 0; i < mHandCardList.Count; i++)
            {
                // Each panel gets its index in the list, so the order of the list decides the
                // layout order; the column value is the same for every card.
                mHandCardList[i].SetCardLayoutInfo(i, column);
            }
        }
    }
}
