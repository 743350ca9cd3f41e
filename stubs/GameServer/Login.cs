// Stand-in for the game server: the LOGIN command.
using System;
using SolnoVia;

namespace GameServer
{
    public static class Login
    {
        public static void Register()
        {
            Server.Commands["LOGIN"] = RevcLogin;
        }

        // C→S LOGIN MsgString{账号}，S→C LOGIN MsgLoginRet{玩家信息, 服务器时间}
        static void RevcLogin(Session session, byte[] body)
        {
            MsgString msg = Session.Read<MsgString>(body);
            session.mAccount = Server.GetAccount(msg.str ?? "");
            session.mAccount.mLastIp = session.mIp;
            MsgLoginRet ret = new MsgLoginRet();
            ret.player_info = session.mAccount.ToPlayerInfo();
            ret.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            session.Send("LOGIN", ret);
        }
    }
}
