/*
 * Shows a pop-up of card groups for the player to pick from in two cases: which card to gang when
 * the scene's CurrGangCardlist holds more than one card, and which eat arrangement to use when at
 * least two of the LEFT, MIDDLE and RIGHT flags are offered. Both paths read the current
 * MahJongGameScenes, hide every cell in mCardGroup, then enable and fill one cell per option and
 * bind a click handler on the mCardArray entry with the same index. A click sends the chosen
 * operation through MahJongModule.SendUserOperate, and the go-back sprite only hides the panel.
 */
using System;
using UnityEngine;

namespace MahJong
{
    public class UserCardGroup : MonoBehaviour 
    {
        /// <summary>
        /// Each cell shows one option; cell i is paired with mCardArray[i], whose object receives
        /// the click for that option.
        /// </summary>
        public UserCardGroupCell[] mCardGroup;
        public UITexture[] mCardArray;
        public UISprite mGoBack;
        public void HideCardState()
        {
            gameObject.SetActive(false);
        }
        public void ShowCardState()
        {
            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }
            // With zero or one gang card there is nothing to choose, so the panel is left as it
            // is.
            if (mGameScenes.CurrGangCardlist.Count <= 1)
            {
                return;
            }
            gameObject.SetActive(true);
            UIManager.SetButtonEventHandler(mGoBack.gameObject, EnumButtonEvent.OnClick, GoBackEvent, 0, 0);
            // Every cell is hidden first so that cells from an earlier, longer list do not stay
            // visible.
            for (int i = 0; i < mCardGroup.Length ; i++)
            {
                mCardGroup[i].gameObject.SetActive(false);
            }
            // Example: three gang cards and four cells enables cells 0 to 2, each showing its one
            // card on every slot through the single-value RefreshCard. If the list is longer than
            // mCardGroup, the method returns inside this loop, so the handler loop below never
            // runs.
            for (int i = 0; i < mGameScenes.CurrGangCardlist.Count; i++)
            {
                if (i >= mCardGroup.Length)
                {
                    return;
                }
                mCardGroup[i].gameObject.SetActive(true);
                mCardGroup[i].RefreshCard(mGameScenes.CurrGangCardlist[i]);
            }
            for (int i = 0; i < mGameScenes.CurrGangCardlist.Count; i++)
            {
                // The index i is bound as both params; SelectCardEvent uses param1 to look the
                // card up again in CurrGangCardlist.
                UIManager.SetButtonEventHandler(mCardArray[i].gameObject, EnumButtonEvent.OnClick, SelectCardEvent, i, i);
            }
        }
        private void SelectCardEvent(ButtonScript obj, object args, int param1,int param2)
        {
            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }
            MahJongModule mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            if (null == mMahJongModule)
            {
                return;
            }
            // The list is read again at click time, and an index past its current end is ignored
            // instead of throwing.
            if (param1 >= mGameScenes.CurrGangCardlist.Count)
            {
                return;
            }
            // The gang request carries the chosen card value, then the panel hides itself.
            mMahJongModule.SendUserOperate(SolnoVia.TMahJongASK.AS_GANGCARD,mGameScenes.CurrGangCardlist[param1]);
            gameObject.SetActive(false);
        }

        //显示吃牌界面
        public void ShowEatCardState(uint wik)
        {
            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }
            // The panel opens only when at least two of the three flags are set, since a single
            // flag leaves no choice to show; for example, a wik with LEFT and RIGHT set passes the
            // first test.
            if ((Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_LEFT) && Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_RIGHT))
                || (Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_LEFT) && Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_MIDDLE))
                || (Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_RIGHT) && Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_MIDDLE)))
            {
                gameObject.SetActive(true);
                ShowEatCell(wik);
                UIManager.SetButtonEventHandler(mGoBack.gameObject, EnumButtonEvent.OnClick, GoBackEvent, 0, 0);
            }
        }
        private void GoBackEvent(ButtonScript obj, object args, int param1, int param2)
        {
            gameObject.SetActive(false);
        }
        //显示吃牌组合
		 private void ShowEatCell(uint wik)
        {
            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }

            // All cells are hidden so that only the options set in wik become visible below.
            for (int i = 0; i < mCardGroup.Length; i++)
            {
                mCardGroup[i].gameObject.SetActive(false);
            }
            //处理 回儿牌
            uint mChiCard = mGameScenes.CurrOutCard.card;

            // When the discarded card is 55 and the scene's hui card is different, the hui card is
            // used as the base of the sequences instead; GetCardValue maps the other way, turning
            // a computed card equal to the hui card into 55.
            if (mChiCard == 55 && mChiCard != mGameScenes.CurrHuiCard)
            {
                mChiCard = mGameScenes.CurrHuiCard;
            }

            // The base card is split into rank bits and suit bits with the MahJongGlobal masks;
            // each neighbour is built by adding to the rank and OR-ing the suit back in.
            uint mValue = mChiCard & MahJongGlobal.MaskValue;
            uint mColor = mChiCard & MahJongGlobal.MaskColor;
            // mIndex counts the cells used, so options fill cells in LEFT, MIDDLE, RIGHT order
            // with no gaps; for example, MIDDLE and RIGHT alone land in cells 0 and 1.
            int mIndex = 0;
            if (Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_LEFT))
            {
                // LEFT shows rank+2, rank+1 and the base card; MIDDLE shows rank+1, the base and
                // rank-1; RIGHT shows the base, rank-1 and rank-2.
                CardGroupShow(mIndex, GetCardValue(mValue, mColor, 2), GetCardValue(mValue, mColor, 1), mChiCard, SolnoVia.TMahJongASK.AS_LEFT);
                mIndex++;
            }
            if (Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_MIDDLE))
            {
                CardGroupShow(mIndex, GetCardValue(mValue, mColor, 1), mChiCard, GetCardValue(mValue, mColor, -1), SolnoVia.TMahJongASK.AS_MIDDLE);
                mIndex++;
            }
            if (Convert.ToBoolean(wik & (uint)SolnoVia.TMahJongASK.AS_RIGHT))
            {
                CardGroupShow(mIndex, mChiCard, GetCardValue(mValue, mColor, -1), GetCardValue(mValue, mColor, -2), SolnoVia.TMahJongASK.AS_RIGHT);
                mIndex++;
            }
        }
        /// <summary>
        /// Adds Diff to the rank and ORs in the suit bits. A negative Diff wraps through the
        /// unsigned cast, but the unchecked addition comes back to rank plus Diff: rank 5 with Diff
        /// -2 is 5 + 0xFFFFFFFE, which overflows to 3. Returns 0 when no mahjong scene is current.
        /// </summary>
        public uint GetCardValue(uint CardValue, uint CardColor, int Diff)
        {
            MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return 0;
            }
            uint mCardValue = 0;
            mCardValue = CardValue + (uint)Diff;
            mCardValue |= CardColor;

            //判断回儿二
            if (mCardValue == mGameScenes.CurrHuiCard)
            {
                return 55;
            }

            return mCardValue;
        }
        /// <summary>
        /// Fills cell Index with three cards and binds its click target with the ask flag as
        /// param1; Index must be valid in both mCardGroup and mCardArray.
        /// </summary>
        public void CardGroupShow(int Index, uint Card1, uint Card2, uint Card3, SolnoVia.TMahJongASK MahjongAsk)
        {
            mCardGroup[Index].gameObject.SetActive(true);
            mCardGroup[Index].RefreshCard(Card1, Card2, Card3);
            UIManager.SetButtonEventHandler(mCardArray[Index].gameObject, EnumButtonEvent.OnClick, SelectEatCardEvent, (int)MahjongAsk, 0);
        }
        private void SelectEatCardEvent(ButtonScript obj, object args, int param1, int param2)
        {
             MahJongGameScenes mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == mGameScenes)
            {
                return;
            }
            MahJongModule mMahJongModule = ModuleManager.Instance.GetModule<MahJongModule>();
            if (null == mMahJongModule)
            {
                return;
            }
            // A zero flag has nothing to send.
            if (param1 == 0)
            {
                return;
            }
            // Each known flag is forwarded with card 0; any other value sends nothing.
            if (param1 == (int)SolnoVia.TMahJongASK.AS_LEFT)
            {
                mMahJongModule.SendUserOperate(SolnoVia.TMahJongASK.AS_LEFT, 0);
            }
            else if (param1 == (int)SolnoVia.TMahJongASK.AS_MIDDLE)
            {
                mMahJongModule.SendUserOperate(SolnoVia.TMahJongASK.AS_MIDDLE, 0);
            }
            else if (param1 == (int)SolnoVia.TMahJongASK.AS_RIGHT)
            {
                mMahJongModule.SendUserOperate(SolnoVia.TMahJongASK.AS_RIGHT, 0);
            }
        }
    }    

}
