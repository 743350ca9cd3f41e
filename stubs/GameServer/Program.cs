// Stand-in for the game server: starts the web API and the game protocol on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // 端口：参数 [web 端口] [游戏端口]，或环境变量 GAMESERVER_HTTP_PORT / GAMESERVER_TCP_PORT
        public static void Main(string[] args)
        {
            int httpPort = Port(args, 0, "GAMESERVER_HTTP_PORT", 18080);
            int tcpPort = Port(args, 1, "GAMESERVER_TCP_PORT", 18081);

            // 每个命令文件在这里登记一行
            Login.Register();
            Player.Register();
            BackPack.Register();
            Mission.Register();
            Mail.Register();
            SignIn.Register();
            Chat.Register();
            OtherPlayer.Register();
            Gift.Register();
            GM.Register();
            Sms.Register();
            Activity.Register();
            Room.Register();
            BiJi.Register();
            MahJong.Register();
            PaoMaDeng.Register();
            Record.Register();

            WebApi.Start(httpPort, tcpPort);
            Server.Start(tcpPort);
            Console.WriteLine("GameServer: web http://127.0.0.1:" + httpPort + "/  game 127.0.0.1:" + tcpPort);
            Thread.Sleep(Timeout.Infinite);
        }

        static int Port(string[] args, int index, string env, int def)
        {
            if (args.Length > index)
            {
                return int.Parse(args[index]);
            }
            string value = Environment.GetEnvironmentVariable(env);
            return string.IsNullOrEmpty(value) ? def : int.Parse(value);
        }
    }
}
