/*
 * Connects a test player to the game server over TCP, and a background thread queues each incoming
 * frame. Poll runs on the caller's thread. It drains that queue, logs each command with its raw
 * body for Find, and hands it to Revc, which records the login pid, room info, show-down state,
 * vote count and departed players. CreateBiJiRoom relies on client.StepUntil to wait until Pid and
 * then Room are set. Subclasses override Revc to react to messages.
 */
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text.Json;
using Net;
using SolnoVia;

/// <summary>
/// 协议玩家：一条 TCP 连接，Net.Message 的帧，SolnoVia 的消息。收到的都留着（Find 取出）；
/// 记下登录的 pid、最新的比鸡房间、收到的投票和离开的人。要应答的（麻将的 Bot）改写 Revc。
/// </summary>
public class RawPlayer : IDisposable
{
    protected static readonly ProtobufSerializer mSerializer = new ProtobufSerializer();
    private readonly System.Net.Sockets.TcpClient mTcp;
    private readonly NetworkStream mStream;
    /// <summary>
    /// Only the reader thread fills this queue and only Poll drains it. mLog is a plain list,
    /// touched only by Poll and Find on the caller's thread.
    /// </summary>
    private readonly ConcurrentQueue<Message> mInbox = new ConcurrentQueue<Message>();
    private readonly List<KeyValuePair<string, byte[]>> mLog = new List<KeyValuePair<string, byte[]>>();

    public ulong Pid;
    public MsgCCRoomInfo Room;
    public int Votes;
    public List<ulong> LeftPids = new List<ulong>();

    public RawPlayer(string account)
    {
        mTcp = new System.Net.Sockets.TcpClient("127.0.0.1", ServerPort());
        mStream = mTcp.GetStream();
        Thread reader = new Thread(() =>
        {
            try
            {
                Message msg;
                // The loop stops when ReadFrame returns null. IO or disposal errors, for example
                // after Dispose closes the socket, end the thread quietly.
                while ((msg = Message.ReadFrame(mStream)) != null)
                {
                    mInbox.Enqueue(msg);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        });
        // Background, so an open connection does not keep the test process alive.
        reader.IsBackground = true;
        reader.Start();
        // Pid stays 0 until the LOGIN reply has been polled.
        Send("LOGIN", new MsgString { str = account });
    }

    public void Send(string cmd, object body)
    {
        MemoryStream stream = new MemoryStream();
        // A null body sends a frame with an empty payload.
        if (body != null)
        {
            mSerializer.Serialize(stream, body);
        }
        Message.WriteFrame(mStream, cmd, stream.ToArray());
    }

    /// 收到过的第一条 cmd 里满足 match 的
    public T Find<T>(string cmd, Func<T, bool> match = null) where T : class
    {
        foreach (KeyValuePair<string, byte[]> item in mLog)
        {
            if (item.Key == cmd)
            {
                // Each matching entry is deserialized again, so the earliest match is returned, or
                // null if there is none.
                T body = Read<T>(item.Value);
                if (match == null || match(body))
                {
                    return body;
                }
            }
        }
        return null;
    }

    public void Poll()
    {
        Message msg;
        while (mInbox.TryDequeue(out msg))
        {
            byte[] body = msg.ReadBytes();
            mLog.Add(new KeyValuePair<string, byte[]>(msg.Cmd, body));
            Revc(msg.Cmd, body);
        }
    }

    /// 建一个比鸡房：8 局，可弃牌（shortLock：理牌 30 秒）；客户端照常跑帧
    public MsgCCRoomInfo CreateBiJiRoom(ClientFixture client, bool shortLock = false)
    {
        client.StepUntil(this, () => Pid != 0);
        MsgCreatePrivateRoom create = new MsgCreatePrivateRoom { room_type = "RF_BJ", consume_id = 1080 };
        // Seven option entries are sent. Index 1 is 1, and index 5 is 2 when shortLock is set. For
        // example, shortLock gives 0,1,0,0,0,2,0.
        for (int i = 0; i < 7; i++)
        {
            create.other_info_kind.Add(new MsgOtherInfo { info = i == 1 ? 1u : i == 5 && shortLock ? 2u : 0u });
        }
        Send("PCM", create);
        client.StepUntil(this, () => Room != null);
        return Room;
    }

    protected virtual void Revc(string cmd, byte[] body)
    {
        switch (cmd)
        {
            case "LOGIN":
                Pid = Read<MsgLoginRet>(body).player_info.pid;
                break;
            case "CC_GI":
                Room = Read<MsgCCRoomInfo>(body);
                break;
            case "CC_SD":
                // Assumes a CC_GI has already set Room. Only room_state is updated.
                Room.room_state = Read<MsgCCRoomShowDown>(body).room_state;
                break;
            case "CC_ORE":
                Votes++;
                break;
            case "LR":
                LeftPids.Add((ulong)Read<MsgInt>(body).value);
                break;
        }
    }

    protected static T Read<T>(byte[] body)
    {
        return (T)mSerializer.Deserialize(new MemoryStream(body), null, typeof(T));
    }

    // 游戏服务器的端口：和客户端一样从 web 接口的服务器列表取
    private static int ServerPort()
    {
        using (HttpClient http = new HttpClient())
        {
            // Blocks on the HTTP call. The port is read as a string from the first entry of "list"
            // and parsed.
            string json = http.GetStringAsync(GameConfig.Instance.GetGameUrl().server_cfg_url).Result;
            return int.Parse(JsonDocument.Parse(json).RootElement.GetProperty("list")[0].GetProperty("port").GetString());
        }
    }

    public void Dispose()
    {
        mTcp.Close();
    }
}
