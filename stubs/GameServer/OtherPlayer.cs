// Stand-in for the game server: another player's information (ROPI).
using SolnoVia;

namespace GameServer
{
    public static class OtherPlayer
    {
        public static void Register()
        {
            Server.Commands["ROPI"] = RevcOtherPlayerInfo;
        }

        // C→S ROPI MsgInt{pid}，S→C ROPI MsgPlayerInfo；没有这个玩家就不回
        static void RevcOtherPlayerInfo(Session session, byte[] body)
        {
            ulong pid = (ulong)Session.Read<MsgInt>(body).value;
            foreach (Account account in Server.Accounts.Values)
            {
                if (account.mPid == pid)
                {
                    session.Send("ROPI", account.ToPlayerInfo());
                    return;
                }
            }
        }
    }
}
