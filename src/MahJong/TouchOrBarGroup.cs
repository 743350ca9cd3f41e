/*
 * Lays out one meld (chi, peng, or open or concealed gang) from a MsgCardData using three
 * TouchOrBarCardGUI tiles plus a fourth tile kept for gangs. The Refresh entry points store the
 * meld, choose a layout by its wik action code and barkind, and then draw each tile. ShowMaskTouch
 * and ShowMaskEat later tint the face-up tiles against a card from the hand, and RefreshCardState
 * shows or hides the whole group.
 */
using UnityEngine;
using System;
using DG.Tweening;
using SolnoVia;

namespace MahJong
{
    //组合组件
    public class TouchOrBarGroup : MonoBehaviour
    {
        /// <summary>
        /// Three tiles of the meld; index 2 carries the arrow to the player the meld was taken
        /// from.
        /// </summary>
        public TouchOrBarCardGUI[] mTouchOrBarGroup;
        /// <summary>
        /// Fourth tile, shown only for a gang: face up for an open gang, back for a concealed one.
        /// </summary>
        public TouchOrBarCardGUI mTouchOrBarBM;
        public MsgCardData mWeaveData;
        private bool mShowState;
        public bool IsShowState()
        {
            return mShowState;
        }

        /// <summary>
        /// GASTANDING gangs draw three face tiles with the fourth as a back, other gangs draw all
        /// four face up, peng hides the fourth tile, and chi codes build the sequence from the meld
        /// card.
        /// </summary>
        public void RefreshTouchOrBar(MsgCardData WeaveData)
        {
            mWeaveData = WeaveData;
            if (mWeaveData.wik == (int)MahJongCardMePqAction.WIK_GANG)
            {
                if (mWeaveData.barkind == (int)MS_TGangKind.GASTANDING)
                {
                    mTouchOrBarBM.RefreshCardState(true);
                    DarknessBarRefresh();
                }
                else
                {
                    mTouchOrBarBM.RefreshCardState(true);
                    BrightBarRefresh();
                }
            }
            else if (mWeaveData.wik == (int)MahJongCardMePqAction.WIK_PENG)
            {
                mTouchOrBarBM.RefreshCardState(false);
                RefreshTouchCard();
            }
            else if (Convert.ToBoolean(mWeaveData.wik & (uint)MahJongCardMePqAction.WIK_LEFT |
                (uint)MahJongCardMePqAction.WIK_RIGHT |
                (uint)MahJongCardMePqAction.WIK_CENTER))
            {
                mTouchOrBarBM.RefreshCardState(false);
                RefreshEatCard(mWeaveData.wik);
            }
        }
        /// <summary>
        /// Same dispatch as RefreshTouchOrBar, except a GASTANDING gang forwards IsBottom so its
        /// three tiles can be drawn face up or as backs.
        /// </summary>
        public void ReFreshTouchOrBar(MsgCardData WeaveData,bool IsBottom)
        {
            mWeaveData = WeaveData;
            if (mWeaveData.wik == (int)MahJongCardMePqAction.WIK_GANG)
            {
                if (mWeaveData.barkind == (int)MS_TGangKind.GASTANDING)
                {
                    mTouchOrBarBM.RefreshCardState(true);
                    DarknessBarRefresh(IsBottom);
                }
                else
                {
                    mTouchOrBarBM.RefreshCardState(true);
                    BrightBarRefresh();
                }
            }
            else if (mWeaveData.wik == (int)MahJongCardMePqAction.WIK_PENG)
            {
                mTouchOrBarBM.RefreshCardState(false);
                RefreshTouchCard();
            }
            else if (Convert.ToBoolean(mWeaveData.wik & (uint)MahJongCardMePqAction.WIK_LEFT |
                (uint)MahJongCardMePqAction.WIK_RIGHT |
                (uint)MahJongCardMePqAction.WIK_CENTER))
            {
                mTouchOrBarBM.RefreshCardState(false);
                RefreshEatCard(mWeaveData.wik);
            }
        }
        //吃牌更新
        private void RefreshEatCard(uint wik)
        {
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (Scenes == null)
                return;
            uint CardValue = mWeaveData.card;
            // Card 55 stored in the meld is replaced by the current hui card before the offsets
            // are applied; GetCardValue maps the other way.
            if (CardValue == 55 && CardValue != Scenes.CurrHuiCard)
                CardValue = Scenes.CurrHuiCard;
            uint value1 = CardValue & MahJongGlobal.MaskValue;
            uint value2 = CardValue & MahJongGlobal.MaskColor;
            switch (wik)
            {
                case (int)MahJongCardMePqAction.WIK_LEFT:
                    RefreshEatCard(GetCardValue(value1, value2, 0), GetCardValue(value1, value2, 1), GetCardValue(value1, value2, 2));
                    break;

                case (int)MahJongCardMePqAction.WIK_CENTER:
                    RefreshEatCard(GetCardValue(value1, value2, -1), GetCardValue(value1, value2, 0), GetCardValue(value1, value2, 1));
                    break;

                case (int)MahJongCardMePqAction.WIK_RIGHT:
                    RefreshEatCard(GetCardValue(value1, value2, -2), GetCardValue(value1, value2, -1), GetCardValue(value1, value2, 0));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Adds Diff to the value part and ORs the color bits back; a result equal to the current
        /// hui card is returned as 55. Returns 0 when no mahjong scene is active.
        /// </summary>
        public uint GetCardValue(uint CardValue, uint CardColor, int Diff)
        {
            MahJongGameScenes Scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (Scenes == null)
                return 0;
            uint Card = (CardValue + (uint)Diff);
            Card |= CardColor;
            if (Card == Scenes.CurrHuiCard)
            {
                Card = 55;
            }
            return Card;
        }

        private void RefreshEatCard(uint Card1, uint Card2, uint Card3)
        {
            mTouchOrBarGroup[0].RefreshZMTexture(Card1);
            mTouchOrBarGroup[1].RefreshZMTexture(Card2);
            mTouchOrBarGroup[2].RefreshZMTexture(Card3);
            // The arrow always goes on the third tile, pointing at the meld's tarid player.
            mTouchOrBarGroup[2].SetCardArrow(mWeaveData.tarid);
        }

        /// <summary>
        /// Tints every face-up tile SelectMinColor when the meld card equals the given hand card
        /// and SelectMaxColor otherwise; nothing happens before a meld has been stored.
        /// </summary>
        public void ShowMaskTouch(uint CardValue)
        {
            if (null == mWeaveData)
                return;
            for (int i = 0; i < mTouchOrBarGroup.Length; i++)
            {
                TouchOrBarCardGUI TouchOrBarCardGUI = mTouchOrBarGroup[i];
                if (null == TouchOrBarCardGUI)
                    continue;
                if (TouchOrBarCardGUI.IsBack())
                    continue;
                TouchOrBarCardGUI.SetColorValue(ShowMaskTouchMathFun(0, 0, CardValue));
            }
        }

        /// <summary>
        /// Picks SelectMinColor when the meld card is non-zero and (meld card − CardValue) +
        /// CardValue1 equals HandCardValue; otherwise SelectMaxColor.
        /// </summary>
        private Color ShowMaskTouchMathFun(uint CardValue, int CardValue1, uint HandCardValue)
        {
            Color color = mWeaveData.card != 0 && ((mWeaveData.card - CardValue) + CardValue1 == HandCardValue) ? MahJongGlobal.SelectMinColor : MahJongGlobal.SelectMaxColor;
            return color;
        }

        /// <summary>
        /// Like ShowMaskTouch, but each tile's expected card comes from the meld card, a value
        /// derived from wik, and the tile index i passed to ShowMaskTouchMathFun.
        /// </summary>
        public void ShowMaskEat(uint CardValue)
        {
            if (null == mWeaveData)
                return;
            for (int i = 0; i < mTouchOrBarGroup.Length; i++)
            {
                TouchOrBarCardGUI TouchOrBarCardGUI = mTouchOrBarGroup[i];
                if (null == TouchOrBarCardGUI)
                    continue;
                if (TouchOrBarCardGUI.IsBack())
                    continue;
                TouchOrBarCardGUI.SetColorValue(ShowMaskTouchMathFun(mWeaveData.wik == (int)MahJongCardMePqAction.WIK_RIGHT ? mWeaveData.wik - 2 :
                    mWeaveData.wik - 1, i, CardValue));
            }
        }
        //碰牌显示更新
        private void RefreshTouchCard()
        {
            if (mWeaveData.wik == (int)MahJongCardMePqAction.WIK_PENG)
                if (null != mTouchOrBarBM)
                    mTouchOrBarBM.RefreshCardState(false);
            RefreshTouchSpirte();
        }
        //碰牌、明杠牌更新
        private void RefreshTouchSpirte()
        {
            mTouchOrBarGroup[0].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarGroup[1].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarGroup[2].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarGroup[2].SetCardArrow(mWeaveData.tarid);
        }
        //明杠牌更新
        private void BrightBarRefresh()
        {
            RefreshTouchCard();
            mTouchOrBarBM.RefreshZMTexture(mWeaveData.card);
        }
        //暗杠牌更新
        private void DarknessBarRefresh()
        {
            mTouchOrBarGroup[0].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarGroup[1].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarGroup[2].RefreshZMTexture(mWeaveData.card);
            mTouchOrBarBM.RefreshBMTexture();
        }

        private void DarknessBarRefresh(bool IsBottom)
        {
            mTouchOrBarGroup[0].RefreshZMTexture(mWeaveData.card, IsBottom);
            mTouchOrBarGroup[1].RefreshZMTexture(mWeaveData.card, IsBottom);
            mTouchOrBarGroup[2].RefreshZMTexture(mWeaveData.card, IsBottom);
            mTouchOrBarBM.RefreshBMTexture();
        }
        /// <summary>
        /// Records the visibility for IsShowState and applies it to the group and its three tiles;
        /// the fourth tile is not part of this loop.
        /// </summary>
        public void RefreshCardState(bool State)
        {
            mShowState = State;
            base.gameObject.SetActive(State);
            for (int i = 0; i < mTouchOrBarGroup.Length; i++)
            {
                TouchOrBarCardGUI TouchOrBarCardGUI = mTouchOrBarGroup[i];
                if (null == TouchOrBarCardGUI)
                    continue;
                TouchOrBarCardGUI.RefreshCardState(State);
            }
        }
    }
}
