using Xunit;

[Collection("Client")]
public class LoginTests
{
    private readonly ClientFixture mClient;

    public LoginTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void LoginReachesTheHallWithTheServersData()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();

        // 微信给的账号存进了本地库，服务器把它当 username 回来，名字是服务器起的
        string account = db.UnityDBCS.GetInstance().GetLoginTable().Acc;
        Assert.False(string.IsNullOrEmpty(account));
        Assert.Equal(account, playerData.USERNAME);
        Assert.True(playerData.PID > 0);
        Assert.Equal("玩家" + playerData.PID, playerData.NAME);

        // 大厅显示服务器的名字、ID 和房卡数
        int roomCards = mClient.RoomCards();
        Assert.Equal(playerData.NAME, mClient.Hall.mLabelName.text);
        Assert.Equal(playerData.PID.ToString(), mClient.Hall.mLabelID.text);
        Assert.Equal(roomCards.ToString(), mClient.Hall.mLabelRoomCard.text);
    }
}
