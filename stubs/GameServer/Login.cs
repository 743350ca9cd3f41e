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

        // C→S LOGIN MsgLogin{账号, 密码}，S→C LOGIN MsgLoginRet{玩家信息, 服务器时间}；
        // 账号第一次登录时建，记下密码，以后密码不对回 ERR ERR_LOGIN_PWD
        static void RevcLogin(Session session, byte[] body)
        {
            MsgLogin msg = Session.Read<MsgLogin>(body);
            Account account = Server.GetAccount(msg.acc ?? "");
            if (account.mPassword == null)
            {
                account.mPassword = msg.pwd ?? "";
            }
            else if (account.mPassword != (msg.pwd ?? ""))
            {
                Room.SendError(session, TErrorType.ERR_LOGIN_PWD);
                return;
            }
            session.mAccount = account;
            session.mAccount.mLastIp = session.mIp;
            MsgLoginRet ret = new MsgLoginRet();
            ret.player_info = session.mAccount.ToPlayerInfo();
            ret.server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            session.Send("LOGIN", ret);
        }
    }
}
