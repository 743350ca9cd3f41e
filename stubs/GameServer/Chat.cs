// Stand-in for the game server: table chat (phrases, faces, voice) and GPS, relayed to the players of the sender's room.
using SolnoVia;

namespace GameServer
{
    public static class Chat
    {
        public static void Register()
        {
            // 文字、表情：MsgChat{text}；语音：MsgChat{text=秒数}
            Server.Commands["TEXT_CHANNEL"] = (session, body) => RevcChat(session, body, "TEXT_CHANNEL");
            Server.Commands["FACE_CHANNEL"] = (session, body) => RevcChat(session, body, "FACE_CHANNEL");
            Server.Commands["CHAT_IM"] = (session, body) => RevcChat(session, body, "CHAT_IM");
            Server.Commands["RN"] = RevcGPS;
        }

        // 同一命令转给同房间的人，pid 填发送者
        static void RevcChat(Session session, byte[] body, string cmd)
        {
            MsgChat msg = Session.Read<MsgChat>(body);
            msg.pid = session.mAccount.mPid;
            SendToRoom(session.mAccount, cmd, msg);
        }

        // C→S RN MsgPrizePool{room_type="纬度$经度"}，转给房间：prize_pool = 发送者 pid
        static void RevcGPS(Session session, byte[] body)
        {
            MsgPrizePool msg = Session.Read<MsgPrizePool>(body);
            msg.prize_pool = session.mAccount.mPid;
            SendToRoom(session.mAccount, "RN", msg);
        }

        /// 发给说话的人和同房间的人（不在房间里时只有自己）
        public static void SendToRoom(Account account, string cmd, object msg)
        {
            foreach (Session s in Server.Sessions)
            {
                if (s.mAccount != null && (s.mAccount == account || account.mRoomId != 0 && s.mAccount.mRoomId == account.mRoomId))
                {
                    s.Send(cmd, msg);
                }
            }
        }
    }
}
