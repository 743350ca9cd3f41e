using System.IO;
using Net;
using SolnoVia;
using Xunit;

// 登录时 UpdateModule 从 src/Resources 读了配置，ERR 由 HandleCommonError 处理
[Collection("Client")]
public class ConfigAndErrorTests
{
    private readonly ClientFixture mClient;

    public ConfigAndErrorTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void ConfigsAreLoadedFromResources()
    {
        Assert.Equal("http://127.0.0.1:18080/server_cfg", GameConfig.Instance.GetGameUrl().server_cfg_url);
        Assert.Equal(16, GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(2042));
        Assert.Equal(5009001, ClientConfig.Instance.GetPrivateRoomData().id);
        Assert.Equal("第1/8局", string.Format(MessageConfig.Instance.GetString(611), 1, 8));
        // 整副牌：四种花色 1..13 和两张王
        for (uint color = 0; color <= 0x30; color += 0x10)
            for (uint value = 1; value <= 13; value++)
                Assert.NotNull(BiJiCardConfig.Instance.GetCardinfo(color, value));
        Assert.NotNull(BiJiCardConfig.Instance.GetCardinfo(0x40, 2));
        Assert.NotNull(MahJongConfig.Instance.GetMahJongRoomData("MJ_202"));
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

        Assert.Equal(0x34567890u, ModuleManager.Instance.GetModule<SyncData>().ItemCheckSum);
    }
}
