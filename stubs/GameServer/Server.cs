// Stand-in for the game server: the TCP listener, the command table and the accounts.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Server
    {
        /// 命令 → 处理函数；每个命令文件在 Register() 里往这里加
        public static Dictionary<string, Action<Session, byte[]>> Commands = new Dictionary<string, Action<Session, byte[]>>();

        /// 处理函数都在这把锁里运行，计时器等别处改数据时也先拿它
        public static readonly object Lock = new object();

        public static Dictionary<string, Account> Accounts = new Dictionary<string, Account>();   // 按账号
        public static List<Session> Sessions = new List<Session>();
        static ulong mNextPid = 100001;

        public static void Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Session session = new Session(listener.AcceptTcpClient());
                    lock (Lock)
                    {
                        Sessions.Add(session);
                    }
                    new Thread(session.Run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// 找账号，没有就建一个
        public static Account GetAccount(string accountId)
        {
            Account account;
            if (!Accounts.TryGetValue(accountId, out account))
            {
                account = new Account(accountId, mNextPid++);
                Accounts.Add(accountId, account);
            }
            return account;
        }

        public static Session FindSession(ulong pid)
        {
            return Sessions.Find(s => s.mAccount != null && s.mAccount.mPid == pid);
        }
    }
}
