// Stand-in for the game server: the marquee (player horn CPMD, system CHAT, horse-lamp push HLSYSTEM) and the operator's pages that send them.
using System.Collections.Generic;
using System.Collections.Specialized;
using SolnoVia;

namespace GameServer
{
    public static class PaoMaDeng
    {
        public static void Register()
        {
            Server.Commands["CPMD"] = RevcCommonPaoMaDeng;
            // 运营后台：/pmd?text=..  发系统跑马灯；/hl?text=..&waitime=..  加一条跑马灯并通知客户端来取
            WebApi.Pages["/pmd"] = SendSystemPaoMaDeng;
            WebApi.Pages["/hl"] = AddHorseLamp;
        }

        // C→S CPMD MsgChat{text}：玩家喇叭，发给所有在线的人，文字前加上“名字:”
        static void RevcCommonPaoMaDeng(Session session, byte[] body)
        {
            MsgChat msg = Session.Read<MsgChat>(body);
            msg.pid = session.mAccount.mPid;
            msg.text = session.mAccount.mName + ":" + msg.text;
            SendToAll("CPMD", msg);
        }

        // S→C CHAT MsgChat{text}：系统跑马灯
        static string SendSystemPaoMaDeng(NameValueCollection form)
        {
            MsgChat msg = new MsgChat();
            msg.text = form["text"] ?? "";
            SendToAll("CHAT", msg);
            return "ok";
        }

        // 跑马灯列表（web 的 cmd=hl）加一条，再推 HLSYSTEM（空消息体）
        static string AddHorseLamp(NameValueCollection form)
        {
            WebApi.HorseLamps.Add(new Dictionary<string, string>
            {
                { "text", form["text"] ?? "" }, { "view", "HallGUI" }, { "opentime", "0" }, { "closetime", "0" }, { "waitime", form["waitime"] ?? "10" },
            });
            SendToAll("HLSYSTEM", new MsgChat());   // 空消息体，客户端不读
            return "ok";
        }

        static void SendToAll(string cmd, object msg)
        {
            foreach (Session s in Server.Sessions)
            {
                if (s.mAccount != null)
                {
                    s.Send(cmd, msg);
                }
            }
        }
    }
}
