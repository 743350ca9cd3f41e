// Stand-in for the game server: gifts and table interactions sent to other players (TipItem).
using System;
using System.Collections.Generic;
using System.IO;
using SolnoVia;

namespace GameServer
{
    public static class Gift
    {
        // 商店道具 id → (货币类型, 价格)：客户端的 DataTable/StoreItemPrototype.txt；货币 1 金币，其他房卡
        static readonly Dictionary<uint, int[]> mStoreItems = new Dictionary<uint, int[]>();

        public static void Register()
        {
            LoadStoreItems();
            Server.Commands["TipItem"] = RevcSendGift;
        }

        // 从程序目录往上找 src/Resources/DataTable/StoreItemPrototype.txt；第一行是列名
        static void LoadStoreItems()
        {
            string file = null;
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null && file == null; dir = dir.Parent)
            {
                string f = Path.Combine(dir.FullName, "src", "Resources", "DataTable", "StoreItemPrototype.txt");
                if (File.Exists(f))
                {
                    file = f;
                }
            }
            if (file == null)
            {
                throw new FileNotFoundException("src/Resources/DataTable/StoreItemPrototype.txt not found above " + AppContext.BaseDirectory);
            }
            string[] lines = File.ReadAllLines(file);
            List<string> columns = new List<string>(lines[0].Split('\t'));
            int id = columns.IndexOf("TATTRIB_TYPE_ID");
            int currency = columns.IndexOf("TATTRIB_TYPE_CURRENCY_TYPE");
            int price = columns.IndexOf("TATTRIB_TYPE_PRICE");
            for (int i = 1; i < lines.Length; i++)
            {
                string[] row = lines[i].Split('\t');
                if (row.Length == columns.Count)
                {
                    mStoreItems[uint.Parse(row[id])] = new[] { int.Parse(row[currency]), int.Parse(row[price]) };
                }
            }
        }

        // C→S TipItem MsgTipItem{item_id（背包里有时）, store_id, template_id, count=1, rec_pids}
        // 有 item_id 扣背包里的一个，没有按商店价格扣金币或房卡；S→C 同房间的人 TipItem MsgTipItemUpdate{send_pid, rec_pids, template_id}
        static void RevcSendGift(Session session, byte[] body)
        {
            Account account = session.mAccount;
            MsgTipItem msg = Session.Read<MsgTipItem>(body);
            if (msg.item_id != 0)
            {
                if (!TakeItem(session, (uint)msg.item_id, 1))
                {
                    return;
                }
            }
            else
            {
                int[] store;
                if (!mStoreItems.TryGetValue(msg.store_id, out store))
                {
                    return;
                }
                if (store[0] != 1)
                {
                    if (!TakeItem(session, Account.ROOM_CARD, (ulong)store[1]))
                    {
                        return;
                    }
                }
                else if (account.mMoney < store[1])
                {
                    // ERR 钱不够：码后面带现在的钱
                    byte[] err = new byte[12];
                    BitConverter.TryWriteBytes(new Span<byte>(err, 0, 4), (int)TErrorType.ERR_NOT_ENOUGH_MONEY);
                    BitConverter.TryWriteBytes(new Span<byte>(err, 4, 8), account.mMoney);
                    session.Send("ERR", err);
                    return;
                }
                else
                {
                    account.mMoney -= store[1];
                    session.Send("PI", account.ToPlayerInfo());
                }
            }

            MsgTipItemUpdate update = new MsgTipItemUpdate();
            update.send_pid = account.mPid;
            update.rec_pids.AddRange(msg.rec_pids);
            update.template_id = msg.template_id;
            Chat.SendToRoom(account, "TipItem", update);
        }

        // 扣背包里的道具，回 ITEM 新数量；不够时回 ERR_NOT_ENOUGH_ITEM
        static bool TakeItem(Session session, uint itemId, ulong count)
        {
            ulong have;
            session.mAccount.mItems.TryGetValue(itemId, out have);
            if (have < count)
            {
                session.Send("ERR", BitConverter.GetBytes((int)TErrorType.ERR_NOT_ENOUGH_ITEM));
                return false;
            }
            session.mAccount.mItems[itemId] = have - count;
            MsgTipItem ret = new MsgTipItem();
            ret.item_id = itemId;
            ret.count = (int)(have - count);
            session.Send("ITEM", ret);
            return true;
        }
    }
}
