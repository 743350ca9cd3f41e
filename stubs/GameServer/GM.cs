// Stand-in for the game server: the GM commands (GM AddItem, AM add money).
using SolnoVia;

namespace GameServer
{
    public static class GM
    {
        public static void Register()
        {
            Server.Commands["GM"] = RevcAddItem;
            Server.Commands["AM"] = RevcAddMoney;
        }

        // C→S GM MsgUpdateValue{str_0="AddItem", ext32_0=道具 id, ext32_1=数量}
        static void RevcAddItem(Session session, byte[] body)
        {
            MsgUpdateValue msg = Session.Read<MsgUpdateValue>(body);
            if (msg.str_0 != "AddItem")
            {
                return;
            }
            ulong count;
            session.mAccount.mItems.TryGetValue((uint)msg.ext32_0, out count);
            session.mAccount.mItems[(uint)msg.ext32_0] = count + (ulong)msg.ext32_1;
        }

        // C→S AM MsgInt{金币}
        static void RevcAddMoney(Session session, byte[] body)
        {
            session.mAccount.mMoney += Session.Read<MsgInt>(body).value;
        }
    }
}
