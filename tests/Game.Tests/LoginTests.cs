/*
 * Checks that login reaches the hall with the server's account data. It also checks that account
 * login uses the typed credentials, rejects a wrong password, and hands back to WeChat login.
 * LoginWith clears the saved login, reopens LoginGUI and submits the inputs. Server errors are
 * caught by an ERR callback that stores the error code for the waits.
 */
using SolnoVia;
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
        // The default name is "玩家" followed by the pid; pid 17 gives "玩家17".
        Assert.Equal("玩家" + playerData.PID, playerData.NAME);

        // 大厅显示服务器的名字、ID 和房卡数
        int roomCards = mClient.RoomCards();
        Assert.Equal(playerData.NAME, mClient.Hall.mLabelName.text);
        Assert.Equal(playerData.PID.ToString(), mClient.Hall.mLabelID.text);
        Assert.Equal(roomCards.ToString(), mClient.Hall.mLabelRoomCard.text);
    }

    [Fact]
    public void AccountLoginUsesTheTypedAccountAndPassword()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        string weChatAccount = playerData.USERNAME;
        TErrorType error = 0;
        // The ERR body starts with an Int32 error code, which the callback stores for the wait
        // below.
        Net.NetCallback onError = m => error = (TErrorType)m.ReadInt32();
        Net.NetManager.GetInstance().AddCallback("ERR", onError);

        // 新账号：第一次登录时建，账号密码存进本地库
        LoginWith("account17", "secret");
        mClient.WaitHall();
        Assert.Equal("account17", playerData.USERNAME);
        // The first login with a new account creates it and stores the password in the local login
        // table.
        Assert.Equal("secret", db.UnityDBCS.GetInstance().GetLoginTable().Pwd);

        // 密码不对：服务器拒绝，留在登录界面
        LoginWith("account17", "wrong");
        mClient.StepUntil(() => error == TErrorType.ERR_LOGIN_PWD);
        Assert.Null(mClient.Find<HallGUI>());
        // The rejected password must not overwrite the stored one.
        Assert.NotEqual("wrong", db.UnityDBCS.GetInstance().GetLoginTable().Pwd);

        // 微信再登录回到这台设备原来的账号
        mClient.Click(mClient.Find<UpdateGUI>().mWeChatLoginButton);
        mClient.WaitHall();
        Assert.Equal(weChatAccount, playerData.USERNAME);
    }

    // 设置里的重新登录回到登录界面，在账号登录界面输入账号密码，点登录
    private void LoginWith(string account, string password)
    {
        // The saved login is cleared and one frame stepped before the login screen is opened, as a
        // relogin from settings would do.
        WeChatLogin.instance.ClearLoginInfo();
        mClient.Step();
        UIManager.GetInstance().OpenUI(EnumUIType.LoginGUI);
        LoginGUI login = mClient.Find<LoginGUI>();
        login.mLabelInputUser.GetComponent<UIInput>().value = account;
        login.mLabelInputPassword.GetComponent<UIInput>().value = password;
        mClient.Click(login.mButtonLogin);
    }
}
