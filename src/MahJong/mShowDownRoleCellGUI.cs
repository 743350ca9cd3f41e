/*
 * Fills one player's row on the mahjong settlement screen from a MsgShowDown record and the
 * player's MahJongPlayer state: name, banker mark, money, win-kind marks, scoring events, catch
 * count, and the tiles laid out from left to right. RefreshPlayerInfo is the public entry point;
 * it stores both inputs, resets the layout cursor and runs the refresh steps in a fixed order. The
 * tile steps share two cursors: cardCount picks the next pre-placed ShowDownCardGUI slot from
 * mShowDownCardList, and showDownCardPosition holds the x of the last tile placed. Melds are laid
 * first, then the sorted hand, then the winning tile, so each later group starts where the earlier
 * one stopped. Many steps read the current MahJongGameScenes and do nothing when it is absent.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.Linq;

namespace MahJong
{
    public class mShowDownRoleCellGUI : MonoBehaviour
    {
        public UISprite mSpriteBanker;
        public UILabel mLabelName;
        public UILabel mLabelMoney;
        //胡牌方式
        public UISprite mZiMoHuPai;
        public UISprite mXiaoHuPai;
        public UISprite mDianPaoPai;
        public UIFont mWinAtlas;
        public UIFont mLoseAtlas;
        private MahJongGameScenes MahJongScenes;
        private PlayerData mPlayerModule;
        private MahJongPlayer mPlayerData;
        private SolnoVia.MsgShowDown mShowDownData;
        private List<SolnoVia.MsgShowDownEvent> mShowDownEvent;
        public List<ShowDownCardGUI> mShowDownCardList;
        public ShowDownCardGUI mAholdShowDownCard;
        //番
        public UILabel mLabelScore;
        public UILabel mCathLabel;

        /// <summary>
        /// Index of the next unused slot in mShowDownCardList. Melds and hand tiles both draw from
        /// it, so the list must hold a slot for every tile laid out in the row.
        /// </summary>
        private int cardCount;
        /// <summary>
        /// The x of the last tile placed. Each tile adds cellWidth to it, and each meld adds an
        /// extra cellLimit gap.
        /// </summary>
        private float showDownCardPosition;
        private float cellWidth = 80f;
        private float cellLimit = 20f;

        private void Awake()
        {
            // Subscribes in Awake so that a nickname refresh updates the shown name; OnDestroy
            // removes the handler.
            MessageController.Instance.AddNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        private void OnDestroy()
        {
            MessageController.Instance.RemoveNotification("REF_NICKNAME", NotificationRefreshNetWorkName);
        }

        public void RefreshPlayerInfo(MahJongPlayer PlayerData,SolnoVia.MsgShowDown ShowDownData)
        {
            if(null == PlayerData || null == ShowDownData)
            {
                return;
            }
            mPlayerData = PlayerData;
            mShowDownData = ShowDownData;
            mShowDownEvent = ShowDownData.event_count;
            MahJongScenes = Game.Instance.CurScene as MahJongGameScenes;
            // Starts one cell to the left, so the first tile lands at x = 0 once SetWaveCard adds
            // cellWidth.
            showDownCardPosition = -cellWidth;
            cardCount = 0;
            RefreshBanker();
            RefreshMoney();
            RefreshName();
            RefreshHuPaiState();
            RefreshScoreGUI();
            RefreshCathen();
            // The tile steps must run last and in this order: RefreshTouchOrBarWeave advances the
            // shared cursors for melds, then RefreshShowDownCard places the hand tiles after them.
            RefreshTouchOrBarWeave();
            RefreshShowDownCard();
        }

        /// <summary>
        /// 刷新玩家名称
        /// </summary>
        private void RefreshName()
        {
            if (null == MahJongScenes)
            {
                return;
            }
            // The local player's own row gets a distinct name color; other rows keep the label's
            // existing color.
            if (mShowDownData.roleid == MahJongScenes.CurrPlayerData.PID)
            {
                mLabelName.color = MahJongGlobal.SelfNameColor;
            }
            var HeadPoolData = ModuleManager.Instance.GetModule<HeadPoolModule>();
            // A name found in the head pool replaces the PlayerInfo name; without one, the
            // PlayerInfo name is shown.
            var weChatInfo = HeadPoolData.GetWeChatBaseData(mPlayerData.PlayerInfo.username, mPlayerData.PlayerInfo.pid);
            if (null == weChatInfo)
            {
                mLabelName.text = mPlayerData.PlayerInfo.name;
            }
            else
            {
                mLabelName.text = weChatInfo.Name;
            }
        }

        /// <summary>
        /// 刷新庄家名称
        /// </summary>
        private void RefreshBanker()
        {
            if(null == MahJongScenes)
            {
                return;
            }
            if (MahJongScenes.CurrBankerId == mPlayerData.PlayerInfo.pid)
            {
                this.mSpriteBanker.gameObject.SetActive(true);
            }
            else
            {
                this.mSpriteBanker.gameObject.SetActive(false);
            }
        }

        private void RefreshMoney()
        {
            if (null == MahJongScenes)
            {
                return;
            }
            // The shown total is money plus pack_score. Example: money -30 and pack_score 10 give
            // -20, which is not above zero, so the lose font is used and string 69 is formatted
            // with 20. A total of exactly zero also takes the lose branch.
            var points = mShowDownData.money + mShowDownData.pack_score;
            if (points > 0)
            {
                mLabelMoney.bitmapFont = this.mWinAtlas;
                mLabelMoney.text = string.Format(MessageConfig.Instance.GetString(68), mShowDownData.money + mShowDownData.pack_score);
            }
            else
            {
                mLabelMoney.bitmapFont = this.mLoseAtlas;
                mLabelMoney.text = string.Format(MessageConfig.Instance.GetString(69), Mathf.Abs(mShowDownData.money + mShowDownData.pack_score));
            }
        }

        /// <summary>
        /// 胡牌方式
        /// </summary>
        private void RefreshHuPaiState()
        {
            if(null == MahJongScenes)
            {
                return;
            }
            // All three marks are hidden first so a reused row does not keep the previous round's mark.
            mXiaoHuPai.alpha = 0;
            mZiMoHuPai.alpha = 0;
            mDianPaoPai.alpha = 0;
            // In the ONE_BALANCE_ALL state the mZiMoHuPai mark appears when hukindSpecified is set
            // or hu_card is nonzero.
            if (null != MahJongScenes.mFSM.State && MahJongScenes.mFSM.State.State == SolnoVia.TMahJongState.MAHJONG_LOCAL_STATE_ONE_BALANCE_ALL)
            {
                if (mShowDownData.hukindSpecified)
                {
                    mZiMoHuPai.alpha = 1;
                }
                if(0 != mShowDownData.hu_card)
                {
                    mZiMoHuPai.alpha = 1;
                }
                
            }

            // In the ONE_BALANCE state hukindSpecified alone shows mXiaoHuPai. Without it, a
            // nonzero hu_card shows mXiaoHuPai and a negative money shows mDianPaoPai, so both
            // marks can show together.
            if (null != MahJongScenes.mFSM.State && MahJongScenes.mFSM.State.State == SolnoVia.TMahJongState.MAHJONG_LOCAL_STATE_ONE_BALANCE)
            {
               
                if (mShowDownData.hukindSpecified)
                {
                    mXiaoHuPai.alpha = 1;
                }
                else
                {
                    if (0 != mShowDownData.hu_card)
                    {
                        mXiaoHuPai.alpha = 1;
                    }
                    if (mShowDownData.money < 0)
                    {
                        mDianPaoPai.alpha = 1;
                    }
                }
                
            }
        }
        
        /// <summary>
        /// 刷新守围
        /// </summary>
        private void RefreshCathen()
        {
            mCathLabel.text = string.Empty;
            if(null == mPlayerData)
            {
                return;
            }
            // A nonzero count is formatted into string 215; a count of zero shows string 213
            // instead.
            if(!mPlayerData.GetCathCount.Equals(0u))
            {
                var str = string.Format(MessageConfig.Instance.GetString(215), mPlayerData.GetCathCount);
                mCathLabel.text = str;
            }else
            {
                mCathLabel.text = MessageConfig.Instance.GetString(213);
            }
        }
        /// <summary>
        /// 刷新网络名称
        /// </summary>
        /// <param name="notify"></param>
        private void NotificationRefreshNetWorkName(Notification notify)
        {
            RefreshName();
        }
        /// <summary>
        /// 刷新番型
        /// </summary>
        private void RefreshScoreGUI()
        {
            if(null == mLabelScore)
            {
                return;
            }
            mPlayerModule = ModuleManager.Instance.GetModule<PlayerData>();
            var RoomData = MahJongConfig.Instance.GetMahJongRoomData(mPlayerModule.SelectRoom);
            if(null == RoomData)
            {
                return;
            }
            var ScoreData = MahJongConfig.Instance.GetMahjongShowDownEventData();
            if(ScoreData.Count <= 0)
            {
                return;
            }
            // The label is cleared only here, after the room data and event table checks; if
            // either check returns early, the label keeps its earlier text.
            mLabelScore.text = string.Empty;
            // Appends one segment for each showdown event whose event_id exists in the event
            // table, in event order; null events and unknown ids add nothing.
            for (int i = 0; i < mShowDownEvent.Count; ++i)
            {
                var Event = mShowDownEvent[i];
                if(null == Event)
                {
                    continue;
                }
                if (ScoreData.ContainsKey(Event.event_id))
                {
                    mLabelScore.text += GetScore(ScoreData[Event.event_id],Event.count);
                }
            }
      
        }
        /// <summary>
        /// 刷新碰杠
        /// </summary>
        private void RefreshTouchOrBarWeave()
        {
            if(null == mPlayerData)
            {
                return;
            }
            // Gang melds lay four copies of the tile and peng melds three; every other kind goes
            // to RefreshEatCard, which lays three sequence tiles or nothing. After each meld the
            // cursor gains cellLimit, so melds are separated by 20-unit gaps.
            for(int i = 0 ; i < mPlayerData.WeaveCard.Count ; ++ i)
            {
                if(mPlayerData.WeaveCard[i].wik == (uint)(SolnoVia.enumWeaveKind.WIK_GANG))
                {
                    SetWaveCard(mPlayerData.WeaveCard[i].card, 4);
                }else if(mPlayerData.WeaveCard[i].wik == (uint)(SolnoVia.enumWeaveKind.WIK_PENG))
                {
                    SetWaveCard(mPlayerData.WeaveCard[i].card, 3);
                }else if(Convert.ToBoolean(mPlayerData.WeaveCard[i].wik & 3 | 4))
                {
                    RefreshEatCard(mPlayerData.WeaveCard[i].card, mPlayerData.WeaveCard[i].wik);
                }
                // Example: a peng starting from x = -80 places tiles at 0, 80 and 160; this gap
                // then moves the cursor to 180, so the next tile lands at 260.
                showDownCardPosition = showDownCardPosition + cellLimit;
            }
        }

        /// <summary>
        /// 刷新牌
        /// </summary>
        private void RefreshShowDownCard()
        {
            if(null == mShowDownData)
            {
                return;
            }
            // Hidden first, so the winning-tile slot only appears when the check below applies.
            mAholdShowDownCard.gameObject.SetActive(false);
            // A hand whose size minus 2 is a multiple of 3 (for example 14 tiles) still contains
            // the winning tile, so one copy of hu_card is removed to show it separately.
            // List.Remove deletes only the first match and changes mShowDownData.hand_card itself.
            if (mShowDownData.hu_card != 0 && (mShowDownData.hand_card.Count - 2) % 3 == 0)
            {
                mShowDownData.hand_card.Remove(mShowDownData.hu_card);
            }
          
            List<MahJongCard> handlist = new  List<MahJongCard>();
            for (int i = 0; i < mShowDownData.hand_card.Count; ++i)
            {
                MahJongCard card = new  MahJongCard(mShowDownData.hand_card[i]);
                if(null == card)
                {
                    continue;
                }
                handlist.Add(card);
            }
            // Tiles are ordered with the player's SortCard comparison before layout.
            handlist.Sort(mPlayerData.SortCard);
            for (int i = 0; i < handlist.Count; ++i)
            {
                SetWaveCard(handlist[i].card);
            }

            //设置胡牌
            if (mShowDownData.hu_card != 0 &&  MahJongScenes.CurrSurplusCount > 1)
            {
                showDownCardPosition = showDownCardPosition + cellWidth + cellLimit;
                mAholdShowDownCard.transform.localPosition = new Vector3(showDownCardPosition, 0, 0);
                SetHuierColor(mShowDownData.hu_card, mAholdShowDownCard.mHandBMSprite);
                mAholdShowDownCard.RefreshCardState(true);
                mAholdShowDownCard.RefreshZMSprite(mShowDownData.hu_card);
            }

            // In the THREE state the third child of the winning-tile slot is hidden.
            if(null != MahJongScenes.mFSM.State && MahJongScenes.mFSM.State.State == SolnoVia.TMahJongState.MAHJONG_LOCAL_STATE_THREE)
            {
                mAholdShowDownCard.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 设置显示的牌位置
        /// </summary>
        /// <param name="Card"></param>
        /// <param name="Count"></param>
        private void SetWaveCard(uint Card, int Count = 1)
        {
            // Each copy takes the next slot and moves the cursor right by cellWidth. A null slot
            // still uses up its index but leaves the cursor where it was.
            if (Count.Equals(1))
            {
                var Card1 = mShowDownCardList[cardCount++];
                if (null == Card1)
                {
                    return;
                }
                showDownCardPosition = showDownCardPosition + cellWidth;
                Card1.transform.localPosition = new Vector3(showDownCardPosition, 0, 0);
                SetHuierColor(Card, Card1.mHandBMSprite);
                Card1.RefreshCardState(true);
                Card1.RefreshZMSprite(Card);
            }else
            {
                for(int i = 0 ;i < Count ; ++ i)
                {
                    var Card1 = mShowDownCardList[cardCount++];
                    if (null == Card1)
                    {
                        continue;
                    }
                    showDownCardPosition = showDownCardPosition + cellWidth;
                    Card1.transform.localPosition = new Vector3(showDownCardPosition, 0, 0);
                    SetHuierColor(Card, Card1.mHandBMSprite);
                    Card1.RefreshCardState(true);
                    Card1.RefreshZMSprite(Card);
                }
            }
        }

        private void SetHuierColor(uint Card,UISprite SpriteBM)
        {
            // Tiles equal to the scene's CurrHuiCard get HuierColor; all others get
            // SelectMaxColor.
            if(Card == MahJongScenes.CurrHuiCard)
            {
                SpriteBM.color = MahJongGlobal.HuierColor;
            }else
            {
                SpriteBM.color = MahJongGlobal.SelectMaxColor;
            }
        }

        private string GetScore(MahJongShowDownEvent Data,uint Count)
        {
            // Builds "name  " + des + value + "  ". The base score comes from scoreDict for the
            // private room's current game kind, falling back to number when the dictionary is null
            // or lacks that kind. Returns empty when the PrivateRoomModule or the mahjong scene is
            // missing.
            string scoreDesc = Data.name + "  ";
            var PrivateRoom = ModuleManager.Instance.GetModule<PrivateRoomModule>();
            if(null == PrivateRoom) {
                return string.Empty;
            }
            int game_kind = (int)PrivateRoom.EnumGameKindTab;
            int score = 0;
            if (Data.scoreDict == null) {
                score = Data.number;
            }else if (Data.scoreDict.ContainsKey(game_kind)) {
                score = Data.scoreDict[game_kind];
            }else {
                score = Data.number;
            }
            var MahJongSceen = Game.Instance.CurScene as MahJongGameScenes;
            if(null == MahJongSceen)
            {
                return string.Empty;
            }
            StringBuilder str = new StringBuilder();
            str.Append(Data.des);
            //计算番
            str.Append((Data.count == 1) ? (Mathf.Pow(score, Count)) : (score * Count));
            scoreDesc = scoreDesc + str.ToString() + "  ";
            return scoreDesc;
        }

        private void RefreshEatCard(uint Card,uint wik)
        {
            MahJongGameScenes MahJongSceens = Game.Instance.CurScene as MahJongGameScenes;
            if(null == MahJongSceens)
            {
                return;
            }
            // A tile code of 0x37 in a sequence meld is replaced by CurrHuiCard before splitting,
            // and GetCardValue turns the hui card back into 0x37, so the two substitutions stay
            // paired.
            if(Card == 0x37 && Card != MahJongSceens.CurrHuiCard)
            {
                Card = MahJongSceens.CurrHuiCard;
            }
            // Value and suit are split with the global masks, so neighbours in the same suit can
            // be rebuilt by shifting only the value.
            uint CardValue = Card & MahJongGlobal.MaskValue;
            uint CardColor = Card & MahJongGlobal.MaskColor;
            // LEFT lays value, +1, +2; CENTER lays -1, 0, +1; RIGHT lays -2, -1, 0. Example: value
            // 5 with LEFT gives 5, 6, 7. Kinds other than these three lay nothing.
            switch(wik)
            {
                case (uint)SolnoVia.enumWeaveKind.WIK_LEFT:
                    SetWaveCard(GetCardValue(CardValue, CardColor, 0));
                    SetWaveCard(GetCardValue(CardValue, CardColor, 1));
                    SetWaveCard(GetCardValue(CardValue, CardColor, 2));
                    break;
                case (uint)SolnoVia.enumWeaveKind.WIK_CENTER:
                    SetWaveCard(GetCardValue(CardValue, CardColor, -1));
                    SetWaveCard(GetCardValue(CardValue, CardColor,  0));
                    SetWaveCard(GetCardValue(CardValue, CardColor,  1));
                    break;
                case (uint)SolnoVia.enumWeaveKind.WIK_RIGHT:
                    SetWaveCard(GetCardValue(CardValue, CardColor, -2));
                    SetWaveCard(GetCardValue(CardValue, CardColor, -1));
                    SetWaveCard(GetCardValue(CardValue, CardColor,  0));
                    break;
            }
        }

        public uint GetCardValue(uint CardValue,uint CardColor,int Diff)
        {
            // Returns 0 when no mahjong scene is active.
            MahJongGameScenes MahJongSceens = Game.Instance.CurScene as MahJongGameScenes;
            if(null == MahJongSceens)
            {
                return 0;
            }
            // Negative offsets work through unsigned wraparound in the default unchecked context:
            // 5 + (uint)(-1) wraps to 4.
            uint Value = CardValue + (uint)Diff;
            Value = Value | CardColor;
            if(Value == MahJongSceens.CurrHuiCard)
            {
                Value = 0x37;
            }
            return Value;
        }
    }
}
