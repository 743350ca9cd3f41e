// Stand-in for the game server: private rooms of both games (PCM create, EPR join, LR/CC_RRM leave, GoBackGame, the dissolve vote).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SolnoVia;

namespace GameServer
{
    /// <summary>
    /// 一种游戏的房间规则；Room.Games 按 room_type 选它（比鸡 RF_BJ 在 BiJi.cs 登记，麻将 MJ_* 由麻将的文件登记）
    /// </summary>
    public abstract class RoomGame
    {
        /// 最多几个人
        public abstract int MaxPlayers(Room room);
        /// 有人进了房间（建房的人也算）
        public abstract void Entered(Room room, Account account);
        /// 打过一局或正在打：离开要投票解散
        public abstract bool Started(Room room);
        /// 回到房间（GoBackGame）：只发给这个人
        public abstract void Rejoin(Room room, Session session);
        /// 解散投票有变化（ORE）
        public abstract void VoteChanged(Room room);
        /// 有人拒绝解散（NRE）
        public abstract void VoteRefused(Room room, Account account);
        /// 都同意了：发最后的结算，之后房间关掉
        public abstract void Relieve(Room room);
    }

    /// <summary>
    /// 私人房：六位房号，座位按进房顺序
    /// </summary>
    public class Room
    {
        public const uint AA_PAY = 0x2000;       // special_kind：AA 付
        public const uint HELP_OPEN = 0x10000;   // special_kind：代开，房主不坐

        public static Dictionary<ulong, Room> Rooms = new Dictionary<ulong, Room>();
        /// 打过局的房间，打完或解散后放这里（战绩读它）
        public static List<Room> Finished = new List<Room>();
        /// room_type → 这种游戏
        public static Dictionary<string, RoomGame> Games = new Dictionary<string, RoomGame>();
        /// GameCreateRoomCost 的行：id → create_room 元素
        public static Dictionary<uint, XmlElement> Costs = new Dictionary<uint, XmlElement>();
        static Random mRandom = new Random();

        public ulong mRoomId;
        public string mRoomType;
        public MsgCreatePrivateRoom mOptions;
        public uint mGameCount;                  // 总局数（GameCreateRoomCost 的 game_count）
        public uint mPlayedCount;                // 打完的局数
        public Account mOwner;
        public List<Account> mPlayers = new List<Account>();        // 座位顺序
        public Dictionary<ulong, long> mScores = new Dictionary<ulong, long>();   // pid → 总分
        public HashSet<ulong> mVoteAgree = new HashSet<ulong>();    // 同意解散的人；空就是没在投票
        public uint mVoteTime;                   // 投票开始时间（unix 秒）
        public uint mCreateTime;
        public uint mEndTime;
        public RoomGame mGame;
        public object mTable;                    // 游戏自己的牌桌数据

        public static void Register()
        {
            LoadCosts();
            Server.Commands["PCM"] = RevcCreateRoom;
            Server.Commands["EPR"] = RevcJoinRoom;
            Server.Commands["GoBackGame"] = RevcGoBack;
            Server.Commands["LR"] = RevcLeave;
            Server.Commands["CC_RRM"] = RevcLeave;
            Server.Commands["RRM"] = RevcLeave;
        }

        /// 读客户端的 Config/GameCreateRoomCost.xml（从程序目录往上找 src/Resources）
        static void LoadCosts()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            string file = null;
            for (; dir != null && file == null; dir = dir.Parent)
            {
                string f = Path.Combine(dir.FullName, "src", "Resources", "Config", "GameCreateRoomCost.xml");
                if (File.Exists(f))
                {
                    file = f;
                }
            }
            if (file == null)
            {
                throw new FileNotFoundException("src/Resources/Config/GameCreateRoomCost.xml not found above " + AppContext.BaseDirectory);
            }
            XmlDocument xml = new XmlDocument();
            xml.Load(file);
            foreach (XmlElement e in xml.GetElementsByTagName("create_room"))
            {
                Costs[uint.Parse(e.GetAttribute("id"))] = e;
            }
        }

        public bool IsHelpOpen
        {
            get { return (mOptions.special_kind & HELP_OPEN) != 0; }
        }

        // C→S PCM MsgCreatePrivateRoom → 自开：坐下，游戏发房间；代开：只建房
        static void RevcCreateRoom(Session session, byte[] body)
        {
            Account account = session.mAccount;
            MsgCreatePrivateRoom msg = Session.Read<MsgCreatePrivateRoom>(body);
            RoomGame game;
            XmlElement cost;
            if (account == null || !Games.TryGetValue(msg.room_type ?? "", out game) || !Costs.TryGetValue(msg.consume_id, out cost))
            {
                SendError(session, TErrorType.CREATE_PRIVATE_ROOM);
                return;
            }
            if (account.mRoomId != 0 && (msg.special_kind & HELP_OPEN) == 0)
            {
                SendError(session, TErrorType.ERR_ALREADY_IN_ROOM);
                return;
            }
            // 房卡：代开 dk_item_num，AA 每人 aa_item_num，房主付 consume_item_num
            string costName = (msg.special_kind & HELP_OPEN) != 0 ? "dk_item_num" : (msg.special_kind & AA_PAY) != 0 ? "aa_item_num" : "consume_item_num";
            if (!TakeCards(account, cost, costName))
            {
                SendError(session, TErrorType.ENOUGH_ROOM_CARD);
                return;
            }
            Room room = new Room();
            do
            {
                room.mRoomId = (ulong)mRandom.Next(100000, 1000000);
            } while (Rooms.ContainsKey(room.mRoomId));
            room.mRoomType = msg.room_type;
            room.mOptions = msg;
            room.mGameCount = uint.Parse(cost.GetAttribute("game_count"));
            room.mOwner = account;
            room.mGame = game;
            room.mCreateTime = Now();
            Rooms.Add(room.mRoomId, room);
            Console.WriteLine("room " + room.mRoomId + " " + room.mRoomType + " by " + account.mPid);
            if (!room.IsHelpOpen)
            {
                room.Seat(account);
            }
        }

        // C→S EPR MsgEnterPrivateRoom{room_id}：按进房顺序坐下
        static void RevcJoinRoom(Session session, byte[] body)
        {
            Account account = session.mAccount;
            MsgEnterPrivateRoom msg = Session.Read<MsgEnterPrivateRoom>(body);
            Room room;
            if (account == null || !Rooms.TryGetValue(msg.room_id, out room))
            {
                SendError(session, TErrorType.JOIN_PRIVATE_ROOM_ERR);
                return;
            }
            if (room.mPlayers.Contains(account))
            {
                room.mGame.Rejoin(room, session);
                return;
            }
            if (account.mRoomId != 0)
            {
                SendError(session, TErrorType.ERR_ALREADY_IN_ROOM);
                return;
            }
            if (room.mPlayers.Count >= room.mGame.MaxPlayers(room))
            {
                SendError(session, TErrorType.ERROR_JOIN_MPMS);
                return;
            }
            if (room.mGame.Started(room))
            {
                SendError(session, TErrorType.PRIVATE_ROOM_IN_GAME);
                return;
            }
            // AA：进房的人也付
            if ((room.mOptions.special_kind & AA_PAY) != 0 && !TakeCards(account, Costs[room.mOptions.consume_id], "aa_item_num"))
            {
                SendError(session, TErrorType.ENOUGH_ROOM_CARD);
                return;
            }
            room.Seat(account);
        }

        // C→S GoBackGame（空）：回到 Account.mRoomId 的房间，不在了回 ERR PRIVATE_ROOM_RETURN_FAILED
        static void RevcGoBack(Session session, byte[] body)
        {
            Account account = session.mAccount;
            Room room;
            if (account == null || !Rooms.TryGetValue(account.mRoomId, out room) || !room.mPlayers.Contains(account))
            {
                if (account != null)
                {
                    account.mRoomId = 0;
                }
                SendError(session, TErrorType.PRIVATE_ROOM_RETURN_FAILED);
                return;
            }
            room.mGame.Rejoin(room, session);
        }

        // C→S LR / CC_RRM（空或 MsgBool）：开局前房主走就解散，别人走就离座（S→C LR MsgInt{pid}）；开局后当作申请解散
        static void RevcLeave(Session session, byte[] body)
        {
            Account account = session.mAccount;
            Room room;
            if (account == null)
            {
                return;
            }
            if (!Rooms.TryGetValue(account.mRoomId, out room) || !room.mPlayers.Contains(account))
            {
                account.mRoomId = 0;
                session.Send("LR", new MsgInt { value = (long)account.mPid });
                return;
            }
            if (room.mGame.Started(room))
            {
                room.Vote(account, true);
                return;
            }
            if (account == room.mOwner)
            {
                foreach (Account a in room.mPlayers.ToArray())
                {
                    Send(a, "LR", new MsgInt { value = (long)a.mPid });
                }
                room.Close();
                return;
            }
            room.SendAll("LR", new MsgInt { value = (long)account.mPid });
            room.mPlayers.Remove(account);
            room.mScores.Remove(account.mPid);
            account.mRoomId = 0;
        }

        /// C→S CC_RE / MJ_RE MsgBool{true 申请或同意, false 拒绝}
        public static void RevcVote(Session session, byte[] body)
        {
            Account account = session.mAccount;
            Room room;
            if (account == null || !Rooms.TryGetValue(account.mRoomId, out room) || !room.mPlayers.Contains(account))
            {
                return;
            }
            room.Vote(account, Session.Read<MsgBool>(body).val);
        }

        /// 投票：第一个 true 开始，全同意就解散，有人拒绝就结束
        public void Vote(Account account, bool agree)
        {
            if (!agree)
            {
                if (mVoteAgree.Count == 0)
                {
                    return;
                }
                mVoteAgree.Clear();
                mGame.VoteRefused(this, account);
                return;
            }
            if (mVoteAgree.Count == 0)
            {
                mVoteTime = Now();
            }
            mVoteAgree.Add(account.mPid);
            if (mVoteAgree.Count < mPlayers.Count)
            {
                mGame.VoteChanged(this);
                return;
            }
            mVoteAgree.Clear();
            mGame.Relieve(this);
            Close();
        }

        /// 坐下：记下房号，游戏发房间
        void Seat(Account account)
        {
            mPlayers.Add(account);
            mScores[account.mPid] = 0;
            account.mRoomId = mRoomId;
            mGame.Entered(this, account);
        }

        /// 关房：大家离开房间，打过局的放进 Finished
        public void Close()
        {
            Rooms.Remove(mRoomId);
            foreach (Account a in mPlayers)
            {
                if (a.mRoomId == mRoomId)
                {
                    a.mRoomId = 0;
                }
            }
            mEndTime = Now();
            if (mPlayedCount > 0)
            {
                Finished.Add(this);
            }
            Console.WriteLine("room " + mRoomId + " closed after " + mPlayedCount + "/" + mGameCount);
        }

        public void SendAll(string cmd, object msg)
        {
            foreach (Account a in mPlayers)
            {
                Send(a, cmd, msg);
            }
        }

        /// 发给在线的人；不在线就不发
        public static void Send(Account account, string cmd, object msg)
        {
            Session s = Server.FindSession(account.mPid);
            if (s != null)
            {
                s.Send(cmd, msg);
            }
        }

        /// 限制开局：没准备的人各收到 cmd MsgRoleHostCount{没准备的人, 自己的状态位}
        public static void SendLimitStart(List<Account> notReady, string cmd, Func<Account, uint> state)
        {
            MsgRoleHostCount remind = new MsgRoleHostCount();
            foreach (Account a in notReady)
            {
                remind.host_list.Add(new MsgRoleHost { host_id = 1, role_id = a.mPid });
            }
            foreach (Account a in notReady)
            {
                remind.role_state = state(a);
                Send(a, cmd, remind);
            }
        }

        public static uint Now()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// 按这一行的 costName 扣房卡，S→C ITEM MsgTipItem 新的张数（大厅的房卡）；不够就不扣，返回 false
        static bool TakeCards(Account account, XmlElement cost, string costName)
        {
            uint item = uint.Parse(cost.GetAttribute("item_id"));
            ulong need = ulong.Parse(cost.GetAttribute(costName));
            ulong have;
            account.mItems.TryGetValue(item, out have);
            if (have < need)
            {
                return false;
            }
            account.mItems[item] = have - need;
            Send(account, "ITEM", new MsgTipItem { item_id = item, count = (int)(have - need) });
            return true;
        }

        public static void SendError(Session session, TErrorType code)
        {
            session.Send("ERR", BitConverter.GetBytes((int)code));
        }
    }
}
