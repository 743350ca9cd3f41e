// Stand-in for the game server: the backpack's item counts (ITEM).
using SolnoVia;

namespace GameServer
{
    public static class BackPack
    {
        public static void Register()
        {
            Server.Commands["ITEM"] = RevcRefreshItem;
        }

        // C→S ITEM MsgInt{道具 id}，S→C ITEM MsgTipItem{item_id, count}
        static void RevcRefreshItem(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            uint itemId = (uint)Session.Read<MsgInt>(body).value;
            ulong count;
            session.mAccount.mItems.TryGetValue(itemId, out count);
            MsgTipItem ret = new MsgTipItem();
            ret.item_id = itemId;
            ret.count = (int)count;
            session.Send("ITEM", ret);
        }
    }
}
