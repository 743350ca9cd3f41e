// Stand-in for the game server: the MahJong table (MJ_*): four seats, dice and banker, deal, draw and discard, peng/gang/hu claims, show-down, rounds, snapshots.
using System;
using System.Collections.Generic;
using System.Threading;
using SolnoVia;

namespace GameServer
{
    /// <summary>
    /// 麻将：坐满四人、各人的牌桌都起来了（MJ_SR 准备，MJ_CR 取消）就开局；136 张牌，庄家 14 张；
    /// 摸牌出牌，别人能碰、明杠、胡就问他，自己摸牌后能暗杠、补杠、自摸；牌摸完流局。
    /// 只算输赢：胡的人每家收 1 分
    /// </summary>
    public class MahJong : RoomGame
    {
        public const int SEATS = 4;
        public const int SHOWDOWN_SECONDS = 15;      // 结算界面（晚 1.5 秒打开）倒计时 10 秒走完之后，没点继续也开下一局
        // 操作位（MJ_RA/MJ_UP/MJ_SP）
        public const uint ASK_HU = 0x10;
        public const uint ASK_GANG = 0x20;
        public const uint ASK_PENG = 0x100;
        // 组合（MsgCardData.wik、barkind）
        public const uint WEAVE_PENG = 16;
        public const uint WEAVE_GANG = 32;
        public const uint BAR_MING = 1;
        public const uint BAR_AN = 2;
        public const uint BAR_BU = 3;
        // 玩家状态位（MsgMahJongPlayer.state）
        public const uint STATE_READY = 1;
        public const uint STATE_OWNER = 16;
        public const uint STATE_RELIEVE = 64;
        public const uint STATE_LIMIT = 128;
        public const uint STATE_ONLINE = 512;

        /// 牌桌（Room.mTable）
        class Table
        {
            public TMahJongState mState = TMahJongState.EM_MAHJONG_STATE_WAIT_START;
            public uint mRound;                       // 第几局（game_count，从 0 数）
            public HashSet<ulong> mReady = new HashSet<ulong>();
            public HashSet<ulong> mLimit = new HashSet<ulong>();      // 房主开局时没准备的（限制开局）
            public List<uint> mWall = new List<uint>();
            public Dictionary<ulong, List<uint>> mHands = new Dictionary<ulong, List<uint>>();
            public Dictionary<ulong, List<uint>> mRivers = new Dictionary<ulong, List<uint>>();
            public Dictionary<ulong, List<MsgCardData>> mWeaves = new Dictionary<ulong, List<MsgCardData>>();
            public ulong mBanker;
            public ulong mAction;                     // 轮到谁
            public uint mDrawn;                       // 他刚摸的牌
            public ulong mOutId;                      // 最后出牌的人和牌
            public uint mOutCard;
            public Dictionary<ulong, uint> mClaims = new Dictionary<ulong, uint>();    // 还没回答的人 → 能做的操作
            public Dictionary<ulong, uint> mAnswers = new Dictionary<ulong, uint>();  // 回答了的人 → 选的操作
            public Timer mTimer;
        }

        static Random mRandom = new Random();

        public static void Register()
        {
            MahJong game = new MahJong();
            foreach (string type in new string[] { "MJ_15", "MJ_202", "MJ_203", "MJ_204" })
            {
                Room.Games[type] = game;
            }
            Server.Commands["MJ_SR"] = (session, body) => RevcReady(session, true);
            Server.Commands["MJ_CR"] = (session, body) => RevcReady(session, false);
            Server.Commands["MJ_CG"] = RevcContinue;
            Server.Commands["MJ_CLG"] = (session, body) => RevcReady(session, true);
            Server.Commands["MJ_OC"] = RevcOutCard;
            Server.Commands["MJ_SP"] = RevcOperate;
            Server.Commands["MJ_RG"] = RevcRoomInfo;
            Server.Commands["MJ_RE"] = Room.RevcVote;
        }

        public override int MaxPlayers(Room room)
        {
            return SEATS;
        }

        // 大家收到新的房间；牌桌起来了客户端发 MJ_SR
        public override void Entered(Room room, Account account)
        {
            SendRoom(room, "MJ_GI");
        }

        public override bool Started(Room room)
        {
            return GetTable(room).mState != TMahJongState.EM_MAHJONG_STATE_WAIT_START;
        }

        public override void Rejoin(Room room, Session session)
        {
            session.Send("MJ_GI", Snapshot(room, session.mAccount));
        }

        public override void VoteChanged(Room room)
        {
            room.SendAll("MJ_ORE", RoleStates(room));
        }

        public override void VoteRefused(Room room, Account account)
        {
            room.SendAll("MJ_NRE", new MsgInt { value = (long)account.mPid });
        }

        // 解散：关掉投票窗口（pid 0 不提示），再发最后的结算
        public override void Relieve(Room room)
        {
            Table table = GetTable(room);
            room.SendAll("MJ_NRE", new MsgInt());
            table.mState = TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END;
            room.SendAll("MJ_SD", ShowDown(room, TMahJongState.WS_END, true, 0, 0, new Dictionary<ulong, long>()));
        }

        #region 命令

        // C→S MJ_SR / MJ_CR（空）：等开局时准备、取消；MJ_CLG（限制开局里点继续）：结算后也算继续；广播 MsgInt{pid}
        static void RevcReady(Session session, bool ready)
        {
            Room room;
            Table table;
            if (!Find(session, out room, out table) || (table.mState != TMahJongState.EM_MAHJONG_STATE_WAIT_START
                && !(ready && table.mLimit.Contains(session.mAccount.mPid) && table.mState == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)))
            {
                return;
            }
            if (ready)
            {
                table.mReady.Add(session.mAccount.mPid);
            }
            else
            {
                table.mReady.Remove(session.mAccount.mPid);
            }
            room.SendAll(ready ? "MJ_SR" : "MJ_CR", new MsgInt { value = (long)session.mAccount.mPid });
            Remind(room, table, session.mAccount);
            TryStart(room);
        }

        // C→S MJ_CG MsgString：结算后继续，都继续了就开下一局
        static void RevcContinue(Session session, byte[] body)
        {
            Room room;
            Table table;
            if (!Find(session, out room, out table) || table.mState != TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)
            {
                return;
            }
            table.mReady.Add(session.mAccount.mPid);
            room.SendAll("MJ_SR", new MsgInt { value = (long)session.mAccount.mPid });
            Remind(room, table, session.mAccount);
            TryStart(room);
        }

        // 房主准备、继续了还有人没准备：没准备的人限制开局，收到 MJ_SGC
        static void Remind(Room room, Table table, Account sender)
        {
            List<Account> notReady = room.mPlayers.FindAll(a => !table.mReady.Contains(a.mPid));
            if (sender != room.mOwner || notReady.Count == 0 || room.mPlayers.Count < SEATS)
            {
                return;
            }
            foreach (Account a in notReady)
            {
                table.mLimit.Add(a.mPid);
            }
            Room.SendLimitStart(notReady, "MJ_SGC", a => PlayerState(room, a));
        }

        // C→S MJ_OC MsgOutCard{card, index}：轮到的人出牌，广播 MJ_OC{id, card, index}，再问别人要不要
        static void RevcOutCard(Session session, byte[] body)
        {
            Room room;
            Table table;
            ulong pid = session.mAccount == null ? 0 : session.mAccount.mPid;
            if (!Find(session, out room, out table) || table.mAction != pid
                || (table.mState != TMahJongState.EM_MAHJONG_STATE_INTER_ACTION && table.mState != TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD))
            {
                return;
            }
            MsgOutCard msg = Session.Read<MsgOutCard>(body);
            List<uint> hand = table.mHands[pid];
            if (hand.Count % 3 != 2 || !hand.Remove(msg.card))
            {
                return;
            }
            table.mRivers[pid].Add(msg.card);
            table.mOutId = pid;
            table.mOutCard = msg.card;
            table.mState = TMahJongState.EM_MAHJONG_STATE_OUT_CARD;
            room.SendAll("MJ_OC", new MsgOutCard { id = pid, card = msg.card, index = msg.index });

            // 别人能碰、杠、胡就问；牌摸完了只能胡
            table.mClaims.Clear();
            table.mAnswers.Clear();
            foreach (Account a in room.mPlayers)
            {
                if (a.mPid == pid)
                {
                    continue;
                }
                List<uint> other = table.mHands[a.mPid];
                int same = other.FindAll(c => c == msg.card).Count;
                uint wik = 0;
                if (table.mWall.Count > 0 && same >= 2)
                {
                    wik |= ASK_PENG;
                }
                if (table.mWall.Count > 0 && same >= 3)
                {
                    wik |= ASK_GANG;
                }
                if (IsWin(other, msg.card))
                {
                    wik |= ASK_HU;
                }
                if (wik != 0)
                {
                    table.mClaims[a.mPid] = wik;
                }
            }
            if (table.mClaims.Count == 0)
            {
                NextTurn(room, table);
                return;
            }
            table.mState = TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT;
            foreach (Account a in room.mPlayers)
            {
                uint wik;
                if (table.mClaims.TryGetValue(a.mPid, out wik))
                {
                    Room.Send(a, "MJ_UP", new MsgUserPower { handle_card = msg.card, wik = wik });
                }
            }
        }

        // C→S MJ_SP MsgUserOperate{wik, card}：回答别人出的牌（碰 0x100、杠 0x20、胡 0x10、0 过），或自己摸牌后暗杠、补杠、自摸
        static void RevcOperate(Session session, byte[] body)
        {
            Room room;
            Table table;
            if (!Find(session, out room, out table))
            {
                return;
            }
            ulong pid = session.mAccount.mPid;
            MsgUserOperate msg = Session.Read<MsgUserOperate>(body);
            uint allowed;
            if (table.mState == TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT && table.mClaims.TryGetValue(pid, out allowed))
            {
                table.mClaims.Remove(pid);
                // 选了不能做的就当过
                uint choice = msg.wik & allowed;
                table.mAnswers[pid] = choice == ASK_HU || choice == ASK_GANG || choice == ASK_PENG ? choice : 0;
                if (table.mClaims.Count == 0)
                {
                    ResolveClaims(room, table);
                }
                return;
            }
            if (table.mAction != pid || table.mState != TMahJongState.EM_MAHJONG_STATE_INTER_ACTION)
            {
                return;
            }
            List<uint> hand = table.mHands[pid];
            if (msg.wik == ASK_HU && IsWin(hand, 0))
            {
                EndRound(room, table, pid, table.mDrawn != 0 ? table.mDrawn : hand[hand.Count - 1]);
                return;
            }
            if (msg.wik != ASK_GANG || table.mWall.Count == 0)
            {
                return;
            }
            List<uint> cards = GangCards(table, pid);
            // 只有一种能杠时客户端带 0
            uint card = msg.card == 0 && cards.Count == 1 ? cards[0] : msg.card;
            if (!cards.Contains(card))
            {
                return;
            }
            MsgCardData weave = table.mWeaves[pid].Find(w => w.wik == WEAVE_PENG && w.card == card);
            if (weave != null)
            {
                // 补杠：碰的那组升成杠
                hand.Remove(card);
                weave.wik = WEAVE_GANG;
                weave.barkind = BAR_BU;
            }
            else
            {
                hand.RemoveAll(c => c == card);
                weave = new MsgCardData { card = card, wik = WEAVE_GANG, barkind = BAR_AN, srcid = pid, tarid = pid };
                table.mWeaves[pid].Add(weave);
            }
            Gang(room, table, pid, weave);
        }

        // C→S MJ_RG（空），S→C MJ_RG MsgMahJongRoom：回到前台时要整个房间；还在问他要不要刚打出的牌就再问一次
        static void RevcRoomInfo(Session session, byte[] body)
        {
            Room room;
            Table table;
            if (!Find(session, out room, out table))
            {
                return;
            }
            session.Send("MJ_RG", Snapshot(room, session.mAccount));
            uint wik;
            if (table.mState == TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT && table.mClaims.TryGetValue(session.mAccount.mPid, out wik))
            {
                session.Send("MJ_UP", new MsgUserPower { handle_card = table.mOutCard, wik = wik });
            }
        }

        #endregion

        #region 打牌

        static void TryStart(Room room)
        {
            Table table = GetTable(room);
            if ((table.mState != TMahJongState.EM_MAHJONG_STATE_WAIT_START && table.mState != TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)
                || room.mPlayers.Count < SEATS || !room.mPlayers.TrueForAll(a => table.mReady.Contains(a.mPid)))
            {
                return;
            }
            StartRound(room);
        }

        // 开局：MJ_GI 开始 → MJ_BK 色子定庄 → MJ_GI 发首牌（各人自己的手牌）→ 庄家出牌
        static void StartRound(Room room)
        {
            Table table = GetTable(room);
            table.mRound = room.mPlayedCount;
            table.mState = TMahJongState.EM_MAHJONG_STATE_START_GAME;
            table.mWall.Clear();
            table.mHands.Clear();
            table.mRivers.Clear();
            table.mWeaves.Clear();
            table.mClaims.Clear();
            table.mAnswers.Clear();
            table.mLimit.Clear();
            foreach (Account a in room.mPlayers)
            {
                table.mHands[a.mPid] = new List<uint>();
                table.mRivers[a.mPid] = new List<uint>();
                table.mWeaves[a.mPid] = new List<MsgCardData>();
            }
            SendRoom(room, "MJ_GI");

            uint dice1 = (uint)mRandom.Next(1, 7);
            uint dice2 = (uint)mRandom.Next(1, 7);
            table.mBanker = room.mPlayers[(int)(dice1 + dice2 - 1) % room.mPlayers.Count].mPid;
            table.mState = TMahJongState.EM_MAHJONG_STATE_BUREAU_MAKE_BANKER;
            room.SendAll("MJ_BK", new MsgBones { id = table.mBanker, dotCoun = { dice1, dice2 } });

            // 万条筒 1-9、东南西北中发白，各 4 张，洗好
            for (uint color = 0; color < 3; color++)
            {
                for (uint value = 1; value <= 9; value++)
                {
                    for (int n = 0; n < 4; n++)
                    {
                        table.mWall.Add(color << 4 | value);
                    }
                }
            }
            for (uint card = 0x31; card <= 0x37; card++)
            {
                for (int n = 0; n < 4; n++)
                {
                    table.mWall.Add(card);
                }
            }
            for (int i = table.mWall.Count - 1; i > 0; i--)
            {
                int j = mRandom.Next(i + 1);
                uint swap = table.mWall[i];
                table.mWall[i] = table.mWall[j];
                table.mWall[j] = swap;
            }
            foreach (Account a in room.mPlayers)
            {
                for (int n = a.mPid == table.mBanker ? 14 : 13; n > 0; n--)
                {
                    table.mHands[a.mPid].Add(Draw(table));
                }
            }
            table.mAction = table.mBanker;
            table.mState = TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND;
            SendRoom(room, "MJ_GI");
            SendAction(room, table, table.mBanker, 0);
        }

        // 轮到 actor（drawn 是他刚摸的牌，庄家第一手是 0）：MJ_RA 发给大家，只有他自己看到牌和能做的操作
        static void SendAction(Room room, Table table, ulong actor, uint drawn)
        {
            table.mAction = actor;
            table.mDrawn = drawn;
            table.mState = TMahJongState.EM_MAHJONG_STATE_INTER_ACTION;
            foreach (Account a in room.mPlayers)
            {
                MsgUserAction msg = new MsgUserAction { id = actor, surplus_hand_num = (uint)table.mWall.Count, room_state = table.mState };
                if (a.mPid == actor)
                {
                    msg.card = drawn;
                    if (table.mWall.Count > 0)
                    {
                        msg.gang_card.AddRange(GangCards(table, actor));
                    }
                    msg.wik = (msg.gang_card.Count > 0 ? ASK_GANG : 0) | (IsWin(table.mHands[actor], 0) ? ASK_HU : 0);
                }
                Room.Send(a, "MJ_RA", msg);
            }
        }

        // 下家摸牌；牌摸完就流局
        static void NextTurn(Room room, Table table)
        {
            if (table.mWall.Count == 0)
            {
                EndRound(room, table, 0, 0);
                return;
            }
            int seat = room.mPlayers.FindIndex(a => a.mPid == table.mOutId);
            ulong next = room.mPlayers[(seat + 1) % room.mPlayers.Count].mPid;
            uint card = Draw(table);
            table.mHands[next].Add(card);
            SendAction(room, table, next, card);
        }

        // 都回答了：胡（从出牌人的下家数起第一个）先于杠、碰，没人要就下家摸牌
        static void ResolveClaims(Room room, Table table)
        {
            int seat = room.mPlayers.FindIndex(a => a.mPid == table.mOutId);
            for (int i = 1; i < room.mPlayers.Count; i++)
            {
                ulong pid = room.mPlayers[(seat + i) % room.mPlayers.Count].mPid;
                uint wik;
                if (table.mAnswers.TryGetValue(pid, out wik) && wik == ASK_HU)
                {
                    table.mRivers[table.mOutId].Remove(table.mOutCard);
                    table.mHands[pid].Add(table.mOutCard);
                    EndRound(room, table, pid, table.mOutCard);
                    return;
                }
            }
            foreach (KeyValuePair<ulong, uint> answer in table.mAnswers)
            {
                if (answer.Value != ASK_PENG && answer.Value != ASK_GANG)
                {
                    continue;
                }
                ulong pid = answer.Key;
                uint card = table.mOutCard;
                List<uint> hand = table.mHands[pid];
                table.mRivers[table.mOutId].RemoveAt(table.mRivers[table.mOutId].Count - 1);
                MsgCardData weave = new MsgCardData { card = card, srcid = pid, tarid = table.mOutId };
                table.mWeaves[pid].Add(weave);
                if (answer.Value == ASK_GANG)
                {
                    hand.RemoveAll(c => c == card);
                    weave.wik = WEAVE_GANG;
                    weave.barkind = BAR_MING;
                    Gang(room, table, pid, weave);
                    return;
                }
                // 碰：他接着出牌（不再摸）
                hand.Remove(card);
                hand.Remove(card);
                weave.wik = WEAVE_PENG;
                table.mAction = pid;
                table.mDrawn = 0;
                table.mState = TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD;
                SendWeave(room, table, "MJ_TC", pid, weave);
                return;
            }
            NextTurn(room, table);
        }

        // 杠完补一张；牌摸完就流局
        static void Gang(Room room, Table table, ulong pid, MsgCardData weave)
        {
            table.mState = TMahJongState.EM_MAHJONG_STATE_BAR_CARD;
            SendWeave(room, table, "MJ_BC", pid, weave);
            if (table.mWall.Count == 0)
            {
                EndRound(room, table, 0, 0);
                return;
            }
            uint card = Draw(table);
            table.mHands[pid].Add(card);
            SendAction(room, table, pid, card);
        }

        // MJ_TC / MJ_BC MsgWeaveCard：手牌只发给做组合的人
        static void SendWeave(Room room, Table table, string cmd, ulong pid, MsgCardData weave)
        {
            foreach (Account a in room.mPlayers)
            {
                MsgWeaveCard msg = new MsgWeaveCard { hand_num = (uint)table.mHands[pid].Count };
                msg.carddata.Add(weave);
                if (a.mPid == pid)
                {
                    msg.hand_card.AddRange(table.mHands[pid]);
                }
                Room.Send(a, cmd, msg);
            }
        }

        // 一局完：winner 为 0 是流局；最后一局打完就关房
        static void EndRound(Room room, Table table, ulong winner, uint huCard)
        {
            Dictionary<ulong, long> money = new Dictionary<ulong, long>();
            foreach (Account a in room.mPlayers)
            {
                money[a.mPid] = winner == 0 ? 0 : a.mPid == winner ? room.mPlayers.Count - 1 : -1;
                room.mScores[a.mPid] += money[a.mPid];
            }
            room.mPlayedCount++;
            bool over = room.mPlayedCount >= room.mGameCount;
            table.mState = TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END;
            table.mReady.Clear();
            room.SendAll("MJ_SD", ShowDown(room, winner == 0 ? TMahJongState.WS_END : TMahJongState.EM_MAHJONG_STATE_SHOW_WIN, over, winner, huCard, money));
            if (over)
            {
                room.Close();
                return;
            }
            uint round = table.mRound;
            table.mTimer = new Timer(state =>
            {
                lock (Server.Lock)
                {
                    if (Room.Rooms.ContainsKey(room.mRoomId) && table.mRound == round && table.mState == TMahJongState.EM_MAHJONG_STATE_SHOWDOWN_END)
                    {
                        StartRound(room);
                    }
                }
            }, null, SHOWDOWN_SECONDS * 1000, Timeout.Infinite);
        }

        #endregion

        #region 数据

        static MsgShowDownCount ShowDown(Room room, TMahJongState state, bool over, ulong winner, uint huCard, Dictionary<ulong, long> money)
        {
            Table table = GetTable(room);
            MsgShowDownCount msg = new MsgShowDownCount { game_count = table.mRound, game_over = over, room_state = state };
            foreach (Account a in room.mPlayers)
            {
                MsgShowDown one = new MsgShowDown { roleid = a.mPid, hu_card = a.mPid == winner ? huCard : 0 };
                long score;
                money.TryGetValue(a.mPid, out score);
                one.money = score;
                List<uint> hand;
                if (table.mHands.TryGetValue(a.mPid, out hand))
                {
                    one.hand_card.AddRange(hand);
                    one.hand_card.Sort();
                }
                msg.showdown_list.Add(one);
            }
            return msg;
        }

        // 房间快照：viewer 只看到自己的手牌
        static MsgMahJongRoom Snapshot(Room room, Account viewer)
        {
            Table table = GetTable(room);
            MsgMahJongRoom msg = new MsgMahJongRoom();
            msg.room_id = room.mRoomId;
            msg.room_type = room.mRoomType;
            msg.room_state = table.mState;
            msg.game_count = table.mRound;
            msg.banker_id = table.mBanker;
            msg.action_id = table.mAction;
            msg.surplus_hand_num = (uint)table.mWall.Count;
            msg.private_room = new MsgMahJongPrivateRoom
            {
                consume_id = room.mOptions.consume_id,
                score = room.mOptions.score,
                special_kind = room.mOptions.special_kind,
                room_type = room.mRoomType,
            };
            msg.private_room.other_info_kind.AddRange(room.mOptions.other_info_kind);
            List<uint> own;
            if (table.mHands.TryGetValue(viewer.mPid, out own))
            {
                msg.hand_card.AddRange(own);
            }
            for (int i = 0; i < room.mPlayers.Count; i++)
            {
                Account a = room.mPlayers[i];
                MsgMahJongPlayer player = new MsgMahJongPlayer();
                player.player_info = a.ToPlayerInfo();
                player.player_info.money = room.mScores[a.mPid];
                player.state = PlayerState(room, a);
                player.td = (TDirection)(i + 1);
                List<uint> cards;
                if (table.mHands.TryGetValue(a.mPid, out cards))
                {
                    player.hand_num = (uint)cards.Count;
                    player.river_card.AddRange(table.mRivers[a.mPid]);
                    player.weave_card.AddRange(table.mWeaves[a.mPid]);
                }
                msg.player_list.Add(player);
            }
            return msg;
        }

        static MsgRoleStateCount RoleStates(Room room)
        {
            MsgRoleStateCount msg = new MsgRoleStateCount();
            foreach (Account a in room.mPlayers)
            {
                msg.role_state.Add(new MsgRoleState { role_id = a.mPid, state = PlayerState(room, a) });
            }
            return msg;
        }

        static uint PlayerState(Room room, Account a)
        {
            uint state = 0;
            Table table = GetTable(room);
            if (table.mReady.Contains(a.mPid))
            {
                state |= STATE_READY;
            }
            if (a == room.mOwner)
            {
                state |= STATE_OWNER;
            }
            if (table.mLimit.Contains(a.mPid) && !table.mReady.Contains(a.mPid))
            {
                state |= STATE_LIMIT;
            }
            if (room.mVoteAgree.Contains(a.mPid))
            {
                state |= STATE_RELIEVE;
            }
            if (Server.FindSession(a.mPid) != null)
            {
                state |= STATE_ONLINE;
            }
            return state;
        }

        // 每人收到自己的房间快照
        static void SendRoom(Room room, string cmd)
        {
            foreach (Account a in room.mPlayers)
            {
                Room.Send(a, cmd, Snapshot(room, a));
            }
        }

        // 能杠的牌：手里 4 张的（暗杠），碰过又摸到的（补杠）
        static List<uint> GangCards(Table table, ulong pid)
        {
            List<uint> hand = table.mHands[pid];
            List<uint> cards = new List<uint>();
            foreach (uint card in hand)
            {
                if (!cards.Contains(card) && (hand.FindAll(c => c == card).Count == 4
                    || table.mWeaves[pid].Exists(w => w.wik == WEAVE_PENG && w.card == card)))
                {
                    cards.Add(card);
                }
            }
            return cards;
        }

        static uint Draw(Table table)
        {
            uint card = table.mWall[0];
            table.mWall.RemoveAt(0);
            return card;
        }

        /// 手牌（加上 extra，0 是不加）能不能胡：一对将，其余都是刻子或顺子
        public static bool IsWin(List<uint> hand, uint extra)
        {
            List<uint> cards = new List<uint>(hand);
            if (extra != 0)
            {
                cards.Add(extra);
            }
            if (cards.Count % 3 != 2)
            {
                return false;
            }
            cards.Sort();
            for (int i = 0; i + 1 < cards.Count; i++)
            {
                if (cards[i] != cards[i + 1] || (i > 0 && cards[i] == cards[i - 1]))
                {
                    continue;
                }
                List<uint> rest = new List<uint>(cards);
                rest.RemoveRange(i, 2);
                if (IsSets(rest))
                {
                    return true;
                }
            }
            return false;
        }

        // 排好的牌全能拆成刻子、顺子（字牌不成顺）
        static bool IsSets(List<uint> cards)
        {
            if (cards.Count == 0)
            {
                return true;
            }
            uint card = cards[0];
            if (cards.Count >= 3 && cards[1] == card && cards[2] == card)
            {
                List<uint> rest = new List<uint>(cards);
                rest.RemoveRange(0, 3);
                if (IsSets(rest))
                {
                    return true;
                }
            }
            if (card < 0x30 && cards.Contains(card + 1) && cards.Contains(card + 2))
            {
                List<uint> rest = new List<uint>(cards);
                rest.Remove(card);
                rest.Remove(card + 1);
                rest.Remove(card + 2);
                return IsSets(rest);
            }
            return false;
        }

        static Table GetTable(Room room)
        {
            if (room.mTable == null)
            {
                room.mTable = new Table();
            }
            return (Table)room.mTable;
        }

        // 发命令的人所在的麻将房
        static bool Find(Session session, out Room room, out Table table)
        {
            table = null;
            room = null;
            if (session.mAccount == null || !Room.Rooms.TryGetValue(session.mAccount.mRoomId, out room) || !(room.mGame is MahJong))
            {
                return false;
            }
            table = GetTable(room);
            return true;
        }

        #endregion
    }
}
