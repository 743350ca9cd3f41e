/*
 * Holds one player's client-side view of the BiJi table: a bit set of TCCPlayerState flags, a
 * separate bit set of happy-card types, the hand as BiJiCard objects, and the round and final
 * scores. RefreshPlayerData copies a server MsgCCPlayer into these fields and runs from the
 * constructor. The game scene changes single flags with AddRoleState and RemoveRoleState, or
 * replaces them all with RefreshRoleState. Hand cards are built by AddHandCard and removed one at
 * a time; most other members are plain properties that the scene and views set and read.
 */
using System;
using SolnoVia;
using UnityEngine;
using System.Collections.Generic;

namespace BiJi
{
    /// <summary>
    /// Base player.
    /// </summary>
    public class BiJiPlayer : BiJiBasePlayer
    {
        //玩家座位号
        private int mSeats = -1;
        //玩家ID
        private ulong mID;
        //玩家基本数据
        private MsgPlayerInfo mPlayerbBase;
        //玩家状态
        private int mState;
        /// <summary>
        /// Bit set of TCCPlayerState flags. The Is checks test single bits, AddRoleState and
        /// RemoveRoleState set and clear them, and RefreshRoleState replaces the whole set.
        /// </summary>
        public int State
        {
            get { return mState; }
            set { mState = value; }
        }

        //玩家手牌 使用规则 : 当你出牌时 从里面删除  当你SortCard时 使用它排序
        private List<BiJiCard> mHandList = new List<BiJiCard>();
        //玩家手牌数目
        private int mHandCount;
        //当前玩家所在服务器逻辑座位
        private BiJiSeats mCurSeats;
        //本局游戏是否已经准备
        private bool mStateReady;
        //玩家小结算时的得分
        private long mScore;
        //几炸
        private uint mBombNum;
        //是否是房间拥有者
        private bool mRoomOwner;
        // 是否已抢庄
        private bool mIsGrab;
        //玩家大结算时的分数
        private long mShowDownScore;
        //喜钱类型
        private uint mHappyCardType;
        //排名
        private uint mRanking;
        //是否赢家
        private bool mWin;
        //是否是庄家
        private bool mBanker;
        //几泡
        private uint mOutPour;

        
        //存储当前选择的牌
        private List<BiJiCard> mCurrentCanSelectHandList = new List<BiJiCard>();

        //玩家牌信息
        private List<MsgCCCardInfo> mCard_info = new List<MsgCCCardInfo>();
        //玩家小结算信息
        private List<MsgCCCardData> mCard_data = new List<MsgCCCardData>();
        //是否亮牌
        private bool mShowCards;
        /// <summary>
        /// The last MsgCCPlayer passed to RefreshPlayerData, kept by reference.
        /// </summary>
        private MsgCCPlayer myPlayer;
        //喜钱
        private long mHappyScore;
        //一个玩家受到的惩罚的分数
        private long mPunishScore;
        //玩家提交牌
        private bool mSubmitCards;
        //是否要牌
        private bool mGiveUpCard;
        //是否可以短暂显示一次非己方特殊动画
        private bool hasPlayerCardEffect=false;
        //是否正在配牌中
        private bool mPeiPaiZhong;

        /// <summary>
        /// All fields come from RefreshPlayerData; a null message leaves defaults such as seat -1
        /// and ID 0.
        /// </summary>
        public BiJiPlayer(MsgCCPlayer player)
        {
            RefreshPlayerData(player);
        }

        /// <summary>
        /// 新角色
        /// </summary>
        /// <returns>true 是 false 不是</returns>
        public bool IsNewRole()
        {
            // Convert.ToBoolean on an int is true for any non-zero value, so each check like this
            // one reports whether its flag bit is set in mState. For example, state 0b0110 with
            // flag 0b0100 gives true.
            return Convert.ToBoolean(mState & (int)TCCPlayerState.TpState_New);
        }

        /// <summary>
        /// 是否已经准备
        /// </summary>
        public bool IsReady()
        {
            return Convert.ToBoolean(mState & (int)TCCPlayerState.TpState_Ready);
        }

        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsOnline()
        {
            return Convert.ToBoolean(mState & (int)TCCPlayerState.TpState_Online);
        }

        /// <summary>
        /// 协商解散
        /// </summary>
        public bool IsRelieve()
        {
            return Convert.ToBoolean(mState & (int)(TCCPlayerState.TpState_AskRelieve));
        }

        /// <summary>
        /// 禁止开始
        /// </summary>
        public bool IsLimitStart()
        {
            return Convert.ToBoolean(mState & (int)TCCPlayerState.TpState_LimitStart);
        }

        /// <summary>
        /// 是否房主
        /// </summary>
        public bool IsOwenrRoom()
        {
            return Convert.ToBoolean(mState & (int)(TCCPlayerState.TpState_Owenr));
        }

        /// <summary>
        /// 是否离开游戏
        /// </summary>
        public bool IsLeaveGame()
        {
            return Convert.ToBoolean(mState & (int)(TCCPlayerState.TpState_LeaveGame));
        }

        /// <summary>
        /// 散发喜钱
        /// </summary>
        public bool IsAllRed()
        {
            // Happy-card checks test bits of mHappyCardType instead of mState, so several happy
            // types can report true for one player at once.
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_ALLRED);
        }

        /// <summary>
        /// 满天星喜钱
        /// </summary>
        public bool IsAllBlack()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_ALLBLACK);
        }

        /// <summary>
        /// 一条龙喜钱
        /// </summary>
        public bool IsAllShun()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_ALLSHUN);
        }

        /// <summary>
        /// 清风满地喜钱
        /// </summary>
        public bool IsClearance()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_CLEARANCE);
        }

        /// <summary>
        /// 二顺清喜钱
        /// </summary>
        public bool IsTwoShunQing()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_TWOSHUNQING);
        }

        /// <summary>
        /// 三顺清喜钱
        /// </summary>
        public bool IsThreeShunQing()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_THREESHUNQING);
        }

        /// <summary>
        /// 二三条喜钱
        /// </summary>
        public bool IsTwoSanTiao()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_SANTIAO);
        }

        /// <summary>
        /// 灌洋四喜钱
        /// </summary>
        public bool IsFour()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_FOUR);
        }

        /// <summary>
        /// 满坑喜钱
        /// </summary>
        public bool IsAllShunQing()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_ALLSHUNQING);
        }

        /// <summary>
        /// 三顺冲喜钱
        /// </summary>
        public bool IsThreeSanTiao()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_THREESANTIAO);
        }

        /// <summary>
        /// 抢头清喜钱
        /// </summary>
        public bool IsFIRSTSHUNQING()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_FIRSTSHUNQIN);
        }

        /// <summary>
        /// 彩按天下
        /// </summary>
        public bool IsTHREEQING()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_THREEQING);
        }

        /// <summary>
        /// 接风
        /// </summary>
        public bool IsTwoFour()
        {
            return Convert.ToBoolean(mHappyCardType & (uint)TCC_HappyType.H_TWOFOUR);
        }

        /// <summary>
        /// 是否临时房主
        /// </summary>
        public bool isTempOwenrRoom()
        {
            return Convert.ToBoolean(mState & (int)(TCCPlayerState.TpState_TempOwenr));
        }

        /// <summary>
        /// 添加角色状态
        /// </summary>
        /// <param name="state">角色状态</param>
        public void AddRoleState(TCCPlayerState state)
        {
            // OR keeps every other flag; adding a flag that is already set changes nothing.
            State |= (int)state;
        }


        /// <summary>
        /// Overwrites all flags at once with the given value, unlike the add and remove methods.
        /// </summary>
        public void RefreshRoleState(int state)
        {
            State = state;
        }

        /// <summary>
        /// 移除角色状态
        /// </summary>
        /// <param name="state">角色状态</param>
        public void RemoveRoleState(TCCPlayerState state)
        {
            // ~0 is all ones, and XOR with the flag turns just those bits off, giving a mask that
            // the AND applies. For State 0b0110 and flag 0b0100 the mask ends in ...1011 and State
            // becomes 0b0010. Removing an unset flag leaves State as it was.
            int anyState = 0;
            anyState = ~anyState ^ ((int)state);
            State &= anyState;
        }

        /// <summary>
        /// 更新玩家信息
        /// </summary>
        public void RefreshPlayerData(MsgCCPlayer player)
        {
            if (player == null)
            {
                return;
            }

            myPlayer = player;

            mID = player.player_base.pid;

            // Base info is taken only on the first call. Later calls still update mID from the new
            // message, but PlayerInfo keeps returning the first base data.
            if (mPlayerbBase == null)
            {
                mPlayerbBase = player.player_base;
            }

            // The server state replaces the whole flag set, the same way RefreshRoleState does.
            mState = (int)player.state;

            mScore = player.score;

            mShowDownScore = player.show_down_score;

            mHappyScore = player.happy_score;

            // The card lists from the message are stored by reference, not copied.
            mCard_info = player.card_info;

            mHappyCardType = player.happy_card_type;

            mCard_data = player.card_data;

            mSubmitCards = player.submit_card;
            mGiveUpCard = player.giveup_card;

            // mBanker is not read from the message; it holds whatever the Banker property last
            // set. So the scene's banker id is updated only for a player already marked banker,
            // and only when the current scene is a BiJiGameScene.
            BiJiGameScene tempScene = Game.Instance.CurScene as BiJiGameScene;
            if (tempScene != null)
            {
                if (mBanker)
                {
                    tempScene.CurrBankerId = mID;
                }
            }
        }

        //添加玩家手牌牌信息
        public void AddHandCard(List<MsgCCCardInfo> CardInfo)
        {
            // The old hand is cleared and rebuilt from each entry's card value, keeping message
            // order.
            mHandList.Clear();

            for (int i = 0; i < CardInfo.Count; i++)
            {
                BiJiCard runfastcard = new BiJiCard(CardInfo[i].card);
                mHandList.Add(runfastcard);
            }

            // This shares the same list object as mHandList, so cards removed by
            // RemoveDataHandCards also leave CurrentCanSelectHandList until its setter assigns
            // another list.
            mCurrentCanSelectHandList = mHandList;
        }

        /// <summary>
        /// 出牌后手中移除牌
        /// </summary>
        /// <param name="Card">移除的牌</param>
        public void RemoveDataHandCards(BiJiCard Card)
        {
            if (Card == null)
            {
                return;
            }

            // Removes the first element equal to Card; a card not in the hand is ignored.
            if (mHandList.Contains(Card))
            {
                mHandList.Remove(Card);
            }
        }

        /// <summary>
        /// 刷新手牌数量
        /// </summary>
        public void RefreshHandCount(uint Count)
        {
            // The count is kept apart from mHandList, so HandCard can differ from HandList.Count.
            mHandCount = (int)Count;
        }

        /// <summary>
        /// 刷新是否显示一次特效
        /// </summary>
        public void RefreshPlayerCardEffectState(bool state)
        {
            HasPlayerCardEffect = state;
        }

        /// <summary>
        /// 玩家ID
        /// </summary>
        public ulong ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public int Seats
        {
            get { return mSeats; }
            set { mSeats = value; }
        }

        public BiJiSeats RunFastSeats
        {
            get { return mCurSeats; }
            set { mCurSeats = value; }
        }

        /// <summary>
        /// Returns the live list, so callers that change it change the player's hand.
        /// </summary>
        public List<BiJiCard> HandList
        {
            get { return mHandList; }
        }

        public List<BiJiCard> CurrentCanSelectHandList
        {
            get { return mCurrentCanSelectHandList; }
            set { mCurrentCanSelectHandList = value; }
        }

        public MsgPlayerInfo PlayerInfo
        {
            get { return mPlayerbBase; }
        }

        public int HandCard
        {
            get { return mHandCount; }
        }

        /// <summary>
        /// Set only through this property. It is separate from the Ready flag in mState, which
        /// IsReady reads.
        /// </summary>
        public bool ReadyState
        {
            get { return mStateReady; }
            set { mStateReady = value; }
        }

        public long CurrScore
        {
            get { return mScore; }
            set { mScore = value; }
        }

        public uint CurrBombNum
        {
            get { return mBombNum; }
            set { mBombNum = value; }
        }

        /// <summary>
        /// Set only through this property. It is separate from the owner flag in mState, which
        /// IsOwenrRoom reads.
        /// </summary>
        public bool RoomOwner
        {
            get { return mRoomOwner; }
            set { mRoomOwner = value; }
        }

        public long CurrShowDownScore
        {
            get { return mShowDownScore; }
            set { mShowDownScore = value; }
        }

        public uint HappyCardType
        {
            get { return mHappyCardType; }
            set { mHappyCardType = value; }
        }

        public uint Ranking
        {
            get { return mRanking; }
            set { mRanking = value; }
        }

        public bool Win
        {
            get { return mWin; }
            set { mWin = value; }
        }

        /// <summary>
        /// Read by RefreshPlayerData to decide whether to update the scene's banker id.
        /// </summary>
        public bool Banker
        {
            get { return mBanker; }
            set { mBanker = value; }
        }

        public uint OutPour
        {
            get { return mOutPour; }
            set { mOutPour = value; }
        }

        public List<MsgCCCardInfo> Card_info
        {
            get { return mCard_info; }
            set { mCard_info = value; }
        }

        public List<MsgCCCardData> Card_data
        {
            get { return mCard_data; }
            set { mCard_data = value; }
        }

        public bool ShowCards
        {
            get { return mShowCards; }
            set { mShowCards = value; }
        }

        public bool HasPlayerCardEffect
        {
            get { return hasPlayerCardEffect; }
            set { hasPlayerCardEffect = value; }
        }

        public bool IsGrab
        {
            get { return mIsGrab; }
            set { mIsGrab = value; }
        }

        public long HappyScore
        {
            get { return mHappyScore; }
            set { mHappyScore = value; }
        }

        public long PunishScore
        {
            get { return mPunishScore; }
            set { mPunishScore = value; }
        }

        public bool SubmitCards
        {
            get { return mSubmitCards; }
            set { mSubmitCards = value; }
        }

        public bool GiveUpCard
        {
            get { return mGiveUpCard; }
            set { mGiveUpCard = value; }
        }

        public bool PeiPaiZhong
        {
            get { return mPeiPaiZhong; }
            set { mPeiPaiZhong = value; }
        }

        public MsgCCPlayer MyPlayer
        {
            get { return myPlayer; }
            set { myPlayer = value; }
        }

    }
}
