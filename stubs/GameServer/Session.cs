// Stand-in for the game server: one connection, its frames in and out.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Net;
using SolnoVia;

namespace GameServer
{
    public class Session
    {
        public Account mAccount;   // 登录后才有
        public uint mIp;           // 对方的地址（IPv4，高位在前）
        TcpClient mClient;
        NetworkStream mStream;
        string mAddr;
        static ProtobufSerializer mSerializer = new ProtobufSerializer();

        public Session(TcpClient client)
        {
            mClient = client;
            mStream = client.GetStream();
            mAddr = client.Client.RemoteEndPoint.ToString();
            byte[] ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.MapToIPv4().GetAddressBytes();
            mIp = (uint)(ip[0] << 24 | ip[1] << 16 | ip[2] << 8 | ip[3]);
        }

        public void Run()
        {
            try
            {
                Message msg;
                while ((msg = Message.ReadFrame(mStream)) != null)
                {
                    byte[] body = msg.ReadBytes();
                    Console.WriteLine(Who() + " << " + msg.Cmd + " " + body.Length);
                    Action<Session, byte[]> handler;
                    if (!Server.Commands.TryGetValue(msg.Cmd, out handler))
                    {
                        Console.WriteLine(Who() + " unknown command " + msg.Cmd);
                        continue;
                    }
                    lock (Server.Lock)
                    {
                        handler(this, body);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(Who() + " " + e.Message);
            }
            lock (Server.Lock)
            {
                Server.Sessions.Remove(this);
            }
            mClient.Close();
            Console.WriteLine(Who() + " closed");
        }

        public void Send(string cmd, object msg)
        {
            MemoryStream body = new MemoryStream();
            mSerializer.Serialize(body, msg);
            Send(cmd, body.ToArray());
        }

        public void Send(string cmd, byte[] body)
        {
            Console.WriteLine(Who() + " >> " + cmd + " " + body.Length);
            try
            {
                lock (this)
                {
                    Message.WriteFrame(mStream, cmd, body);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(Who() + " " + e.Message);
            }
        }

        public static T Read<T>(byte[] body)
        {
            return (T)mSerializer.Deserialize(new MemoryStream(body), null, typeof(T));
        }

        string Who()
        {
            return mAccount != null ? "[" + mAccount.mPid + "]" : "[" + mAddr + "]";
        }
    }
}
