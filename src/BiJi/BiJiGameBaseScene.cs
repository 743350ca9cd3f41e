/*
 * Holds the state of one card-game table and the hand analysis run on it. Raw card codes are split
 * by masks into color and value and turned into logic values, and SortCardList orders a hand by
 * descending logic value using a shared buffer. The Get* scans read such lists and write groups
 * into three shared result lists of triples, same-suit groups and runs; GetTongHuaShun works on
 * what GetTongHua left, so it must run after it. Player objects are created or refreshed from
 * server player messages, and seats follow the order of the last ID list, so RefreshSeats belongs
 * after RefreshPlayerlist or RefreshPIDlist.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace BiJi
{
	public class BiJiGameBaseScene : BaseScene
	{
		private uint mCurSendCard;//本轮出牌
		public bool BiXuGuan;//是否必须过
		public bool ShowCardNum;
		public bool HeiSanBiChu;
		private ulong mCurActionUser;//操作用户
		private ulong mRoomId;  //房间id 
		private ulong mBankerId;//按钮位置 ，谁是庄家 
		private ulong mLastPlayerID;//最后出牌的id 
		public BiJiStateMachine mFSM;
		public BiJiModule mRunFastModule;
		protected PlayerData mPlayerData;
		public int Card15 = 16;	
		public SolnoVia.MsgCCRoomInfo mRoomData;

		private SolnoVia.MsgInt mLeaveGameData;

		private uint mExecState;

		private List<BiJiPlayer> mPlayerList = new List<BiJiPlayer> ();//玩家列表
		private List<SolnoVia.MsgGDYPoskerPlayer> mMsgRunFastPlayer = new List<SolnoVia.MsgGDYPoskerPlayer> ();//玩家列表

		private SolnoVia.MsgGDYPoskerUserOutCard mUserOutCard = new SolnoVia.MsgGDYPoskerUserOutCard ();

		/// <summary>
		/// Raw card code that SortCardList moves ahead of other cards with the same logic value;
		/// RefreshSeries and CurrSeries replace it.
		/// </summary>
		uint m_nSeries = 34;

		uint m_nValue;

		uint m_lastCardType;

		/// <summary>
		/// Scratch buffer of logic values kept parallel to the list being sorted, reused by every
		/// SortCardList call.
		/// </summary>
		uint[] m_arrLogicValue = new uint[BiJiGlobal.MAX_COUNT];

		private List<BiJiCard> mLastPlayerPutOutCards = new List<BiJiCard> ();

		private List<List<BiJiCard>> mCanOutCardList = new List<List<BiJiCard>> ();

		private List<ulong> mPlayerIDlist = new List<ulong> ();

		uint gameCount = 0;

		uint allGameCount = 0;

		SolnoVia.MsgGDYPoskerActon msgRunFastAction;

		uint userWik;

		private SolnoVia.MsgCCRoomShowDown mShowDown;

		private SolnoVia.MsgCCRoomGameOver mRoomGameOver;

		/// <summary>
		/// Result lists of the Get* scans; GetShunZi and GetThree append to theirs, while
		/// GetSanTiao, GetTongHua and GetTongHuaShun clear theirs first.
		/// </summary>
		private List<List<BiJiCard>> mShunZiCardList = new List<List<BiJiCard>> ();

		private List<List<BiJiCard>> mTongHuaCardList = new List<List<BiJiCard>> ();

		private List<List<BiJiCard>> mThreeCardList = new List<List<BiJiCard>> ();

		/// <summary>
		/// 初始化数据
		/// </summary>
		protected virtual void InitialData ()
		{
			// Until this runs, mFSM, mRunFastModule and mPlayerData (hence CurrPlayerData) stay
			// null; OnLoad here does not call it.
			mFSM = new BiJiStateMachine (this);
			mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule> ();
			mPlayerData = ModuleManager.Instance.GetModule<PlayerData> ();
		}

		protected override void OnLoad ()
		{
			base.OnLoad ();
		}

		protected override void OnRelease ()
		{
			base.OnRelease ();
		}

		public override void OnUpdate (float es)
		{
			base.OnUpdate (es);
		}

		/// <summary>
		/// Static so BiJiCard can split raw codes without a scene instance.
		/// </summary>
		public static uint GetCardValue (uint cbCardData)
		{
			return (cbCardData & MahJongGlobal.MaskValue);
		}

		public static uint GetCardColor (uint cbCardData)
		{
			return (cbCardData & MahJongGlobal.MaskColor);
		}

		public uint GetCardLogicValue (uint cbCardData)
		{ 
			//扑克属性
			uint cbCardColor = GetCardColor (cbCardData);
			uint cbCardValue = GetCardValue (cbCardData);
			//转换数值
			if (cbCardColor == 64) {
				// Color 64 cards are lifted above every other rank: value 1 gives 16 and value 2
				// gives 17.
				return cbCardValue + 15;
			}
			// Rank 1 becomes 14, one above 13; every other value, including 2, keeps its raw
			// number.
			if (cbCardValue == 1) {
				return 14;
			}
			if (cbCardValue == 2) {
				return 2;
			}
			return cbCardValue;
		}

		/// <summary>
		/// Sorts the list in place as a side effect and returns 0 for every input.
		/// </summary>
		public ushort GetCardType (List<BiJiCard> cardList)
		{
			SortCardList (cardList);
			return 0;
		}

		/// <summary>
		/// Accepts any color code up to 64, not only the four multiples of 16 that BiJiCard maps,
		/// with values 1 to 13.
		/// </summary>
		public static bool IsValidCard (uint cbCardData)
		{
			//扑克属性
			uint cbCardColor = GetCardColor (cbCardData);
			uint cbCardValue = GetCardValue (cbCardData);
			//有效判断
			if (cbCardColor <= 64 && cbCardValue >= 1 && cbCardValue <= 13) {
				return true;
			}
			return false;
		}

		//排列扑克
		public void SortCardList (List<BiJiCard> cardList)
		{
			if (cardList == null || cardList.Count == 0) {
				return;
			}
			// The list must hold no more than BiJiGlobal.MAX_COUNT cards, the size of the shared
			// buffer.
			for (int j = 0; j < cardList.Count; j++) {
				m_arrLogicValue [j] = GetCardLogicValue (cardList [j].card);
			}
			//排序操作
			bool bSorted = true;
			uint cbSwitchData = (uint)cardList.Count - 1;
			uint cbLast = (uint)cardList.Count - 1;
			BiJiCard temp = null;
			// Bubble sort: each pass carries the smallest remaining logic value down to position
			// cbLast, so cbLast shrinks by one, and a pass with no swap ends the loop.
			do {
				bSorted = true;
				for (int i = 0; i < cbLast; i++) {
					// Equal logic values keep their order except that a card whose raw code equals
					// m_nSeries moves ahead, e.g. two logic-7 cards end with the series card
					// first.
					if ((m_arrLogicValue [i] < m_arrLogicValue [i + 1]) ||
					                    ((m_arrLogicValue [i] == m_arrLogicValue [i + 1]) && (cardList [i + 1].card == m_nSeries) && cardList [i].card != m_nSeries)) {
						//交换位置
						cbSwitchData = cardList [i].card;
						temp = cardList [i];
						cardList [i] = cardList [i + 1];
						cardList [i + 1] = temp;
						// Swapping the buffer alongside the cards keeps m_arrLogicValue [i]
						// matching cardList [i] for later comparisons.
						cbSwitchData = m_arrLogicValue [i];
						m_arrLogicValue [i] = m_arrLogicValue [i + 1];
						m_arrLogicValue [i + 1] = cbSwitchData;
						bSorted = false;
					}
				}
				cbLast--;
			} while (bSorted == false);
		}

		/// <summary>
		/// Returns false for every list.
		/// </summary>
		public bool IsSanTiao (List<BiJiCard> cardList)
		{
			return false;
		}

		//获取三条
		public void GetThree (List<BiJiCard> cardList)
		{ 
			List<BiJiCard> tempList = new List<BiJiCard> (); 
			for (int i = cardList.Count - 1; i >= 0; i--) //打最大的
			{
				uint num = 1;	
				for (int j = i; j > 0; j--) { 	
					if (GetCardLogicValue (cardList [j].card) == GetCardLogicValue (cardList [j - 1].card)) { 
						num++;
						tempList.Add (cardList [j]);
						if (num == 3) { 
							tempList.Add (cardList [j - 1]);
							mThreeCardList.Add (tempList); 
							tempList = new List<BiJiCard> ();
							break;
						} 
						continue;
					} else {
						tempList = new List<BiJiCard> ();
						num = 1; 
					}
					break;
				} 
			}
		}

		//顺子
		public void GetShunZi (List<BiJiCard> cardList)
		{	
			List<BiJiCard> tempList = new List<BiJiCard> (); 
			for (int i = cardList.Count - 1; i >= 0; i--) {
				uint value = 0;
				uint minValue = 0;
				int oldIndex = 0;
				tempList = new List<BiJiCard> ();
				for (int j = i; j >= 0;) {
					// The uint difference equals 1 only when this card is exactly one above the
					// last, e.g. 5 after 4; a lower card wraps to a large number and fails.
					if ((value == 0) || (GetCardLogicValue (cardList [j].card) - value == 1)) {
						// A new run may begin only above minValue, the first value of the last
						// stored run, so the window slides upward.
						if (value == 0 && GetCardLogicValue (cardList [j].card) <= minValue) {
							j--;
							continue;
						}
						value = GetCardLogicValue (cardList [j].card);
						tempList.Add (cardList [j]);
					} else {//剔除相同的
						// A repeat of the last value is skipped and counted in oldIndex; any other
						// gap drops the partial run and, since j is not moved, retries this card
						// as a fresh start.
						if (value == GetCardLogicValue (cardList [j].card)) {
							j--;
							oldIndex++;
							continue;
						} else {
							tempList = new List<BiJiCard> ();
							value = 0;
							oldIndex = 0;
							continue;
						}
					}
					if (tempList.Count == 3) {
						minValue = GetCardLogicValue (tempList [0].card);
						mShunZiCardList.Add (tempList);
						// Jumps back past the third card and the skipped repeats to the card just
						// after the run's first card, e.g. run cards at 5, 4 and 2 with a repeat
						// at 3 resume at 4.
						j = j + 1 + oldIndex;
						tempList = new List<BiJiCard> ();
						value = 0;
						oldIndex = 0;
					} else {
						j--;
					}
				}
			}
			// Removal shifts later runs down one place, so i steps back to recheck the same index.
			for (int i = 0; i < mShunZiCardList.Count; i++) {
				List<BiJiCard> t = mShunZiCardList [i];
				if (!TongHua (t)) {
					mShunZiCardList.Remove (t);
					i--;
				}
			}
		}

		/// <summary>
		/// True when every card shares the masked color; empty and one-card lists count as true.
		/// </summary>
		bool TongHua (List<BiJiCard> cardList)
		{
			for (int i = 0; i < cardList.Count; i++) {
				for (int j = i + 1; j < cardList.Count; j++) {
					if (GetCardColor (cardList [i].card) != GetCardColor (cardList [j].card)) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Compares the masked raw value, not the logic value, so nValue 1 counts rank-1 cards and
		/// 14 counts none.
		/// </summary>
		private uint GetCardCount (List<BiJiCard> cardList, uint nValue)
		{
			uint num = 0; 
			for (int i = cardList.Count - 1; i >= 0; i--) {
				if (GetCardValue (cardList [i].card) == nValue) {
					num++;
				}
			} 
			return num;
		}

		/// <summary>
		/// Searches every group of mCanOutCardList for a card with logic value num.
		/// </summary>
		private bool IsHave (uint num)
		{
			uint n = 0;
			for (int i = 0; i < mCanOutCardList.Count; i++) {
				for (int j = 0; j < mCanOutCardList [i].Count; j++) {
					n = GetCardLogicValue (mCanOutCardList [i] [j].card);
					if (num == n) {
						return true;
					}
				}
			} 
			return false;
		}

		/// <summary>
		/// True as soon as any listed player reports a nonzero CurrBombNum; null entries are
		/// skipped.
		/// </summary>
		public bool IsHaveZhaDan (ulong pid)
		{
			bool hasZhadan = false;
			for (int i = 0; i < CurrRoleList.Count; i++) { 
				BiJiPlayer player = CurrRoleList [i]; 
				if (player == null) {
					continue;
				}
				if (player.CurrBombNum != 0) {
					hasZhadan = true;
					return hasZhadan;
				}
			} 
			return hasZhadan;
		}

		/// <summary>
		/// Needs no sorting: for each i it counts later cards with the same logic value and stores
		/// a group at every third match, so four 9s at indices 0 to 3 give [1,2,0] and [2,3,1].
		/// </summary>
		public void GetSanTiao (List<BiJiCard> cardList)
		{
			mThreeCardList.Clear ();
			List<BiJiCard> tempList = new List<BiJiCard> ();
			for (int i = 0; i < cardList.Count; i++) {
				uint num = 1;
				tempList = new List<BiJiCard> ();
				for (int j = i + 1; j < cardList.Count; j++) {
				
					if (GetCardLogicValue (cardList [i].card) == GetCardLogicValue (cardList [j].card)) {
						num++;
						tempList.Add (cardList [j]);

						if (num == 3) {  
							tempList.Add (cardList [i]);
							mThreeCardList.Add (tempList);
							tempList = new List<BiJiCard> ();
							num = 1;
						} else {
						}
					} 
				} 
			}
		}

		/// <summary>
		/// Groups cards by flower_index, so cards of unmapped colors, which share 0, match each
		/// other too. For a fixed first card i and second card j, each later card k of that suit
		/// adds the group [j, k, i]; four same-suit cards at 0 to 3 yield [1,2,0], [1,3,0], [2,3,0]
		/// and [2,3,1].
		/// </summary>
		public void GetTongHua (List<BiJiCard> cardList)
		{
			mTongHuaCardList.Clear ();
			List<BiJiCard> tempList = new List<BiJiCard> ();
			for (int i = 0; i < cardList.Count; i++) {
				uint num = 1;
				tempList = new List<BiJiCard> ();
				for (int j = i + 1; j < cardList.Count; j++) {
				
					if (cardList [i].flower_index == cardList [j].flower_index) {
						num++;
						tempList.Add (cardList [j]);
						for (int k = j + 1; k < cardList.Count; k++) {
							if (cardList [j].flower_index == cardList [k].flower_index) {
								num++;
								tempList.Add (cardList [k]);
								
								// After a store, tempList restarts as [j] with num 2 so the next
								// matching k pairs with the same i and j; when k was the last
								// index both reset for the next j.
								if (num == 3) {  
									tempList.Add (cardList [i]);
									mTongHuaCardList.Add (tempList);
									tempList = new List<BiJiCard> ();
									tempList.Add (cardList [j]);
									if (k >= cardList.Count - 1) {
										tempList = new List<BiJiCard> ();
										num = 1;
									} else {
										num = 2;
									}
								} else {
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads mTongHuaCardList, so GetTongHua must fill it first; replaces mShunZiCardList with
		/// those groups that also form a three-card run, sharing the same inner lists rather than
		/// copies.
		/// </summary>
		public void GetTongHuaShun (List<BiJiCard> cardList)
		{
			mShunZiCardList.Clear ();
			for (int i = 0; i < mTongHuaCardList.Count; i++) {
				if (IsShunZi (mTongHuaCardList [i])) {
					mShunZiCardList.Add (mTongHuaCardList [i]);
				}
			}
		}

		private bool IsShunZi (List<BiJiCard> cardList)
		{ 
			if (cardList.Count != 3) {
				return false;
			}
			// Only the first card in list order is checked for color 64 or raw value 2.
			if (GetCardColor (cardList [0].card) == 64 || GetCardValue (cardList [0].card) == 2) {
				return false;
			}
			List<uint> valueList = new List<uint> ();
			for (int i = 0; i < cardList.Count; i++) {
				valueList.Add (GetCardLogicValue (cardList [i].card));
			}
			valueList.Sort ();
			// Logic values 2, 3 and 14 (raw 2, 3 and 1) count as a run.
			if (valueList.Count == 3 && valueList [0] == 2 && valueList [1] == 3 && valueList [2] == 14) {
				return true;
			}
			uint value = 0;
			// Otherwise each sorted value must be exactly one above the previous, e.g. 9, 10, 11
			// passes and 9, 10, 12 fails at 12.
			for (int i = 0; i < valueList.Count; i++) {
				uint v = valueList [i];
				if (value == 0) {
					value = v;
					continue;
				} else { 
					if (v - value != 1) {
						return false;
					}
					value = v;
				} 
			}

			return true;
		}

		public bool IsWithKing ()
		{		
			// Requires CurrMsgPrivateRoom to be set with at least one other_info_kind entry; the
			// kWithKing bit of the first entry decides.
			if ((CurrMsgPrivateRoom.private_room.other_info_kind [0].info & (uint)MahJongGlobal.MJCardConfig.kWithKing) > 0) {
				Debug.Log ("带双王");
				return true;
			}
			return false;
		}

		public bool IsGiveUpCard ()
		{
			// Reads the second other_info_kind entry, so the room message needs at least two.
			if ((CurrMsgPrivateRoom.private_room.other_info_kind [1].info & (uint)MahJongGlobal.MJCardConfig.kGiveUp) > 0) {
				return true;
			}  
			return false;
		} 

		/// <summary>
		/// 清除出牌数据  
		/// </summary>
		public void ClearNormalGameScenesData ()
		{
			// Leaves CurrSeries, CurrValue, CurrUserWik, CurrLeaveData, the game counts and the
			// room, show-down and game-over messages as they are; clearing CurrRoleList drops
			// every player, so RefreshPlayerlist builds new ones.
			CurrSendCard = 0;
			CurrActionUser = 0;
			CurrBankerId = 0;
			CurrExecState = 0;
			CurrLastPlayerID = 0;
			CurrLastCardType = 0;
			CurrCanOutCardList.Clear ();
			LastPlayerPutOutCards.Clear ();
			CurrPIDlist.Clear ();
			CurrRoleList.Clear ();
			ThreeCardList.Clear ();
			ShunZiCardList.Clear ();
			TongHuaCardList.Clear ();
		}

		/// <summary>
		/// 刷新每个玩家的详细信息
		/// </summary>
		/// <param name="list">List.</param>
		public void RefreshPlayerlist (List<SolnoVia.MsgCCPlayer> list)
		{
			// Known IDs are refreshed and unknown ones added; players absent from the message stay
			// in mPlayerList, while the ID list is rebuilt to the message order.
			for (int i = 0; i < list.Count; i++) {
				BiJiPlayer player = GetRolePlayer (list [i].player_base.pid);
				if (player == null) {
					player = new BiJiPlayer (list [i]);
					mPlayerList.Add (player);
					continue;
				}
				player.RefreshPlayerData (list [i]);
			} 
			RefreshPIDlist (list);
		}

		public void RefreshLastPlayerOutCard (List<SolnoVia.MsgGDYPoskerCardInfo> list)
		{
			// Replaces the previous cards with new BiJiCard objects built from each raw code.
			LastPlayerPutOutCards.Clear ();
			for (int i = 0; i < list.Count; i++) {
				BiJiCard c = new BiJiCard (list [i].card);
				LastPlayerPutOutCards.Add (c);
			}
		}

		public void RefreshHandCard (List<SolnoVia.MsgCCPlayer> list)
		{ 
			// Players not in mPlayerList and entries with null card_info are skipped.
			for (int i = 0; i < list.Count; i++) {
				BiJiPlayer player = GetRolePlayer (list [i].player_base.pid);
				if (player == null) {
					continue;
				}
				List<SolnoVia.MsgCCCardInfo> hands = list [i].card_info;
				if (hands == null) {
					continue;
				}
				player.AddHandCard (hands);
			} 
		}
			
		public void RefreshSeries (uint SeriesValue)
		{
			m_nSeries = SeriesValue;
		}

		public void RefreshPIDlist (List<SolnoVia.MsgCCPlayer> list)
		{
			// Clears whatever list CurrPIDlist currently refers to and refills it in message
			// order.
			mPlayerIDlist.Clear ();
			for (int i = 0; i < list.Count; i++) {
				ulong pid = list [i].player_base.pid;
				mPlayerIDlist.Add (pid);
			}
		}

		public void RefreshSeats ()
		{
			// A player's seat is its position in mPlayerIDlist; IDs with no player are skipped,
			// and those players keep their old seat.
			for (int i = 0; i < mPlayerIDlist.Count; i++) {
				BiJiPlayer player = GetRolePlayer (mPlayerIDlist [i]);
				if (player == null) {
					continue;
				}
				player.Seats = i;
			} 
		}

		public int GetNextSeats (int seats)
		{
			// Wraps to 0 once the incremented seat exceeds EPlayCount.PlayCount_Fourth.
			seats++;
			if (seats <= ((uint)GameMahJongBaseScene.EPlayCount.PlayCount_Fourth)) {
				return seats;
			} 
			return 0; 
		}

		public ulong GetRoleID (int seats)
		{		
			// Returns the ID of the first player in that seat, or 0 if none sits there.
			BiJiPlayer player = mPlayerList.Find (delegate(BiJiPlayer obj) {
				if (obj.Seats == seats) {
					return true;
				}
				return false;
			});

			if (player == null) {
				return 0;
			}
			return player.ID;
		}

		public BiJiPlayer GetRolePlayer (ulong id)
		{		
			// Returns the first player with that ID, or null.
			return mPlayerList.Find (delegate(BiJiPlayer obj) {
				if (obj.ID == id) {
					return true;
				}
				return false;
			});
		}

		public void ResetPlayerShowCardEffect ()
		{
			for (int i = 0; i < mPlayerList.Count; i++) {
				mPlayerList [i].HasPlayerCardEffect = false;
			}
		}

		private void RevcLeaveGame (Notification notify)
		{
			// Null notifications, null content and content that is not a MsgInt leave
			// CurrLeaveData unchanged.
			if (notify == null) {
				return;
			}
			if (notify.Content == null) {
				return;
			}
			SolnoVia.MsgInt mu = notify.Content as SolnoVia.MsgInt;
			if (mu == null) {
				return;
			}
			CurrLeaveData = mu;
		}

		#region 

		/// <summary>
		/// 庄家ID
		/// </summary>
		/// <value>The current banker identifier.</value>
		public ulong CurrBankerId {
			set { mBankerId = value; }
			get { return mBankerId; }
		}

		/// <summary>
		/// 最后出牌玩家的ID
		/// </summary>
		/// <value>The current last player identifier.</value>
		public ulong CurrLastPlayerID {
			set { mLastPlayerID = value; }
			get { return mLastPlayerID; }
		}

		/// <summary>
		/// 当前操作的玩家ID
		/// </summary>
		/// <value>The current action user.</value>
		public ulong CurrActionUser {
			set { mCurActionUser = value; }
			get { return mCurActionUser; }
		}

		/// <summary>
		/// 当前玩家的牌作
		/// </summary>
		/// <value>The current user wik.</value>
		public uint CurrUserWik {
			set { userWik = value; }
			get { return userWik; }
		}

		/// <summary>
		/// 本轮出牌
		/// </summary>
		/// <value>The current send card.</value>
		public uint CurrSendCard {
			set { mCurSendCard = value; }
			get { return mCurSendCard; }
		}

		/// <summary>
		/// 当前房间ID
		/// </summary>
		/// <value>The current room identifier.</value>
		public ulong CurrRoomId {
			set { mRoomId = value; }
			get { return mRoomId; }
		}

		/// <summary>
		/// 当前玩家的离开消息
		/// </summary>
		/// <value>The current leave data.</value>
		public SolnoVia.MsgInt CurrLeaveData {
			set { mLeaveGameData = value; }
			get { return mLeaveGameData; }
		}

		/// <summary>
		/// 当前行为状态
		/// </summary>
		/// <value>The current exec state.</value>
		public uint CurrExecState {
			set { mExecState = value; }
			get { return mExecState; }
		}

		/// <summary>
		/// 玩家个人信息类
		/// </summary>
		/// <value>The current player data.</value>
		public PlayerData CurrPlayerData {
			get { return mPlayerData; }
		}

		/// <summary>
		/// The current role list.  玩家列表
		/// </summary>
		/// <value>The current role list.</value>
		public List<BiJiPlayer> CurrRoleList {
			get { return mPlayerList; }
		}

		/// <value>The current series.</value>
		public uint CurrSeries {
			set { m_nSeries = value; }
			get { return m_nSeries; }
		}

		public uint CurrValue {
			set { m_nValue = value; }
			get { return m_nValue; }
		}

		/// <summary>
		/// 最后一次有用牌类型
		/// </summary>
		/// <value>The current last card type.</value>
		public uint CurrLastCardType {
			set { m_lastCardType = value; }
			get { return m_lastCardType; }
		}

		/// <summary>
		/// 用户出牌类
		/// </summary>
		/// <value>The current user out card.</value>
		public SolnoVia.MsgGDYPoskerUserOutCard CurUserOutCard {
			set { mUserOutCard = value; }
			get { return mUserOutCard; }
		}

		/// <summary>
		/// 玩家ID列表
		/// </summary>
		/// <value>The current PIDlist.</value>
		public List<ulong> CurrPIDlist {
			// Replacing the list changes what RefreshSeats reads and what RefreshPIDlist clears.
			set { mPlayerIDlist = value; }
			get { return mPlayerIDlist; }
		}

		/// <summary>
		/// 最近一个出牌玩家出的牌
		/// </summary>
		/// <value>The last player put out cards.</value>
		public List<BiJiCard> LastPlayerPutOutCards {
			// RefreshLastPlayerOutCard refills this list in place, so a held reference sees the
			// new cards.
			get { return mLastPlayerPutOutCards; }
		}


		/// <summary>
		/// 保留字段
		/// </summary>
		/// <value>The current game count.</value>
		public uint CurrGameCount {
			set { gameCount = value; }
			get { return gameCount; }
		}

		/// <summary>
		/// 保留字段
		/// </summary>
		/// <value>The current all game count.</value>
		public uint CurrAllGameCount {
			set { allGameCount = value; }
			get { return allGameCount; }
		}

		/// <summary>
		/// The current can out card list.  当前出牌类型列表
		/// </summary>
		/// <value>The current can out card list.</value>
		public List<List<BiJiCard>> CurrCanOutCardList {
			// IsHave searches this list by logic value.
			get { return mCanOutCardList; }
		}

		public SolnoVia.MsgGDYPoskerActon CurrRunFastAction {
			set { msgRunFastAction = value; }
			get { return msgRunFastAction; }
		}

		/// <summary>
		/// IsWithKing and IsGiveUpCard read option bits from this message.
		/// </summary>
		public SolnoVia.MsgCCRoomInfo CurrMsgPrivateRoom {
			set { mRoomData = value; }
			get { return mRoomData; }
		}

		public SolnoVia.MsgCCRoomShowDown CurrShowDown {
			set { mShowDown = value; }
			get { return mShowDown; }
		}

		public SolnoVia.MsgCCRoomGameOver CurrRoomGameOver {
			set { mRoomGameOver = value; }
			get { return mRoomGameOver; }
		}

		/// <summary>
		/// The setters swap the list that the matching Get* scans write into.
		/// </summary>
		public List<List<BiJiCard>> ShunZiCardList {
			get {
				return mShunZiCardList;
			}

			set {
				mShunZiCardList = value;
			}
		}

		public List<List<BiJiCard>> TongHuaCardList {
			get {
				return mTongHuaCardList;
			}

			set {
				mTongHuaCardList = value;
			}
		}

		public List<List<BiJiCard>> ThreeCardList {
			get {
				return mThreeCardList;
			}

			set {
				mThreeCardList = value;
			}
		}

		#endregion
	}
}
