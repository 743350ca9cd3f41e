// Stand-in for the game server: the BiJi table (CC_*): ready, deal, arrange, submit or give up, show-down, rounds, logs, snapshots.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolnoVia;

namespace GameServer
{
    /// <summary>
    /// 比鸡：房主点开始，都准备好就开局；每人 9 张，配成三道提交；比牌只按简单的牌型大小，每道赢一家得 1 分
    /// </summary>
    public class BiJi : RoomGame
    {
        public const int MAX_PLAYERS = 5;
        public const int DEAL_SECONDS = 2;          // 发牌动画之后进理牌
        public const int REVEAL_SECONDS = 3;        // 桌上亮牌（每道每个交牌的人约 1 秒，BiJiGameGUI.ShowEndHandCardAniStep）之后出结算界面：3 + 3×交牌人数
        public const int SHOWDOWN_SECONDS = 10;     // 结算界面倒数（GameBiJi.xml showdown_time）后客户端自动继续，不发 CC_CG
        public const uint WITH_KING = 0x2;          // other_info_kind[0]：带双王
        public const uint GIVE_UP = 0x1;            // other_info_kind[1]：可弃牌

        /// 一个人在这张桌上的东西
        class Seat
        {
            public bool mReady;
            public bool mLimit;                      // 房主开了限时开始，等他点继续
            public List<uint> mHand = new List<uint>();
            public List<MsgCCCardData> mRows = new List<MsgCCCardData>();   // 提交的三道，结算后带名次和分
            public bool mSubmit;
            public bool mGiveUp;
            public long mRoundScore;
        }

        /// 牌桌（Room.mTable）
        class Table
        {
            public TCCRoomState mState = TCCRoomState.Room_Wait;
            public uint mStateTime;
            public int mRound;                        // 计时器用：第几次开局
            public Dictionary<ulong, Seat> mSeats = new Dictionary<ulong, Seat>();
            public List<MsgCCPlayerGameLog> mLog = new List<MsgCCPlayerGameLog>();   // 每局一条
            public Timer mTimer;
        }

        static Random mRandom = new Random();

        public static void Register()
        {
            Room.Games["RF_BJ"] = new BiJi();
            Server.Commands["CC_SR"] = (session, body) => RevcReady(session, true);
            Server.Commands["CC_CG"] = (session, body) => RevcReady(session, false);
            Server.Commands["CC_CLR"] = (session, body) => RevcReady(session, false);
            Server.Commands["CC_SC"] = RevcSubmit;
            Server.Commands["CC_GUC"] = RevcGiveUp;
            Server.Commands["CC_BLC"] = RevcRoomInfo;
            Server.Commands["CC_PLGLC"] = RevcGameLog;
            Server.Commands["CC_RE"] = Room.RevcVote;
        }

        public override int MaxPlayers(Room room)
        {
            return MAX_PLAYERS;
        }

        // 进房的人（房主除外）算已准备；大家收到新的房间
        public override void Entered(Room room, Account account)
        {
            Table table = GetTable(room);
            Seat seat = new Seat();
            seat.mReady = account != Owner(room);
            table.mSeats[account.mPid] = seat;
            SendRoomInfo(room, "CC_GI");
        }

        public override bool Started(Room room)
        {
            return room.mPlayedCount > 0 || GetTable(room).mState != TCCRoomState.Room_Wait;
        }

        public override void Rejoin(Room room, Session session)
        {
            session.Send("CC_GI", RoomInfo(room, session.mAccount));
            if (room.mVoteAgree.Count > 0)
            {
                session.Send("CC_ORE", RoleStates(room));
            }
        }

        // S→C CC_ORE MsgRoleStateCount：每个人的状态位，同意的人带 TpState_AskRelieve
        public override void VoteChanged(Room room)
        {
            room.SendAll("CC_ORE", RoleStates(room));
        }

        // S→C CC_NRE MsgInt{拒绝的人}
        public override void VoteRefused(Room room, Account account)
        {
            room.SendAll("CC_NRE", new MsgInt { value = (long)account.mPid });
        }

        // 没打过局：各自回大厅（LR）；打过：CC_GO 总分，再 CC_SD Room_RelieveRoom（打过的局数）
        public override void Relieve(Room room)
        {
            Table table = GetTable(room);
            table.mRound++;
            if (room.mPlayedCount == 0)
            {
                foreach (Account a in room.mPlayers)
                {
                    Room.Send(a, "LR", new MsgInt { value = (long)a.mPid });
                }
                return;
            }
            room.SendAll("CC_GO", GameOver(room));
            room.SendAll("CC_SD", ShowDown(room, TCCRoomState.Room_RelieveRoom));
        }

        // C→S CC_SR（房主的开始）/ CC_CG（继续）/ CC_CLR（限时开始里点继续）：准备，S→C CC_SR MsgInt{pid}，本人再收到 CC_GI 当前的房间；都准备了就开局
        static void RevcReady(Session session, bool start)
        {
            Room room = GetRoom(session);
            if (room == null)
            {
                return;
            }
            Table table = GetTable(room);
            if (table.mState != TCCRoomState.Room_Wait)
            {
                return;
            }
            Seat seat = table.mSeats[session.mAccount.mPid];
            seat.mReady = true;
            seat.mLimit = false;
            room.SendAll("CC_SR", new MsgInt { value = (long)session.mAccount.mPid });
            session.Send("CC_GI", RoomInfo(room, session.mAccount));
            List<Account> notReady = room.mPlayers.FindAll(a => !table.mSeats[a.mPid].mReady);
            if (notReady.Count == 0 && room.mPlayers.Count >= 2)
            {
                StartRound(room);
                return;
            }
            if (!start || session.mAccount != Owner(room) || room.mPlayers.Count < 2)
            {
                return;
            }
            // 限时开始：没准备的人收到 CC_SGC
            foreach (Account a in notReady)
            {
                table.mSeats[a.mPid].mLimit = true;
            }
            Room.SendLimitStart(notReady, "CC_SGC", a => State(room, a));
        }

        /// 开局：Room_StartGame，洗牌发 9 张（Room_SendCard），过一会儿理牌（Room_LockCard）
        static void StartRound(Room room)
        {
            Table table = GetTable(room);
            int round = ++table.mRound;
            foreach (Seat seat in table.mSeats.Values)
            {
                seat.mReady = false;
                seat.mLimit = false;
                seat.mHand.Clear();
                seat.mRows.Clear();
                seat.mSubmit = false;
                seat.mGiveUp = false;
                seat.mRoundScore = 0;
            }
            SetState(room, TCCRoomState.Room_StartGame);
            List<uint> deck = Deck((room.mOptions.other_info_kind.Count > 0 ? room.mOptions.other_info_kind[0].info : 0) & WITH_KING);
            int next = 0;
            foreach (Account a in room.mPlayers)
            {
                table.mSeats[a.mPid].mHand.AddRange(deck.GetRange(next, 9));
                next += 9;
            }
            SetState(room, TCCRoomState.Room_SendCard);
            After(room, round, DEAL_SECONDS, () =>
            {
                SetState(room, TCCRoomState.Room_LockCard);
                // 理牌时间到了还没交的，照发的顺序交上去（不发 CC_SC，紧接着就是结算）
                After(room, round, LockSeconds(room) + 2, () =>
                {
                    foreach (Account a in room.mPlayers)
                    {
                        Seat seat = table.mSeats[a.mPid];
                        if (!seat.mSubmit && !seat.mGiveUp)
                        {
                            Submit(room, a, seat.mHand.GetRange(0, 3), seat.mHand.GetRange(3, 3), seat.mHand.GetRange(6, 3), false);
                        }
                    }
                    CheckAllDone(room);
                });
            });
        }

        /// 52 张，带王再加小王 0x41、大王 0x42；洗好
        static List<uint> Deck(uint withKing)
        {
            List<uint> deck = new List<uint>();
            for (uint color = 0; color <= 0x30; color += 0x10)
            {
                for (uint value = 1; value <= 13; value++)
                {
                    deck.Add(color | value);
                }
            }
            if (withKing != 0)
            {
                deck.Add(0x41);
                deck.Add(0x42);
            }
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = mRandom.Next(i + 1);
                uint t = deck[i];
                deck[i] = deck[j];
                deck[j] = t;
            }
            return deck;
        }

        /// 理牌秒数：60，other_info_kind[5] 带 2 时 30
        static int LockSeconds(Room room)
        {
            List<MsgOtherInfo> kinds = room.mOptions.other_info_kind;
            return kinds.Count >= 6 && (kinds[5].info & 2) != 0 ? 30 : 60;
        }

        // C→S CC_SC MsgCCClientCardData{front, middle, back}：三道正好是手里的 9 张才收
        static void RevcSubmit(Session session, byte[] body)
        {
            Room room = GetRoom(session);
            if (room == null || GetTable(room).mState != TCCRoomState.Room_LockCard)
            {
                return;
            }
            Seat seat = GetTable(room).mSeats[session.mAccount.mPid];
            MsgCCClientCardData msg = Session.Read<MsgCCClientCardData>(body);
            List<uint> front = msg.front_card.Select(c => c.card).ToList();
            List<uint> middle = msg.middle_card.Select(c => c.card).ToList();
            List<uint> back = msg.back_card.Select(c => c.card).ToList();
            List<uint> all = front.Concat(middle).Concat(back).OrderBy(c => c).ToList();
            if (seat.mSubmit || seat.mGiveUp || front.Count != 3 || middle.Count != 3 || back.Count != 3 || !all.SequenceEqual(seat.mHand.OrderBy(c => c)))
            {
                return;
            }
            Submit(room, session.mAccount, front, middle, back, true);
            CheckAllDone(room);
        }

        /// 收下三道；announce 时 S→C CC_SC 给本人带三道，给别人只有 role_id
        static void Submit(Room room, Account account, List<uint> front, List<uint> middle, List<uint> back, bool announce)
        {
            Table table = GetTable(room);
            Seat seat = table.mSeats[account.mPid];
            seat.mSubmit = true;
            MsgCCClientCardData mine = new MsgCCClientCardData { role_id = account.mPid };
            mine.front_card.AddRange(front.Select(c => new MsgCCCardInfo { card = c }));
            mine.middle_card.AddRange(middle.Select(c => new MsgCCCardInfo { card = c }));
            mine.back_card.AddRange(back.Select(c => new MsgCCCardInfo { card = c }));
            foreach (List<uint> row in new[] { front, middle, back })
            {
                MsgCCCardData data = new MsgCCCardData();
                data.card_info.AddRange(row.Select(c => new MsgCCCardInfo { card = c }));
                data.card_type = RowType(row);
                seat.mRows.Add(data);
            }
            if (!announce)
            {
                return;
            }
            foreach (Account a in room.mPlayers)
            {
                Room.Send(a, "CC_SC", a == account ? mine : new MsgCCClientCardData { role_id = account.mPid });
            }
        }

        // C→S CC_GUC MsgBool{true}：房间可弃牌时弃牌，S→C CC_GUCD MsgCCGiveUpCardData{role_id}
        static void RevcGiveUp(Session session, byte[] body)
        {
            Room room = GetRoom(session);
            if (room == null || GetTable(room).mState != TCCRoomState.Room_LockCard)
            {
                return;
            }
            List<MsgOtherInfo> kinds = room.mOptions.other_info_kind;
            Seat seat = GetTable(room).mSeats[session.mAccount.mPid];
            if (seat.mSubmit || seat.mGiveUp || kinds.Count < 2 || (kinds[1].info & GIVE_UP) == 0)
            {
                return;
            }
            seat.mGiveUp = true;
            room.SendAll("CC_GUCD", new MsgCCGiveUpCardData { role_id = session.mAccount.mPid });
            CheckAllDone(room);
        }

        /// 理牌中都交了或弃了（一局只结算一次）：每道排名次，算分乘房间倍数，S→C CC_SD Room_ShowDown；亮完牌再发 Room_ShowDown_All（最后一局之前先 CC_GO），不是最后一局就回到等待
        static void CheckAllDone(Room room)
        {
            Table table = GetTable(room);
            if (table.mState != TCCRoomState.Room_LockCard || room.mPlayers.Any(a => !table.mSeats[a.mPid].mSubmit && !table.mSeats[a.mPid].mGiveUp))
            {
                return;
            }
            List<Seat> playing = room.mPlayers.Select(a => table.mSeats[a.mPid]).Where(s => s.mSubmit).ToList();
            int giveUps = room.mPlayers.Count - playing.Count;
            List<MsgOtherInfo> kinds = room.mOptions.other_info_kind;
            int multiple = kinds.Count > 2 && (kinds[2].info & 2) != 0 ? 2 : 1;   // other_info_kind[2]：1 倍 / 2 倍
            for (int row = 0; row < 3; row++)
            {
                // 名次 1..n 不并列（一样大按座位），分数两两比：大的 +1，小的 -1，一样 0；每个弃牌的人输给每个交牌的人
                List<Seat> order = playing.OrderByDescending(s => RowKey(s.mRows[row]), new KeyCompare()).ToList();
                for (int i = 0; i < order.Count; i++)
                {
                    MsgCCCardData data = order[i].mRows[row];
                    data.ranking = (uint)(i + 1);
                    int score = giveUps;
                    foreach (Seat other in playing)
                    {
                        score += Math.Sign(new KeyCompare().Compare(RowKey(data), RowKey(other.mRows[row])));
                    }
                    data.single_score = score * multiple;
                    order[i].mRoundScore += score * multiple;
                }
            }
            MsgCCPlayerGameLog log = new MsgCCPlayerGameLog();
            foreach (Account a in room.mPlayers)
            {
                Seat seat = table.mSeats[a.mPid];
                if (seat.mGiveUp)
                {
                    seat.mRoundScore = -3 * playing.Count * multiple;
                }
                room.mScores[a.mPid] += seat.mRoundScore;
                MsgCCPlayerCardLog cardLog = new MsgCCPlayerCardLog { action_id = a.mPid, giveup_card = seat.mGiveUp, score = (int)seat.mRoundScore, show_down_score = (int)seat.mRoundScore };
                cardLog.card_data.AddRange(seat.mRows);
                log.play_card_log.Add(cardLog);
            }
            table.mLog.Add(log);
            room.mPlayedCount++;
            SetState(room, TCCRoomState.Room_ShowDown, false);
            room.SendAll("CC_SD", ShowDown(room, TCCRoomState.Room_ShowDown));
            After(room, table.mRound, REVEAL_SECONDS + 3 * playing.Count, () =>
            {
                bool last = room.mPlayedCount >= room.mGameCount;
                if (last)
                {
                    room.SendAll("CC_GO", GameOver(room));
                }
                SetState(room, TCCRoomState.Room_ShowDown_All, false);
                room.SendAll("CC_SD", ShowDown(room, TCCRoomState.Room_ShowDown_All));
                if (last)
                {
                    room.Close();
                    return;
                }
                SetState(room, TCCRoomState.Room_Wait, false);
                // 自动继续的人清了玩家列表：那时还没准备的人收到等待中的房间
                After(room, table.mRound, SHOWDOWN_SECONDS, () =>
                {
                    foreach (Account a in room.mPlayers.FindAll(a => !table.mSeats[a.mPid].mReady))
                    {
                        Room.Send(a, "CC_GI", RoomInfo(room, a));
                    }
                });
            });
        }

        // C→S CC_BLC（空）：S→C CC_BLC 整个房间；不在房间里就 LR 回大厅
        static void RevcRoomInfo(Session session, byte[] body)
        {
            Room room = GetRoom(session);
            if (room == null)
            {
                if (session.mAccount != null)
                {
                    session.Send("LR", new MsgInt { value = (long)session.mAccount.mPid });
                }
                return;
            }
            session.Send("CC_BLC", RoomInfo(room, session.mAccount));
        }

        // C→S CC_PLGLC（空）：S→C CC_PLGLS MsgCCPlayerAllGameLog{每局一条，每条每人一项}
        static void RevcGameLog(Session session, byte[] body)
        {
            Room room = GetRoom(session);
            MsgCCPlayerAllGameLog msg = new MsgCCPlayerAllGameLog();
            if (room != null)
            {
                msg.play_game_log.AddRange(GetTable(room).mLog);
            }
            session.Send("CC_PLGLS", msg);
        }

        /// 换状态；send 时每人收到自己的 CC_GI
        static void SetState(Room room, TCCRoomState state, bool send = true)
        {
            Table table = GetTable(room);
            table.mState = state;
            table.mStateTime = Room.Now();
            if (send)
            {
                SendRoomInfo(room, "CC_GI");
            }
        }

        static void SendRoomInfo(Room room, string cmd)
        {
            foreach (Account a in room.mPlayers)
            {
                Room.Send(a, cmd, RoomInfo(room, a));
            }
        }

        /// 房间快照：手牌只给本人
        static MsgCCRoomInfo RoomInfo(Room room, Account receiver)
        {
            Table table = GetTable(room);
            MsgCCRoomInfo msg = new MsgCCRoomInfo();
            msg.room_id = room.mRoomId;
            msg.room_state = table.mState;
            msg.state_time = Room.Now() - table.mStateTime;
            msg.game_count = room.mPlayedCount;
            msg.private_room = PrivateRoom(room);
            foreach (Account a in room.mPlayers)
            {
                MsgCCPlayer player = Player(room, a);
                if (a == receiver)
                {
                    player.card_info.AddRange(table.mSeats[a.mPid].mHand.Select(c => new MsgCCCardInfo { card = c }));
                }
                msg.player_list.Add(player);
            }
            return msg;
        }

        /// 结算：每人的三道（名次、分）、本局分、总分
        static MsgCCRoomShowDown ShowDown(Room room, TCCRoomState state)
        {
            Table table = GetTable(room);
            MsgCCRoomShowDown msg = new MsgCCRoomShowDown();
            msg.room_state = state;
            msg.game_count = room.mPlayedCount;
            msg.time = Room.Now();
            foreach (Account a in room.mPlayers)
            {
                Seat seat = table.mSeats[a.mPid];
                MsgCCPlayer player = Player(room, a);
                player.card_info.AddRange(seat.mHand.Select(c => new MsgCCCardInfo { card = c }));
                player.card_data.AddRange(seat.mRows);
                player.show_down_score = seat.mRoundScore;
                msg.player_list.Add(player);
            }
            return msg;
        }

        /// 总分：赢的局加起来的分、输的局加起来的分
        static MsgCCRoomGameOver GameOver(Room room)
        {
            Table table = GetTable(room);
            MsgCCRoomGameOver msg = new MsgCCRoomGameOver();
            foreach (Account a in room.mPlayers)
            {
                MsgCCGameOverInfo info = new MsgCCGameOverInfo { role_id = a.mPid, all_score = (int)room.mScores[a.mPid] };
                foreach (MsgCCPlayerGameLog log in table.mLog)
                {
                    MsgCCPlayerCardLog mine = log.play_card_log.Find(l => l.action_id == a.mPid);
                    if (mine != null && mine.show_down_score > 0)
                    {
                        info.win_score += mine.show_down_score;
                    }
                    else if (mine != null && mine.show_down_score < 0)
                    {
                        info.fail_score += mine.show_down_score;
                    }
                }
                msg.over_info.Add(info);
            }
            return msg;
        }

        static MsgCCPlayer Player(Room room, Account a)
        {
            Seat seat = GetTable(room).mSeats[a.mPid];
            MsgCCPlayer player = new MsgCCPlayer();
            player.player_base = a.ToPlayerInfo();
            player.state = State(room, a);
            player.score = room.mScores[a.mPid];
            player.submit_card = seat.mSubmit;
            player.giveup_card = seat.mGiveUp;
            return player;
        }

        /// TCCPlayerState 位：在线、房主（代开房是第一个坐下的临时房主）、准备、同意解散、限时开始
        static uint State(Room room, Account a)
        {
            Seat seat = GetTable(room).mSeats[a.mPid];
            uint state = 0;
            if (Server.FindSession(a.mPid) != null)
            {
                state |= (uint)TCCPlayerState.TpState_Online;
            }
            if (a == room.mOwner && !room.IsHelpOpen)
            {
                state |= (uint)TCCPlayerState.TpState_Owenr;
            }
            if (room.IsHelpOpen && a == Owner(room))
            {
                state |= (uint)TCCPlayerState.TpState_TempOwenr;
            }
            if (seat.mReady)
            {
                state |= (uint)TCCPlayerState.TpState_Ready;
            }
            if (room.mVoteAgree.Contains(a.mPid))
            {
                state |= (uint)TCCPlayerState.TpState_AskRelieve;
            }
            if (seat.mLimit)
            {
                state |= (uint)TCCPlayerState.TpState_LimitStart;
            }
            return state;
        }

        static MsgRoleStateCount RoleStates(Room room)
        {
            MsgRoleStateCount msg = new MsgRoleStateCount();
            foreach (Account a in room.mPlayers)
            {
                msg.role_state.Add(new MsgRoleState { role_id = a.mPid, state = State(room, a) });
            }
            return msg;
        }

        static MsgMahJongPrivateRoom PrivateRoom(Room room)
        {
            MsgMahJongPrivateRoom msg = new MsgMahJongPrivateRoom();
            msg.consume_id = room.mOptions.consume_id;
            msg.score = room.mOptions.score;
            msg.special_kind = room.mOptions.special_kind;
            msg.room_type = room.mRoomType;
            msg.other_info_kind.AddRange(room.mOptions.other_info_kind);
            return msg;
        }

        /// 开局的人：自开是房主，代开是第一个坐下的
        static Account Owner(Room room)
        {
            return room.IsHelpOpen ? room.mPlayers.FirstOrDefault() : room.mOwner;
        }

        /// 牌型：1 散牌、2 对子、3 顺子、4 同花、5 同花顺、6 三条
        static uint RowType(List<uint> row)
        {
            List<int> v = row.Select(Value).OrderBy(x => x).ToList();
            bool flush = row.All(c => (c & 0xF0) == (row[0] & 0xF0) && c < 0x40);
            bool straight = v[2] <= 14 && (v[1] == v[0] + 1 && v[2] == v[1] + 1 || v[0] == 2 && v[1] == 3 && v[2] == 14);
            if (v[0] == v[2])
            {
                return 6;
            }
            if (flush && straight)
            {
                return 5;
            }
            if (flush)
            {
                return 4;
            }
            if (straight)
            {
                return 3;
            }
            return v[0] == v[1] || v[1] == v[2] ? 2u : 1u;
        }

        /// 比一道：牌型，再从大到小比点（对子先比对）
        static int[] RowKey(MsgCCCardData data)
        {
            List<int> v = data.card_info.Select(c => Value(c.card)).OrderByDescending(x => x).ToList();
            if (v[1] == v[2] && v[0] != v[1])
            {
                v = new List<int> { v[1], v[2], v[0] };
            }
            return new[] { (int)data.card_type, v[0], v[1], v[2] };
        }

        class KeyCompare : IComparer<int[]>
        {
            public int Compare(int[] x, int[] y)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] != y[i])
                    {
                        return x[i].CompareTo(y[i]);
                    }
                }
                return 0;
            }
        }

        /// 点数：A 14，王 16、17
        static int Value(uint card)
        {
            if ((card & 0xF0) == 0x40)
            {
                return (int)(card & 0x0F) + 15;
            }
            int v = (int)(card & 0x0F);
            return v == 1 ? 14 : v;
        }

        /// seconds 秒后在服务器锁里运行；房间关了或又开了一局就不运行
        static void After(Room room, int round, int seconds, Action action)
        {
            Table table = GetTable(room);
            table.mTimer = new Timer(_ =>
            {
                lock (Server.Lock)
                {
                    if (Room.Rooms.ContainsKey(room.mRoomId) && table.mRound == round)
                    {
                        action();
                    }
                }
            }, null, seconds * 1000, Timeout.Infinite);
        }

        static Room GetRoom(Session session)
        {
            Room room;
            if (session.mAccount == null || !Room.Rooms.TryGetValue(session.mAccount.mRoomId, out room) || !room.mPlayers.Contains(session.mAccount) || !(room.mGame is BiJi))
            {
                return null;
            }
            return room;
        }

        static Table GetTable(Room room)
        {
            if (room.mTable == null)
            {
                room.mTable = new Table();
            }
            return (Table)room.mTable;
        }
    }
}
