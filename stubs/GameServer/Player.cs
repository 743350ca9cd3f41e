// Stand-in for the game server: player data (PI), change sex (CS), change name (CN), the inviter's id (UDM).
using System;
using SolnoVia;

namespace GameServer
{
    public static class Player
    {
        public static void Register()
        {
            Server.Commands["PI"] = RevcAskPlayerData;
            Server.Commands["CS"] = RevcChangeSex;
            Server.Commands["CN"] = RevcChangeName;
            Server.Commands["UDM"] = RevcInviter;
        }

        // C→S PI（空），S→C PI MsgPlayerInfo
        static void RevcAskPlayerData(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            session.Send("PI", session.mAccount.ToPlayerInfo());
        }

        // C→S CS MsgInt{性别}，回 PI
        static void RevcChangeSex(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            session.mAccount.mSex = (uint)Session.Read<MsgInt>(body).value;
            session.Send("PI", session.mAccount.ToPlayerInfo());
        }

        // C→S CN MsgString{昵称}，回 PI
        static void RevcChangeName(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            session.mAccount.mName = Session.Read<MsgString>(body).str ?? "";
            session.Send("PI", session.mAccount.ToPlayerInfo());
        }

        // C→S UDM MsgString{邀请人 ID}，记下后回 PI（邀请人在 dynamic_msg 里）
        static void RevcInviter(Session session, byte[] body)
        {
            if (session.mAccount == null)
            {
                return;
            }
            session.mAccount.mInviter = Session.Read<MsgString>(body).str ?? "";
            Console.WriteLine("[" + session.mAccount.mPid + "] inviter " + session.mAccount.mInviter);
            session.Send("PI", session.mAccount.ToPlayerInfo());
        }
    }
}
