/*
 * Posts a hand-built ERR message into the network queue, then, after one client frame, checks that
 * the error handler stored a checksum taken from the message body.
 */
using System.IO;
using Net;
using SolnoVia;
using Xunit;

// ERR 由 HandleCommonError 处理
[Collection("Client")]
public class HandleCommonErrorTests
{
    private readonly ClientFixture mClient;

    public HandleCommonErrorTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void ErrBodyIsReadRawByHandleCommonError()
    {
        // ERR 的包体不是 protobuf：小端 Int32 错误码，后面跟 UInt64
        MemoryStream body = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(body);
        writer.Write((int)TErrorType.PAYSDK_CHECK_GEM);
        writer.Write(0x1234567890UL);
        NetManager.GetInstance().PostMessage(new Message("ERR", body.ToArray()));
        mClient.Step();

        // Of the UInt64 0x1234567890, only the low 32 bits, 0x34567890, end up in ItemCheckSum.
        Assert.Equal(0x34567890u, ModuleManager.Instance.GetModule<SyncData>().ItemCheckSum);
    }
}
