/*
 * Tracks one mahjong player's client-side seat state: the server player info, a bit-flag state
 * word, and the hand, river (discarded), flower and weave card lists. The constructor and
 * RefreshPlayerData load everything except the hand from a MsgMahJongPlayer. The hand is filled
 * and trimmed through the AddHandCard and RemoveHandCard overloads. SortCard puts cards equal to
 * the current scene's CurrHuiCard first and the rest in ascending value. GetInsertCardIndex uses
 * that order, the scene's CurrOutCard and two search passes to pick the index a card belongs at.
 * Sorting and index lookup read Game.Instance.CurScene, so their results depend on a
 * MahJongGameScenes being current.
 */
using System;
using System.Collections.Generic;
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 麻将玩家
    /// </summary>
    public class MahJongPlayer
    {
        /// <summary>
        /// Set by RefreshPlayerData through PlayerInfo; IsSelf reads its pid, so it must be set
        /// before IsSelf is called.
        /// </summary>
        private MsgPlayerInfo mPlayer = null;

        private ulong mID = 0;
        public ulong ID
        {
            get
            {
                return mID;
            }
            set
            {
                mID = value;
            }
        }

        /// <summary>
        /// Stays -1 until a caller assigns a seat; nothing in this class sets it.
        /// </summary>
        private int mSeats = -1;
        /// <summary>
        /// 当前位置的位置ID
        /// </summary>
        public int Seats
        {
            get
            {
                return mSeats;
            }
            set
            {
                mSeats = value;
            }
        }

        private PlayerData mPlayerData;

        /// <summary>
        /// Bit flags, each tested by an Is* method with a one-bit mask; for example, a value of 3
        /// reads as both ready (bit 1) and listening (bit 2).
        /// </summary>
        private int mState = 0;//状态
        /// <summary>
        /// 手牌
        /// </summary>
        private List<MahJongCard> mHandCard = new List<MahJongCard>();
        /// <summary>
        /// 河牌
        /// </summary>
        private List<MahJongCard> mRiverCard = new List<MahJongCard>();

        /// <summary>
        /// Static, so one instance is shared by every MahJongPlayer; GetInsertCardIndex replaces it
        /// with a fresh copy of the hand on each call and uses it only as scratch.
        /// </summary>
        private static List<MahJongCard> mMahJongCardList = new List<MahJongCard>();
        /// <summary>
        /// 手牌
        /// </summary>
        public List<MahJongCard> HandCard
        {
            get
            {
                return mHandCard;
            }
        }
        /// <summary>
        /// 河牌
        /// </summary>
        public List<MahJongCard> RiverCard
        {
            get
            {
                return mRiverCard;
            }
        }

        private int mHandNum = 0;
        /// <summary>
        /// 手牌数量
        /// </summary>
        public int HandNum
        {
            get
            {
                return mHandNum;
            }
            set
            {
                mHandNum = value;
            }
        }
        private int mFlowerNum = 0;
        /// <summary>
        /// 补花数
        /// </summary>
        public int FlowerNum
        {
            get
            {
                return mFlowerNum;
            }
            set
            {
                mFlowerNum = value;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int State
        {
            get
            {
                return mState;
            }
            set
            {
                mState = value;
            }
        }

        private TDirection mDirection;

        /// <summary>
        /// 玩家方向
        /// </summary>
        public TDirection Direction
        {
            get
            {
                return mDirection;
            }
            set
            {
                mDirection = value;
            }
        }

        public MahJongPlayer(MsgMahJongPlayer player)
        {
            // The PlayerData module is fetched before RefreshPlayerData so that IsSelf can compare
            // against PlayerData.PID once construction finishes.
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            RefreshPlayerData(player);
        }

        /// <summary>
        /// 是否准备
        /// </summary>
        /// <returns></returns>
        public bool IsReady()
        {
            return Convert.ToBoolean(mState & 1);
        }

        /// <summary>
        /// 是否听牌
        /// </summary>
        /// <returns></returns>
        public bool IsListen()
        {
            return Convert.ToBoolean(mState & 2);
        }
        /// <summary>
        /// 是否托管
        /// </summary>
        /// <returns></returns>
        public bool IsTrust()
        {
            return Convert.ToBoolean(mState & 4);
        }

        public bool IsNewRole()
        {
            return Convert.ToBoolean(mState & 8);
        }
        /// <summary>
        /// 是否是自己
        /// </summary>
        /// <returns></returns>
        public bool IsSelf()
        {
            // Compares the server player id in PlayerInfo with the local PlayerData.PID; true only
            // for the local player's seat.
            return Convert.ToBoolean(mPlayer.pid == mPlayerData.PID);
        }

        public bool IsRelieve()
        {
            return Convert.ToBoolean(mState & 64);
        }


        public bool IsOwenrRoom()
        {
            return Convert.ToBoolean(mState & 16);
        }

        public bool IsLimitStart()
        {
            return Convert.ToBoolean(mState & 128);
        }

        /// <summary>
        /// 添加手牌
        /// </summary>
        public void AddHandCard(uint Card)
        {
            // A card value of 0 adds nothing to the hand.
            if (Card == 0)
            {
                return;
            }

            MahJongCard mahJerseyCard = new MahJongCard(Card);

            mHandCard.Add(mahJerseyCard);
        }

        /// <summary>
        /// 手牌
        /// </summary>
        /// <param name="list"></param>
        public void AddHandCard(List<uint> list)
        {
            // Replaces the whole hand with the given values in the given order; unlike the
            // single-card overload, 0 values are not filtered out here.
            mHandCard.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                MahJongCard card = new MahJongCard(list[i]);
                if (card == null)
                {
                    continue;
                }
                mHandCard.Add(card);
            }
        }
        /// <summary>
        /// 补花牌
        /// </summary>
        /// <param name="list"></param>
        public void AddFlowerCard(List<uint> list)
        {
            // Replaces the flower list wholesale, so each call must pass the complete set, not an
            // increment.
            mFlowerCard.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                MahJongCard card = new MahJongCard(list[i]);
                if (card == null)
                {
                    continue;
                }
                mFlowerCard.Add(card);
            }
        }

        List<MahJongCard> mFlowerCard = new List<MahJongCard>();
        /// <summary>
        /// 补花牌
        /// </summary>
        public List<MahJongCard> FlowerCard
        {
            get
            {
                return mFlowerCard;
            }
            set
            {
                mFlowerCard = value;
            }
        }

        /// <summary>
        /// 添加一张牌到河牌
        /// </summary>
        /// <param name="value"></param>
        public void AddRiverCard(uint value)
        {
            MahJongCard card = new MahJongCard(value);

            mRiverCard.Add(card);
        }

        List<MsgCardData> mWeaveCard = new List<MsgCardData>();

        public List<MsgCardData> WeaveCard
        {
            get
            {
                return mWeaveCard;
            }
        }

        /// <summary>
        /// 添加吃碰杠的牌
        /// </summary>
        /// <param name="list"></param>
        public void AddWeaveCard(List<MsgCardData> list)
        {
            // Stores the caller's list itself rather than a copy, so later
            // AddWeaveCard(MsgCardData) calls modify that same list.
            mWeaveCard = list;
        }

        public void AddWeaveCard(MsgCardData data)
        {
            // An entry with any other barkind is appended. An entry with barkind 3 instead
            // overwrites the first existing entry whose card matches, and is dropped if none
            // matches.
            if (data.barkind != 3)
            {
                mWeaveCard.Add(data);
            }
            else
            {
                for (var i = 0; i < mWeaveCard.Count; i++)
                {
                    if (mWeaveCard[i].card == data.card)
                    {
                        mWeaveCard[i] = data;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 删除河牌
        /// </summary>
        /// <param name="value"></param>
        public bool RemoveRiverCard(uint value)
        {
            // Only the last river card can be removed, and only when its value equals the one
            // given; an empty river or a mismatch leaves the list unchanged and returns false.
            int Count = mRiverCard.Count - 1;
            if (Count < 0)
            {
                return false;
            }

            MahJongCard card = mRiverCard[Count];
            if (card == null)
            {
                return false;
            }

            if (card.card != value)
            {
                return false;
            }

            mRiverCard.RemoveAt(Count);
            return true;
        }


        public void RemoveHandCard(uint Card)
        {
            // Scans from the end and removes only the last matching card, so with hand 3,5,5 and
            // Card 5 the card at index 2 goes; no match is a no-op.
            for (int i = mHandCard.Count - 1; i >= 0; i--)
            {
                if (mHandCard[i].card != Card)
                {
                    continue;
                }
                mHandCard.RemoveAt(i);
                break;
            }
        }

        public void RemoveHandCard(uint Card, int Count)
        {
            // Removes up to Count matching cards, scanning from the end. Count is checked only
            // after a removal, so a Count of 0 or less still removes one match. Example: hand
            // 4,4,4,7 with Card 4 and Count 2 removes indexes 2 and 1, leaving 4,7.
            for (int i = mHandCard.Count - 1; i >= 0; i--)
            {
                if (mHandCard[i].card != Card)
                {
                    continue;
                }

                mHandCard.RemoveAt(i);
                if (--Count <= 0)
                {
                    break;
                }
            }
        }

        public List<MahJongCard> SortHandCard()
        {
            // Sorts mHandCard in place and returns that same list, not a copy.
            mHandCard.Sort(SortCard);
            return mHandCard;
        }

        public void RefreshFlowerNum(int count)
        {
            FlowerNum = count;
        }

        /// <summary>
        /// Comparison for List.Sort: cards equal to the scene's CurrHuiCard sort before all others,
        /// and the rest sort by ascending value. Example with CurrHuiCard 5: 7,3,5 sorts to 5,3,7.
        /// With no MahJongGameScenes current it is a plain ascending compare.
        /// </summary>
        public int SortCard(MahJongCard card1, MahJongCard card2)
        {
            MahJongGameScenes gameScene = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScene == null)
            {
                return card1.card.CompareTo(card2.card);
            }

            // Both checks fall through when both cards or neither card is the CurrHuiCard, leaving
            // CardCompareTo to decide.
            if (card1.card.Equals(gameScene.CurrHuiCard))
            {
                if (!card2.card.Equals(gameScene.CurrHuiCard))
                {
                    return -1;
                }
            }
            if (!card1.card.Equals(gameScene.CurrHuiCard))
            {
                if (card2.card.Equals(gameScene.CurrHuiCard))
                {
                    return 1;
                }
            }

            uint _Card1 = card1.card;
            uint _Card2 = card2.card;

            return CardCompareTo(_Card1, _Card2);
        }

        /// <summary>
        /// Three-way ascending compare built from comparisons, returning -1, 1 or 0, so the uint
        /// values are never subtracted.
        /// </summary>
        private int CardCompareTo(uint card1, uint card2)
        {
            if (card1 < card2)
            {
                return -1;
            }

            if (card1 > card2) // If lhs >  rhs return 1
            {
                return 1;
            }
            return 0; // If lhs == rhs return 0
        }

        public int GetHandCardCount()
        {
            return mHandCard.Count;
        }

        /// <summary>
        /// Clears the river, flower and weave lists and reloads them from the message. The hand
        /// list is left as it is; only HandNum changes. The weave list ends up as the message's own
        /// weave_card list, not a copy.
        /// </summary>
        public void RefreshPlayerData(MsgMahJongPlayer player)
        {
            mRiverCard.Clear();
            mFlowerCard.Clear();
            mWeaveCard.Clear();
            ID = player.player_info.pid;
            HandNum = (int)player.hand_num;
            State = (int)player.state;
            PlayerInfo = player.player_info;
            Direction = player.td;
            mCathenCount = player.CathCount;
            // Each river value becomes a MahJongCard in server order; no 0 filter is applied here.
            for (int i = 0; i < player.river_card.Count; i++)
            {
                MahJongCard card = new MahJongCard(player.river_card[i]);
                mRiverCard.Add(card);
            }
            mWeaveCard = player.weave_card;
            RefreshFlowerNum((int)player.flower_num);
        }

        /// <summary>
        /// Returns the index at which sendCard should sit once the hand has been re-sorted with the
        /// current out card added. It returns -1 when there is no scene, the hand is empty, there
        /// is no current out card, or sendCard is not present. Passing 0 uses the last hand card.
        /// </summary>
        public int GetInsertCardIndex(uint sendCard)
        {
            MahJongGameScenes gameScene = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScene == null)
            {
                return -1;
            }
            if (HandCard.Count <= 0)
            {
                return -1;
            }
            if (sendCard == 0)
            {
                sendCard = HandCard[HandCard.Count - 1].card;
            }
            if (gameScene.CurrOutCard == null || gameScene.CurrOutCard.card == 0)
            {
                return -1;
            }

            // The working list is the hand plus the current out card, minus one copy of sendCard,
            // sorted with SortCard; the returned index refers to this list.
            mMahJongCardList.Clear();
            mMahJongCardList = new List<MahJongCard>(HandCard);
            MahJongCard card = new MahJongCard(gameScene.CurrOutCard.card);
            mMahJongCardList.Add(card);
            MahJongCard CurCard = mMahJongCardList.Find(x => x.card == sendCard);
            if (CurCard == null)
            {
                return -1;
            }
            mMahJongCardList.Remove(CurCard);
            mMahJongCardList.Sort(SortCard);
            // When the moved card is the out card itself, its index is taken straight from
            // CurrOutCard and neither search runs.
            if (sendCard == gameScene.CurrOutCard.card)
            {
                return gameScene.CurrOutCard.index;
            }

            //寻找是否有相等的牌
            int CardEqual = GetCardEqualSortHui(sendCard, gameScene.CurrOutCard.card, mMahJongCardList);
            // The first pass places the card next to an equal one; -1 means no equal card was
            // found.
            if (CardEqual != -1)
            {
                return CardEqual;
            }
            //模糊搜索
            int FuzzySort = GetFuzzySortHui(sendCard, gameScene.CurrOutCard.card, mMahJongCardList);
            // Example where no card equals CurrHuiCard: hand 2,4,6 with out card 9 and sendCard 4
            // gives working list 2,6,9. No card is equal, and the fuzzy pass stops at 6 (greater
            // than 4, with the out card also greater), returning 1.
            if (FuzzySort != -1)
            {
                return FuzzySort;
            }
            return -1;
        }


        public bool IsNeedHandCardMove(int OutCardIndex, int InsertIndex)
        {
            // True whenever the two indexes differ.
            if (OutCardIndex == InsertIndex)
            {
                return false;
            }
            return true;
        }

        public bool IsLeftMove(int OutCardIndex, int InsertIndex)
        {
            // Returns true when OutCardIndex is not greater than InsertIndex, equal indexes
            // included.
            if (OutCardIndex > InsertIndex)
            {
                return false;
            }
            return true;
        }


        public MsgCardData GetWeaveData(uint Card)
        {
            // Returns the first weave entry for the card, or the type's default value when none
            // matches.
            return WeaveCard.Find(delegate(MsgCardData obj)
            {
                if (obj.card == Card)
                {
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// 获取相等的摸进来的牌插入序号
        /// </summary>
        /// <param name="sendCard"></param>
        /// <param name="outCard"></param>
        /// <param name="Newlist"></param>
        /// <returns></returns>
        private int GetCardEqualSort(uint sendCard, uint outCard, List<MahJongCard> Newlist)
        {
            if (sendCard == 0)
            {
                return -1;
            }
            MahJongCard smdCard = new MahJongCard(sendCard);
            MahJongCard outMahj = new MahJongCard(outCard);
            // Scans from the end for a card that CardEqual matches to sendCard. If the out card's
            // value is not above sendCard, it returns that card's index; otherwise it returns the
            // index after it. Example: list 2,4,6 with sendCard 4 and out card 9 returns 2.
            for (int i = Newlist.Count - 1; i >= 0; i--)
            {
                int j = i + 1;
                MahJongCard CurrCard = Newlist[i];
                if (CurrCard == null)
                {
                    continue;
                }
                if ((CurrCard.CardEqual(smdCard.card)) && outMahj.card <= smdCard.card)
                {
                    return i;
                }
                if (CurrCard.CardEqual(smdCard.card) && outMahj.card >= smdCard.card)
                {
                    return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// 获取相等的摸进来的牌插入序号
        /// </summary>
        /// <param name="sendCard"></param>
        /// <param name="outCard"></param>
        /// <param name="Newlist"></param>
        /// <returns></returns>
        private int GetCardEqualSortHui(uint sendCard, uint outCard, List<MahJongCard> Newlist)
        {
            MahJongGameScenes gameScene = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScene == null)
            {
                GetCardEqualSort(sendCard, outCard, Newlist);
                return -1;
            }
            if (sendCard == 0)
            {
                return -1;
            }

            MahJongCard smdCard = new MahJongCard(sendCard);
            MahJongCard outMahj = new MahJongCard(outCard);
            // A sendCard equal to CurrHuiCard goes just after the last card CardEqual matches,
            // whatever the out card is, which keeps it inside the hui group that SortCard puts
            // first.
            if (smdCard.card.Equals(gameScene.CurrHuiCard))
            {
                for (int i = Newlist.Count - 1; i >= 0; i--)
                {
                    int j = i + 1;
                    MahJongCard CurrCard = Newlist[i];
                    if (CurrCard == null)
                    {
                        continue;
                    }
                    if ((CurrCard.CardEqual(smdCard.card)))
                    {
                        return j;
                    }
                }
            }
            else
            {
                // Otherwise this uses the same before/after rule as GetCardEqualSort, but matches
                // on exact card value instead of CardEqual. Example: list 3,5,5,8 with sendCard 5
                // returns 2 (the last 5) for out card 2, and 3 for out card 9.
                for (int i = Newlist.Count - 1; i >= 0; i--)
                {
                    int j = i + 1;
                    MahJongCard CurrCard = Newlist[i];
                    if (CurrCard == null)
                    {
                        continue;
                    }
                    if ((CurrCard.card.Equals(smdCard.card)) && outMahj.card <= smdCard.card)
                    {
                        return i;
                    }

                    if (CurrCard.card.Equals(smdCard.card) && outMahj.card >= smdCard.card)
                    {
                        return j;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// 获取模糊搜索的插入序号
        /// </summary>
        /// <param name="sendCard"></param>
        /// <param name="outCard"></param>
        /// <param name="NewList"></param>
        /// <returns></returns>
        private int GetFuzzySort(uint sendCard, uint outCard, List<MahJongCard> NewList)
        {
            if (sendCard == 0 || outCard == 0)
            {
                return -1;
            }
            MahJongCard smdCard = new MahJongCard(sendCard);
            MahJongCard outMahj = new MahJongCard(outCard);
            // Walks forward to the first card greater than sendCard. It returns that index when
            // the out card is also greater, or one less when the out card is smaller, since the
            // out card then holds a slot before that point. It returns the last index when no
            // larger card exists. Example: list 2,3,6 with sendCard 4 and out card 3 returns 1.
            for (int i = 0; i < NewList.Count; i++)
            {
                int j = i + 1;
                MahJongCard CurrCard = NewList[i];
                if (CurrCard == null)
                {
                    continue;
                }
                if (CurrCard.card > smdCard.card && outMahj.card < smdCard.card)
                {
                    return i - 1;
                }
                if (CurrCard.card > smdCard.card && outMahj.card > smdCard.card)
                {
                    return i;
                }
                if (j >= NewList.Count)
                {
                    return i;
                }
            }

            return -1;
        }



        private int GetFuzzySortHui(uint sendCard, uint outCard, List<MahJongCard> NewList)
        {
            MahJongGameScenes gameScene = Game.Instance.CurScene as MahJongGameScenes;
            if (gameScene == null)
            {
                GetFuzzySort(sendCard, outCard, NewList);
                return -1;
            }
            if (sendCard == 0 || outCard == 0)
            {
                return -1;
            }

            MahJongCard smdCard = new MahJongCard(sendCard);
            MahJongCard outMahj = new MahJongCard(outCard);
            // A sendCard equal to CurrHuiCard always goes to the first non-null position, which is
            // index 0 for a list without nulls, matching SortCard's hui-first order.
            if (smdCard.card.Equals(gameScene.CurrHuiCard))
            {
                for (int i = 0; i < NewList.Count; i++)
                {
                    MahJongCard CurrCard = NewList[i];
                    if (CurrCard == null)
                    {
                        continue;
                    }
                    return i;
                }
            }
            else
            {
                for (int i = 0; i < NewList.Count; i++)
                {
                    int j = i + 1;
                    MahJongCard CurrCard = NewList[i];
                    if (CurrCard == null)
                    {
                        continue;
                    }
                    // Hui cards are skipped so they never act as the larger neighbour; otherwise
                    // the rules match GetFuzzySort.
                    if (CurrCard.card.Equals(gameScene.CurrHuiCard))
                    {
                        continue;
                    }
                    if (CurrCard.card > smdCard.card && outMahj.card < smdCard.card)
                    {
                        return i - 1;
                    }
                    if (CurrCard.card > smdCard.card && outMahj.card > smdCard.card)
                    {
                        return i;
                    }
                    if (j >= NewList.Count)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Set from CathCount by RefreshPlayerData; it can be written through both GetCathCount and
        /// SetCathenCount.
        /// </summary>
        private uint mCathenCount = 0;

        public uint GetCathCount
        {
            get
            {
                return mCathenCount;
            }
            set
            {
                mCathenCount = value;
            }
        }

        public bool IsCathenState()
        {
            // Tests bit 65536 of the state word; IsOnline tests bit 512 the same way.
            return Convert.ToBoolean(mState & 65536);

        }

        public void SetCathenCount(uint unValue)
        {
            mCathenCount = unValue;
        }

        public bool IsOnline()
        {
            return Convert.ToBoolean(mState & 512);

        }

        public void AddRoleState(TMahJongRoleState state)
        {
            // ORs the flag into the state word, leaving the other bits as they were.
            State |= (int)state;
        }
        public void RefreshRoleState(int state)
        {
            // Overwrites the whole state word, unlike AddRoleState and RemoveRoleState.
            State = state;
        }


        public void RemoveRoleState(TMahJongRoleState state)
        {

            // ~0 XOR state equals ~state, so the AND clears exactly the bits in state. Example:
            // State 7 with state 2 gives 7 & ~2 = 5.
            int descState = 0;
            descState = ~descState;
            descState = descState ^ (int)state;
            State &= descState;


        }

        MahJongSeats mMahJongSeats;

        public MahJongSeats MahJongSeats
        {
            get
            {
                return mMahJongSeats;
            }
            set
            {
                mMahJongSeats = value;
            }
        }

        public MsgPlayerInfo PlayerInfo
        {
            get
            {
                return mPlayer;
            }
            set
            {
                mPlayer = value;
            }
        }

    }
}
