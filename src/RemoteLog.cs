/*
 * Mirrors debug log lines to a TCP listener. Start connects first and subscribes SendLog to
 * DEBUG_LOG only if the connect succeeds. SendLog writes each line as UTF-8 with a trailing
 * newline. On the first write IOException it unsubscribes and closes the socket, and local logging
 * carries on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

/// <summary>
/// 远程日志：Start 之后，GameDebug 的每一行（DEBUG_LOG 通知）都经 TCP 发到 host:port，一行一条（UTF-8，\n 结尾）
/// </summary>
public class RemoteLog
{
    private static RemoteLog mInstance;
    public static RemoteLog Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RemoteLog();
            }
            return mInstance;
        }
    }

    private TcpClient mClient;
    private NetworkStream mStream;

    public void Start(string host, int port)
    {
        try
        {
            // This resolves to System.Net.Sockets.TcpClient, because the Net namespace is not
            // imported here.
            mClient = new TcpClient();
            mClient.Connect(host, port);
            mStream = mClient.GetStream();
        }
        catch (SocketException e)
        {
            // Only SocketException is caught. A refused connect returns here with DEBUG_LOG left
            // unsubscribed.
            Debug.Log("RemoteLog " + host + ":" + port + " " + e.Message);
            return;
        }
        MessageController.Instance.AddNotification("DEBUG_LOG", SendLog);
    }

    private void SendLog(Notification notify)
    {
        List<string> lines = notify.Content as List<string>;
        if (lines == null)
        {
            return;
        }
        try
        {
            // The lock serializes writes, so lines from concurrent notifications stay whole. For
            // example, the list ["a","b"] goes out as "a\n" then "b\n".
            lock (this)
            {
                foreach (string line in lines)
                {
                    byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                    mStream.Write(data, 0, data.Length);
                }
            }
        }
        catch (IOException)
        {
            // 对方断开：不再发送，日志照常
            MessageController.Instance.RemoveNotification("DEBUG_LOG", SendLog);
            mClient.Close();
        }
    }
}

/// <summary>
/// ClientConfig 的 remote_log 行：远程日志发往的地址
/// </summary>
public class RemoteLogData
{
    public string host = string.Empty;
    public int port = 0;
}
