/*
 * Owns the single socket to the game server. CreateThreads connects to whatever host and port
 * SetServer last stored, then starts a background thread that passes each read frame to
 * NetManager.PostMessage. Send writes frames on the caller's thread. mLock guards mClient and
 * mStream. Every end of the link other than CloseThreads goes through Drop, which closes the
 * socket and raises NetManager's link-failed flag.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Net
{
    /// <summary>
    /// 和游戏服务器的 TCP 连接：CreateThreads 连上上次选的服务器并开接收线程，收到的消息交给 NetManager
    /// </summary>
    public class TcpClient
    {
        private static TcpClient mInstance;
        public static TcpClient GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new TcpClient();
            }
            return mInstance;
        }

        private string mHost;
        private int mPort;
        /// <summary>
        /// Fully qualified because this class is also named TcpClient.
        /// </summary>
        private System.Net.Sockets.TcpClient mClient;
        private NetworkStream mStream;
        /// <summary>
        /// Held by CreateThreads, CloseThreads, Send and the reader's final Drop. Connect blocks
        /// while the lock is held, so a Send waits until the connect attempt finishes or fails.
        /// </summary>
        private object mLock = new object();

        /// 选服务器（LoginModule.SelectServer），下次 CreateThreads 连它
        public void SetServer(string host, int port)
        {
            mHost = host;
            mPort = port;
        }

        public void CreateThreads()
        {
            lock (mLock)
            {
                // Already connected, so a second call does nothing.
                if (mClient != null)
                {
                    return;
                }
                System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                try
                {
                    // If SetServer was never called, mHost is null and Connect throws; the catch
                    // below reports that as a failed link.
                    client.Connect(mHost, mPort);
                }
                catch (Exception e)
                {
                    Debug.LogError("TcpClient: connect " + mHost + ":" + mPort + " " + e.Message);
                    client.Close();
                    NetManager.GetInstance().PostLinkFailed();
                    return;
                }
                mClient = client;
                mStream = client.GetStream();
                // The thread captures its own client reference, so Drop can later tell whether
                // that connection is still the current one.
                Thread thread = new Thread(() => Receive(client));
                // A background thread does not keep the process alive on exit.
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public void CloseThreads()
        {
            lock (mLock)
            {
                if (mClient == null)
                {
                    return;
                }
                // 先清掉，接收线程就知道是主动关闭
                System.Net.Sockets.TcpClient client = mClient;
                mClient = null;
                mStream = null;
                // Closing the socket ends the blocked read in Receive. The reader's Drop then
                // finds mClient already changed and posts no NMTT.
                client.Close();
            }
        }

        public void Send(string cmd, byte[] body)
        {
            lock (mLock)
            {
                if (mStream == null)
                {
                    Debug.LogError("TcpClient: not connected, drop " + cmd);
                    return;
                }
                try
                {
                    // Writing under mLock keeps frames from concurrent senders from interleaving.
                    Message.WriteFrame(mStream, cmd, body);
                }
                catch (Exception e)
                {
                    Debug.LogError("TcpClient: send " + cmd + " " + e.Message);
                    Drop(mClient);
                }
            }
        }

        private void Receive(System.Net.Sockets.TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                Message msg;
                // A null frame ends the loop. Any exception also ends it and is discarded. Both
                // paths finish in Drop.
                while ((msg = Message.ReadFrame(stream)) != null)
                {
                    NetManager.GetInstance().PostMessage(msg);
                }
            }
            catch (Exception)
            {
            }
            lock (mLock)
            {
                Drop(client);
            }
        }

        // 连接断了：还是当前连接（不是 CloseThreads 关的）就关掉并通知
        private void Drop(System.Net.Sockets.TcpClient client)
        {
            // Callers hold mLock. After CloseThreads, or CloseThreads followed by CreateThreads,
            // an old reader's client differs from mClient and returns here without closing or
            // notifying.
            if (client != mClient)
            {
                return;
            }
            Debug.LogError("TcpClient: link lost");
            mClient = null;
            mStream = null;
            client.Close();
            NetManager.GetInstance().PostLinkFailed();
        }
    }
}
