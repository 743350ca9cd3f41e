using System.Collections;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text.Json;
using Net;
using SolnoVia;
using UnityEngine;
using Xunit;

/// 战绩（打完的房间）和代开的房间
[Collection("Client")]
public class HallRecordTests
{
    private readonly ClientFixture mClient;

    public HallRecordTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void FinishedRoomIsInTheRecordsWithItsScores()
    {
        ulong me = ModuleManager.Instance.GetModule<PlayerData>().PID;
        ulong roomId;
        using (RawPlayer owner = new RawPlayer(ServerPort(), "rec-" + Guid.NewGuid().ToString("N")))
        {
            // 协议玩家建一个可弃牌的比鸡房，本客户端按房号进去
            MsgCreatePrivateRoom create = new MsgCreatePrivateRoom { room_type = "RF_BJ", consume_id = 1080 };
            for (int i = 0; i < 7; i++)
            {
                create.other_info_kind.Add(new MsgOtherInfo { info = i == 1 ? 1u : 0u });
            }
            Until(owner, () => owner.Pid != 0);
            owner.Send("PCM", create);
            Until(owner, () => owner.Room != null);
            roomId = owner.Room.room_id;
            ModuleManager.Instance.GetModule<PrivateRoomModule>().JoinPrivateRoom((int)roomId);
            Until(owner, () => owner.Room.player_list.Count == 2);

            // 房主开局；理牌时本客户端弃牌，房主按发的顺序交三道
            owner.Send("CC_SR", null);
            Until(owner, () => owner.Room.room_state == TCCRoomState.Room_LockCard);
            ModuleManager.Instance.GetModule<BiJiModule>().SendGiveUpCard();
            List<MsgCCCardInfo> hand = owner.Room.player_list.Find(p => p.player_base.pid == owner.Pid).card_info;
            MsgCCClientCardData rows = new MsgCCClientCardData();
            rows.front_card.AddRange(hand.GetRange(0, 3));
            rows.middle_card.AddRange(hand.GetRange(3, 3));
            rows.back_card.AddRange(hand.GetRange(6, 3));
            owner.Send("CC_SC", rows);
            Until(owner, () => owner.Room.room_state == TCCRoomState.Room_ShowDown);

            // 打完一局就解散：两人都同意
            owner.Send("CC_RE", new MsgBool { val = true });
            ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().SendRequestRelieveRoom(true);
            Until(owner, () => owner.Room.room_state == TCCRoomState.Room_RelieveRoom);
        }

        // 大厅的战绩：这个房间，弃牌的本家三道各输 1 分
        RecordModule record = ModuleManager.Instance.GetModule<RecordModule>();
        WaitNotification("REFRESH_RECORD_INFO", () => record.SendRequestRecordInfo());
        MsgFightingRecord row = record.RecordInfoList.Find(r => r.room_id == roomId);
        Assert.NotNull(row);
        Assert.Equal("RF_BJ", row.room_type);
        ArrayList info = (ArrayList)((Hashtable)MiniJSON.jsonDecode(row.content))["info"];
        Assert.Equal(2, info.Count);
        Hashtable mine = (Hashtable)info.ToArray().First(p => ((Hashtable)p)["id"].ToString() == me.ToString());
        Assert.Equal(-3, int.Parse(mine["score"].ToString()));
        Assert.Equal("1080", mine["type"].ToString());

        // 房间详情：打过的每一局一个节点
        WaitNotification("REFRESH_RECORD_ROOM_INFO", () => record.SendRecordNodeInfo(row.record_id));
        Assert.Single(record.RecordNodeInfoList);

        // 最后的结算界面点离开，回大厅
        BiJiPrivateShowDownGUI final = null;
        mClient.StepUntil(() => (final = mClient.Find<BiJiPrivateShowDownGUI>()) != null);
        final.mButtonLeaveRoom.gameObject.SendMessage("OnClick");
        mClient.StepUntil(() => (mClient.Hall = mClient.Find<HallGUI>()) != null);

        // 大厅的战绩界面：勾上这一行，统计出本家的总分
        mClient.Hall.mButtonRecord.gameObject.SendMessage("OnClick");
        HallRecordGUI records = UIManager.GetInstance().GetUI<HallRecordGUI>(EnumUIType.HallRecordGUI);
        HallRecordCellGUI cell = null;
        mClient.StepUntil(() => (cell = records.mGridCell.GetComponentsInChildren<HallRecordCellGUI>().FirstOrDefault(c => c.mLabelRoomID.text == roomId.ToString().PadLeft(6, '0'))) != null);
        mClient.Step();
        cell.mTogSelect.gameObject.SendMessage("OnClick");
        records.mButtonSure.SendMessage("OnClick");
        HallStatistics statistics = UIManager.GetInstance().GetUI<HallStatistics>(EnumUIType.HallStatistics);
        Assert.Equal("-3", statistics.mLableFenShu.text);
        statistics.mButtonReturn.gameObject.SendMessage("OnClick");
        records.mButtonReturn.gameObject.SendMessage("OnClick");
    }

    [Fact]
    public void RoomOpenedForOthersIsListedAndDissolved()
    {
        // 建房界面：选代开，点代开建房，再点已开看列表
        UIManager.GetInstance().OpenUI(EnumUIType.CreateBiJiPrivateRoomGUI);
        CreatBiJiPrivateRoomCompoment create = UIManager.GetInstance().GetUI<CreatBiJiPrivateRoomCompoment>(EnumUIType.CreateBiJiPrivateRoomGUI);
        create.mTogHelpOpen.gameObject.SendMessage("OnClick");
        create.mButtonDaiKai.gameObject.SendMessage("OnClick");
        mClient.Step(10);
        RecordModule record = ModuleManager.Instance.GetModule<RecordModule>();
        WaitNotification("REFRESH_HELP_CREAT_ROOM", () => create.mButtonYiKai.gameObject.SendMessage("OnClick"));
        HelpCreateRoomGUI list = UIManager.GetInstance().GetUI<HelpCreateRoomGUI>(EnumUIType.HelpCreateRoomGUI);
        MsgTempRoomInfo room = record.TempRoomInfo[0];
        Assert.Equal("RF_BJ", room.game_type);
        Assert.Empty(room.player_info);

        // 有人按房号进来，刷新后格子里是他的名字
        using (RawPlayer guest = new RawPlayer(ServerPort(), "guest-" + Guid.NewGuid().ToString("N")))
        {
            Until(guest, () => guest.Pid != 0);
            guest.Send("EPR", new MsgEnterPrivateRoom { room_id = (ulong)room.room_id, app_name = "HY_BJ" });
            Until(guest, () => guest.Room != null);
            WaitNotification("REFRESH_HELP_CREAT_ROOM", () => list.mButtonRefresh.SendMessage("OnClick"));
            HelpCreatRoomCellGUI cell = list.mGridCell.GetChild(record.TempRoomInfo.FindIndex(r => r.room_id == room.room_id)).GetComponent<HelpCreatRoomCellGUI>();
            Assert.Equal(room.room_id.ToString().PadLeft(6, '0'), cell.mLabelRoomID.text);
            Assert.Equal("玩家" + guest.Pid, cell.peopleList[0].mLableName.text);

            // 解散：他回大厅，列表里没有这个房间了
            WaitNotification("REFRESH_HELP_CREAT_ROOM", () => cell.mButtonDissRoom.gameObject.SendMessage("OnClick"));
            Until(guest, () => guest.Left);
            Assert.DoesNotContain(record.TempRoomInfo, r => r.room_id == room.room_id);
        }
        list.mButtonReturn.gameObject.SendMessage("OnClick");
        UIManager.GetInstance().CloseUI(EnumUIType.CreateBiJiPrivateRoomGUI);
    }

    /// 收下一条同名通知
    private void WaitNotification(string name, Action send)
    {
        bool got = false;
        ControllerHandler handler = n => got = true;
        MessageController.Instance.AddNotification(name, handler);
        send();
        mClient.StepUntil(() => got, what: name);
        MessageController.Instance.RemoveNotification(name, handler);
    }

    // 客户端一帧一帧跑，协议玩家收消息
    private void Until(RawPlayer player, Func<bool> done)
    {
        mClient.StepUntil(() =>
        {
            player.Poll();
            return done();
        });
    }

    // 游戏服务器的端口：和客户端一样从 web 接口的服务器列表取
    private static int ServerPort()
    {
        using (HttpClient http = new HttpClient())
        {
            string json = http.GetStringAsync(GameConfig.Instance.GetGameUrl().server_cfg_url).Result;
            return int.Parse(JsonDocument.Parse(json).RootElement.GetProperty("list")[0].GetProperty("port").GetString());
        }
    }

    /// <summary>
    /// 协议玩家：一条 TCP 连接，Net.Message 的帧，SolnoVia 的消息；记下登录的 pid、最新的比鸡房间和是否被请回大厅
    /// </summary>
    private class RawPlayer : IDisposable
    {
        private static readonly ProtobufSerializer mSerializer = new ProtobufSerializer();
        private readonly System.Net.Sockets.TcpClient mTcp;
        private readonly NetworkStream mStream;
        private readonly ConcurrentQueue<Message> mInbox = new ConcurrentQueue<Message>();

        public ulong Pid;
        public MsgCCRoomInfo Room;
        public bool Left;

        public RawPlayer(int port, string account)
        {
            mTcp = new System.Net.Sockets.TcpClient("127.0.0.1", port);
            mStream = mTcp.GetStream();
            Thread reader = new Thread(() =>
            {
                try
                {
                    Message msg;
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
            reader.IsBackground = true;
            reader.Start();
            Send("LOGIN", new MsgString { str = account });
        }

        public void Send(string cmd, object body)
        {
            MemoryStream stream = new MemoryStream();
            if (body != null)
            {
                mSerializer.Serialize(stream, body);
            }
            Message.WriteFrame(mStream, cmd, stream.ToArray());
        }

        public void Poll()
        {
            Message msg;
            while (mInbox.TryDequeue(out msg))
            {
                MemoryStream body = new MemoryStream(msg.ReadBytes());
                switch (msg.Cmd)
                {
                    case "LOGIN":
                        Pid = ((MsgLoginRet)mSerializer.Deserialize(body, null, typeof(MsgLoginRet))).player_info.pid;
                        break;
                    case "CC_GI":
                        Room = (MsgCCRoomInfo)mSerializer.Deserialize(body, null, typeof(MsgCCRoomInfo));
                        break;
                    case "CC_SD":
                        Room.room_state = ((MsgCCRoomShowDown)mSerializer.Deserialize(body, null, typeof(MsgCCRoomShowDown))).room_state;
                        break;
                    case "LR":
                        Left = true;
                        break;
                }
            }
        }

        public void Dispose()
        {
            mTcp.Close();
        }
    }
}
