/*
 * Routes server messages to handlers registered per command string, and sends outgoing commands
 * through the TcpClient singleton. The receive thread does only two things here: it enqueues into
 * mRecvQueue or it raises mLinkFailed. OnUpdate, called from the main loop, turns those into the
 * NMTT notification and handler calls, so handlers run on the thread that calls OnUpdate and never
 * on the socket thread. A handler must be registered with AddCallback before its message is
 * dequeued, because a message with no handler is logged and discarded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Net
{
    /// <summary>
    /// 网络消息的回调
    /// </summary>
    public delegate void NetCallback(Message msg);

    /// <summary>
    /// 网络消息管理：按命令注册回调，发消息给服务器，在主循环（OnUpdate）里分发收到的消息
    /// </summary>
    public class NetManager
    {
        private static NetManager mInstance;
        public static NetManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new NetManager();
            }
            return mInstance;
        }

        /// <summary>
        /// Keyed by command string. Only AddCallback and OnUpdate read or change this dictionary;
        /// the receive thread never touches it.
        /// </summary>
        private Dictionary<string, List<NetCallback>> mCallbacks = new Dictionary<string, List<NetCallback>>();
        // 接收线程放进来，OnUpdate 取出
        private ConcurrentQueue<Message> mRecvQueue = new ConcurrentQueue<Message>();
        /// <summary>
        /// volatile because PostLinkFailed sets it from socket code while OnUpdate reads and clears
        /// it. Several failures before one OnUpdate collapse into a single NMTT.
        /// </summary>
        private volatile bool mLinkFailed;
        private SolnoVia.ProtobufSerializer mSerializer = new SolnoVia.ProtobufSerializer();

        public void AddCallback(string cmd, NetCallback callback)
        {
            List<NetCallback> list;
            if (!mCallbacks.TryGetValue(cmd, out list))
            {
                list = new List<NetCallback>();
                mCallbacks[cmd] = list;
            }
            // 同一个方法只收一次：模块加载了两次（BackPackModule），或子类经 base.OnLoad 再注册父类的命令（MJ_NRE），先注册的收
            if (!list.Exists(c => c.Method == callback.Method))
            {
                // The test above compares only Method and not Target, so the same handler method
                // on a second object is not added for that command.
                list.Add(callback);
            }
        }

        public void SendMsgToServer(string cmd)
        {
            // Passes a zero-length body instead of null.
            TcpClient.GetInstance().Send(cmd, new byte[0]);
        }

        public void SendMsgToServer(string cmd, object msg)
        {
            // The serializer writes msg into this stream, and ToArray returns only the written
            // bytes. If there is no connection, Send logs and drops them.
            MemoryStream stream = new MemoryStream();
            mSerializer.Serialize(stream, msg);
            TcpClient.GetInstance().Send(cmd, stream.ToArray());
        }

        /// 接收线程调用
        public void PostMessage(Message msg)
        {
            mRecvQueue.Enqueue(msg);
        }

        /// 连接失败或断开，下一帧发 NMTT
        public void PostLinkFailed()
        {
            mLinkFailed = true;
        }

        public void OnUpdate()
        {
            if (mLinkFailed)
            {
                // Cleared before sending, so a notification that throws is logged once rather than
                // retried every frame.
                mLinkFailed = false;
                try
                {
                    new Notification("NMTT", this).Send();
                }
                catch (Exception e)
                {
                    Debug.LogError("NetManager: NMTT " + e);
                }
            }
            Message msg;
            // Drains the queue completely, including messages posted while the loop is running,
            // before OnUpdate returns.
            while (mRecvQueue.TryDequeue(out msg))
            {
                List<NetCallback> list;
                if (!mCallbacks.TryGetValue(msg.Cmd, out list) || list.Count == 0)
                {
                    Debug.Log("NetManager: no callback for " + msg.Cmd);
                    continue;
                }
                // The body is read once per message and handed to each handler inside a fresh
                // Message.
                byte[] body = msg.ReadBytes();
                // ToArray takes a snapshot. A handler that calls AddCallback for the same command
                // therefore cannot break this enumeration; the new handler first runs on the next
                // message.
                foreach (NetCallback callback in list.ToArray())
                {
                    try
                    {
                        // 每个回调都从头读
                        callback(new Message(msg.Cmd, body));
                    }
                    catch (Exception e)
                    {
                        // Catching here keeps one failing handler from stopping the others or
                        // leaving later messages stuck in the queue.
                        Debug.LogError("NetManager: " + msg.Cmd + " " + e);
                    }
                }
            }
        }
    }
}
