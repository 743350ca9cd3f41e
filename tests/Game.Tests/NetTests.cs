using System.IO;
using System.Net;
using System.Threading;
using Net;
using SolnoVia;
using Xunit;

public class NetTests
{
    [Fact]
    public void SendAndReceiveThroughOnUpdate()
    {
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var serializer = new ProtobufSerializer();

        // 服务器：收一帧，回一帧
        string gotCmd = null;
        MsgEnterPrivateRoom gotBody = null;
        var server = new Thread(() =>
        {
            using (var client = listener.AcceptTcpClient())
            {
                var stream = client.GetStream();
                Message req = Message.ReadFrame(stream);
                gotCmd = req.Cmd;
                gotBody = serializer.Deserialize(new MemoryStream(req.ReadBytes()), null, typeof(MsgEnterPrivateRoom)) as MsgEnterPrivateRoom;
                var reply = new MemoryStream();
                serializer.Serialize(reply, new MsgInt { value = (long)gotBody.room_id + 1 });
                Message.WriteFrame(stream, "NETTEST_R", reply.ToArray());
                Thread.Sleep(200);
            }
        });
        server.Start();

        MsgInt received = null;
        NetManager.GetInstance().AddCallback("NETTEST_R", msg =>
        {
            received = serializer.Deserialize(new MemoryStream(msg.ReadBytes()), null, typeof(MsgInt)) as MsgInt;
        });
        TcpClient.GetInstance().SetServer("127.0.0.1", port);
        UdpClient.GetInstance().CreateThreads();
        NetManager.GetInstance().SendMsgToServer("EPR", new MsgEnterPrivateRoom { room_id = 123456, app_name = "HY_BJ" });

        for (int i = 0; i < 500 && received == null; i++)
        {
            NetManager.GetInstance().OnUpdate();
            Thread.Sleep(10);
        }
        server.Join();
        TcpClient.GetInstance().CloseThreads();
        listener.Stop();

        Assert.Equal("EPR", gotCmd);
        Assert.Equal("HY_BJ", gotBody.app_name);
        Assert.NotNull(received);
        Assert.Equal(123457, received.value);
    }
}
