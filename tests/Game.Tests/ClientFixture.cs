/*
 * Starts a GameServer child process and points the client's persistent data at a new temp folder.
 * It then builds the Game object by hand and steps the engine until WeChat login reaches the hall.
 * Every class in the Client collection shares this one logged-in client. All waiting steps Engine
 * frame by frame on the test thread under a real-time timeout, and a timeout reports the server's
 * output. Dispose resets the engine, closes the local DB, kills the server and deletes the data
 * folder.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// 客户端全是进程里的单例（Engine、NetManager、Game），测试不能并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates one ClientFixture for all classes marked [Collection("Client")] and disposes of it
/// after the last one runs.
/// </summary>
[CollectionDefinition("Client")]
public class ClientCollection : ICollectionFixture<ClientFixture>
{
}

/// <summary>
/// 起替身服务器（子进程），像 stubs/UnityPlayer 那样起客户端，点微信登录进大厅。
/// [Collection("Client")] 的测试共用它；结束时关客户端、杀服务器。
/// </summary>
public class ClientFixture : IDisposable
{
    private Process mServer;
    /// <summary>
    /// Set by OnServerOutput when the server prints its GameServer: line. StartServer blocks on it.
    /// </summary>
    private readonly ManualResetEventSlim mServerUp = new ManualResetEventSlim();

    /// <summary>服务器的输出</summary>
    public readonly List<string> ServerLog = new List<string>();

    /// <summary>客户端的数据目录（UNITY_PERSISTENT_PATH）</summary>
    public readonly string DataPath;

    /// <summary>
    /// The hall GUI, set after login and again by WaitHall. Tests click its buttons.
    /// </summary>
    public HallGUI Hall;

    public ClientFixture()
    {
        // The server is started first, so it is already up when the client logs in below.
        StartServer();

        DataPath = Path.Combine(Path.GetTempPath(), "biji-client-" + Guid.NewGuid().ToString("N"));
        // The variable is set before the Game component is added below.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", DataPath);

        // BeginGame 场景里的 Game 物体
        GameObject go = new GameObject("Game");
        // The object is kept inactive while the component is added, so mBoradMessageGUI is filled
        // in before the object becomes active.
        go.SetActive(false);
        Game game = go.AddComponent<Game>();
        game.mBoradMessageGUI = Resources.Load("Prefab/GUI/BoradMessageUI") as GameObject;
        go.SetActive(true);

        // 新的数据目录没有账号：等微信登录按钮出来，点它
        UpdateGUI update = null;
        // Waits until the button is fully opaque, not merely present.
        StepUntil(() => (update = Find<UpdateGUI>()) != null && update.mWeChatLoginButton.alpha == 1);
        update.mWeChatLoginButton.gameObject.SendMessage("OnClick");
        StepUntil(() => (Hall = Find<HallGUI>()) != null);
    }

    /// <summary>跑 n 帧</summary>
    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>一帧一帧跑，直到 done，最多 seconds 秒（真实时间）</summary>
    public void StepUntil(Func<bool> done, int seconds = 30, [CallerArgumentExpression("done")] string what = "")
    {
        // done is checked before every frame, so a condition that is already true returns without
        // running a frame. A 5 ms sleep follows each frame. what defaults to the source text of
        // done through CallerArgumentExpression, so a timeout on () => got reports "() => got"
        // followed by the server log.
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
            {
                throw new TimeoutException("not reached in " + seconds + " s: " + what + "\nserver:\n" + string.Join("\n", ServerLog.ToArray()));
            }
            Engine.Step();
            Thread.Sleep(5);
        }
    }

    /// <summary>打开着的界面</summary>
    public T Find<T>() where T : Component
    {
        // Returns the first match from the first root that has one. A null result means no root
        // holds T, which tests use to see that a GUI has closed.
        foreach (GameObject root in Engine.RootObjects)
        {
            T[] found = root.GetComponentsInChildren<T>();
            if (found.Length > 0)
            {
                return found[0];
            }
        }
        return null;
    }

    /// <summary>同 StepUntil，每帧先让协议玩家收下消息</summary>
    public void StepUntil(RawPlayer player, Func<bool> done, int seconds = 30, [CallerArgumentExpression("done")] string what = "")
    {
        StepUntil(() =>
        {
            // Poll runs before done on every frame, so done sees everything the peer has received
            // up to that point.
            player.Poll();
            return done();
        }, seconds, what);
    }

    /// <summary>等回到大厅</summary>
    public void WaitHall()
    {
        StepUntil(() => (Hall = Find<HallGUI>()) != null);
    }

    public void Click(Component button)
    {
        button.gameObject.SendMessage("OnClick");
    }

    /// <summary>send 之后收下一条同名通知的内容</summary>
    public object WaitNotification(string name, Action send)
    {
        object content = null;
        bool got = false;
        // got is a separate flag, so a notification whose content is null still ends the wait.
        ControllerHandler handler = n => { content = n.Content; got = true; };
        MessageController.Instance.AddNotification(name, handler);
        // The handler is registered before send runs, so a notification raised during send is
        // caught as well.
        send();
        StepUntil(() => got, what: name);
        MessageController.Instance.RemoveNotification(name, handler);
        return content;
    }

    /// <summary>向服务器刷新后的房卡数</summary>
    public int RoomCards()
    {
        BackPackModule backPack = ModuleManager.Instance.GetModule<BackPackModule>();
        // Asks the server to refresh the item count and waits for the SICU notification before
        // reading it, so the count reflects the server's answer.
        WaitNotification("SICU", () => backPack.SendRefreshItem(5009001));
        return backPack.GetItemCount(5009001);
    }

    private void StartServer()
    {
        // Runs the server DLL through the dotnet host. The path is quoted in case it contains
        // spaces.
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + ServerDll() + "\"");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        mServer = new Process();
        mServer.StartInfo = info;
        mServer.OutputDataReceived += OnServerOutput;
        mServer.ErrorDataReceived += OnServerOutput;
        mServer.Start();
        mServer.BeginOutputReadLine();
        // Each output line now reaches OnServerOutput through the Process events, for both stdout
        // and stderr.
        mServer.BeginErrorReadLine();
        // 等它打出监听的那一行
        Stopwatch clock = Stopwatch.StartNew();
        // Checks every 100 ms. It gives up if the process exits or 30 s pass, and includes the
        // output so far.
        while (!mServerUp.Wait(100))
        {
            if (mServer.HasExited || clock.Elapsed.TotalSeconds > 30)
            {
                throw new Exception("GameServer did not start:\n" + string.Join("\n", ServerLog.ToArray()));
            }
        }
    }

    private void OnServerOutput(object sender, DataReceivedEventArgs e)
    {
        // A null Data marks the end of that stream.
        if (e.Data == null)
        {
            return;
        }
        // The stdout and stderr callbacks can run at the same time.
        lock (ServerLog)
        {
            ServerLog.Add(e.Data);
        }
        if (e.Data.StartsWith("GameServer:"))
        {
            mServerUp.Set();
        }
    }

    // 测试项目引用了 GameServer 项目（不引用程序集），同一配置的输出在 stubs/GameServer/bin 下
    private static string ServerDll()
    {
        // BaseDirectory ends in a separator. Trimming it makes the last folder name, such as <tfm>
        // in bin/Debug/<tfm>/, the framework, and its parent, such as Debug, the configuration.
        DirectoryInfo bin = new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory));
        string framework = bin.Name;
        string config = bin.Parent.Name;
        DirectoryInfo root = bin;
        // Walks up until a folder holds Game.sln. The server DLL path is built under that root
        // with the same configuration and framework.
        while (root != null && !File.Exists(Path.Combine(root.FullName, "Game.sln")))
        {
            root = root.Parent;
        }
        if (root == null)
        {
            throw new FileNotFoundException("Game.sln not found above " + bin.FullName);
        }
        return Path.Combine(root.FullName, "stubs", "GameServer", "bin", config, framework, "GameServer.dll");
    }

    public void Dispose()
    {
        Engine.Reset();
        db.UnityDBCS.GetInstance().OnCloseLocalDB();
        if (!mServer.HasExited)
        {
            // Kill(true) ends the whole process tree.
            mServer.Kill(true);
        }
        mServer.Dispose();
        // An IOException during deletion is swallowed, so files still held open leave the folder
        // behind without failing the run.
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
