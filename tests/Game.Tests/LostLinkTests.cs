/*
 * Breaks the connection by sending a LOGIN body the server cannot read. It then checks the alert
 * text and that pressing OK logs the same player in again.
 */
using Xunit;

// 断线：大厅弹出系统提示（HelloGUI），点确定重连并重新登录
[Collection("Client")]
public class LostLinkTests
{
    private readonly ClientFixture mClient;

    public LostLinkTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void LostLinkShowsTheAlertAndOkLogsInAgain()
    {
        // 服务器读不了的包体：它关掉这条连接
        Net.TcpClient.GetInstance().Send("LOGIN", new byte[] { 0xFF, 0xFF, 0xFF });
        HelloGUI hello = null;
        mClient.StepUntil(() => (hello = mClient.Find<HelloGUI>()) != null);
        Assert.Equal(MessageConfig.Instance.GetString(158), hello.mLabelContent.text);

        string pid = ModuleManager.Instance.GetModule<PlayerData>().PID.ToString();
        // Counts this player's LOGIN lines in the server log, read under a lock on the list.
        // before is taken prior to the click, so only the relogin the click triggers is counted.
        Func<int> logins = () => { lock (mClient.ServerLog) return mClient.ServerLog.FindAll(l => l.StartsWith("[" + pid + "] >> LOGIN")).Count; };
        int before = logins();
        mClient.Click(hello.mSpriteOK);
        mClient.StepUntil(() => logins() > before && mClient.Find<HelloGUI>() == null);
        // The hall shows the same pid, so the relogin restored the same account.
        Assert.Equal(pid, mClient.Hall.mLabelID.text);
    }
}
