/*
 * Checks two debug features on the shared client: the log list panel, and sending log lines over
 * TCP. The remote-log test points the configured port at a listener of its own and restores the
 * port in finally.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// 调试：日志列表界面和远程日志
[Collection("Client")]
public class DebugTests
{
    private readonly ClientFixture mClient;

    public DebugTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void DebugPanelListsTheLogAndClearsIt()
    {
        GameDebug.Log("调试面板的一行");
        DebugModule debug = ModuleManager.Instance.GetModule<DebugModule>();
        // GameDebug.Log appends to DebugModule's DebugStringList.
        Assert.Equal("调试面板的一行", debug.DebugStringList[debug.DebugStringList.Count - 1]);

        // 面板（编辑器里接好的按钮打开它）按行号列出
        UIManager.GetInstance().OpenUI(EnumUIType.DebugGUI);
        DebugGUI gui = UIManager.GetInstance().GetUI<DebugGUI>(EnumUIType.DebugGUI);
        // Each line shows as index, colon, text. With 5 entries, the last line ends "4: 调试面板的一行".
        Assert.EndsWith((debug.DebugStringList.Count - 1) + ": 调试面板的一行", gui.mTextListDebug.textLabel.text);
        gui.mButtonClear.gameObject.SendMessage("OnClick");
        Assert.Empty(debug.DebugStringList);
        Assert.Equal("", gui.mTextListDebug.textLabel.text);
        gui.mSpriteCloseDebug.gameObject.SendMessage("OnClick");
        Assert.False(UIManager.GetInstance().IsOPenState(EnumUIType.DebugGUI));
    }

    [Fact]
    public void RemoteLogSendsTheLogLinesToTheConfiguredAddress()
    {
        // ClientConfig 的 remote_log 指向本机；测试换成自己监听的端口
        RemoteLogData address = ClientConfig.Instance.GetRemoteLogData();
        Assert.Equal("127.0.0.1", address.host);
        int configured = address.port;
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        address.port = ((IPEndPoint)listener.LocalEndpoint).Port;
        GameObject go = new GameObject("RemoteLogTest");
        try
        {
            go.AddComponent<RemoteLogTest>();
            // One frame lets the new component run. AcceptTcpClient then blocks until it connects.
            mClient.Step();
            using (System.Net.Sockets.TcpClient remote = listener.AcceptTcpClient())
            using (StreamReader reader = new StreamReader(remote.GetStream()))
            {
                GameDebug.Log("远程日志的一行");
                // Each logged line arrives newline-terminated, so ReadLine returns exactly the
                // logged text.
                Assert.Equal("远程日志的一行", reader.ReadLine());
            }
        }
        finally
        {
            address.port = configured;
            listener.Stop();
            UnityEngine.Object.Destroy(go);
            // A frame is stepped so the Destroy takes effect before the next test.
            mClient.Step();
        }
    }
}
