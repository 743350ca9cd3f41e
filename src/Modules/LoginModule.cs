/*
 * Drives the startup login sequence and keeps the session logged in across drops. StartLogin runs
 * the update step, then the notice request, then fetches the server list; no LOGIN goes out before
 * the list exists. A failed list fetch, or a timeout before the first login, schedules a single
 * 3-second relogin. A timeout after login waits for the HelloGUI prompt to open and close, then
 * logs in again. RevcLogin stores typed credentials and saves player data and server time; only on
 * the first success does it load modules and switch to the lobby.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using LitJson;
using SolnoVia;
using db;

/// <summary>
/// 登录：加载（UpdateGUI）→ 服务器列表（server_cfg）→ 选服连接 → 用账号登录（LOGIN）→ 大厅。
/// 账号来自微信登录或 LoginGUI 输入的账号密码，存在本地库 t_login，下次启动直接用它登录。
/// </summary>
public class LoginModule : BaseObject, IUpdate
{
    /// <summary>
    /// Null until the first successful fetch; Relogin uses this to choose between fetching the list
    /// and reconnecting.
    /// </summary>
    private ServerList mServerList;
    // 登录着：大厅建了（模块在第一次登录时加载；设置里清除登录信息后为 false）
    private bool mIsLogin = false;
    /// <summary>
    /// Zero means no relogin is pending; CreateReloginTimer uses it to keep only one timer.
    /// </summary>
    private int mReloginTimerID = 0;
    // 登录后断线：1 等提示框打开，2 等提示框关闭（关闭时它重连）
    private int mReconnectState = 0;
    // LoginGUI 输入的账号密码：服务器接受了才存进本地库
    private string mTypedAcc = null;
    private string mTypedPwd = null;

    public LoginModule()
    {
        AutoRegisterToModuleManager = true;
    }

    public int Order
    {
        get { return 0; }
    }

    protected override void OnLoad()
    {
        Net.NetManager.GetInstance().AddCallback("LOGIN", RevcLogin);
        MessageController.Instance.AddNotification("GAME_START_NOTIFICATION", NotifyGameStart);
        MessageController.Instance.AddNotification("NMTT", NotifyNetTimeOut);
        MessageController.Instance.AddNotification("MJ_GAME_FOCUS", NotifyGameFocus);
        // These are assigned rather than added, so they replace any earlier handler on the WeChat
        // login object.
        WeChatLogin.instance.loginHandler = OnWeChatLogin;
        WeChatLogin.instance.clearHandler = OnWeChatClear;
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("GAME_START_NOTIFICATION", NotifyGameStart);
        MessageController.Instance.RemoveNotification("NMTT", NotifyNetTimeOut);
        MessageController.Instance.RemoveNotification("MJ_GAME_FOCUS", NotifyGameFocus);
        base.OnRelease();
    }

    public void ExecutingGameState(GameLoginState state)
    {
        switch (state)
        {
            case GameLoginState.START:
                Game.Instance.StartCoroutine(StartLogin());
                break;
        }
    }

    IEnumerator StartLogin()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.UpdateGUI);
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        UpdateModule updateModule = ModuleManager.Instance.GetModule<UpdateModule>();
        // Each step waits for the previous coroutine, so the server list is requested only after
        // the update and notice steps finish.
        yield return Game.Instance.StartCoroutine(updateModule.RunUpdate());
        // 大厅一打开就查公告和邀请，要先取到
        yield return Game.Instance.StartCoroutine(ModuleManager.Instance.GetModule<NoticeModule>().RequestNotice());
        yield return Game.Instance.StartCoroutine(RequestServerList());
    }

    IEnumerator RequestServerList()
    {
        UpdateModule updateModule = ModuleManager.Instance.GetModule<UpdateModule>();
        updateModule.RefreshLoadingText("获取服务器列表");
        WWW www = new WWW(GameConfig.Instance.GetGameUrl().server_cfg_url);
        yield return www;
        if (www.error != null)
        {
            GameDebug.Log("server list: " + www.error);
            CreateReloginTimer();
            yield break;
        }
        mServerList = JsonMapper.ToObject<ServerList>(www.text);

        updateModule.RefreshLoadingText("连接服务器");
        SelectServer();

        // 显示微信登录按钮；存过账号就直接登录
        Notification notify = new Notification("LOGIN_REFRESH_WECHATLOGIN", this, true);
        notify.Send();
        // Sends only when the local store already holds an account; otherwise login waits for
        // WeChat or the login panel.
        SendLogin();
    }

    /// <summary>
    /// 选列表里的服务器，重新连接
    /// </summary>
    public void SelectServer()
    {
        if (mServerList == null || mServerList.list.Count == 0)
        {
            return;
        }
        // Only the first entry is used; a list of three servers still connects to index 0.
        ServerInfo info = mServerList.list[0];
        Net.TcpClient.GetInstance().SetServer(info.host, int.Parse(info.port));
        // Threads are closed before new ones are created, so the connection is rebuilt against the
        // newly set host and port.
        Net.TcpClient.GetInstance().CloseThreads();
        Net.TcpClient.GetInstance().CreateThreads();
    }

    /// <summary>
    /// 3 秒后重新选服并登录（还没有服务器列表就先取列表）
    /// </summary>
    public void CreateReloginTimer()
    {
        // A pending timer absorbs further requests, so repeated failures within 3 seconds still
        // cause only one relogin.
        if (mReloginTimerID > 0)
        {
            return;
        }
        mReloginTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(Relogin, 3, false);
    }

    private void Relogin()
    {
        // Cleared first so that a failure during this attempt can schedule the next timer.
        mReloginTimerID = 0;
        if (mServerList == null)
        {
            Game.Instance.StartCoroutine(RequestServerList());
            return;
        }
        SelectServer();
        SendLogin();
    }

    // 用本地库里的账号登录；没有账号就等微信登录
    private void SendLogin()
    {
        LoginTable table = UnityDBCS.GetInstance().GetLoginTable();
        SendLogin(table.Acc, table.Pwd);
    }

    private void SendLogin(string acc, string pwd)
    {
        if (mServerList == null || string.IsNullOrEmpty(acc))
        {
            return;
        }
        Notification notify = new Notification("ZHUAN_JU_HUA", this, 5);
        notify.Send();
        MsgLogin msg = new MsgLogin();
        msg.acc = acc;
        msg.pwd = pwd;
        Net.NetManager.GetInstance().SendMsgToServer("LOGIN", msg);
    }

    // 微信回答了账号：存起来再登录
    private void OnWeChatLogin(string account)
    {
        // Ignored once logged in, so a late WeChat answer cannot replace the stored account during
        // the session.
        if (mIsLogin)
        {
            return;
        }
        // Dropping the typed credentials stops RevcLogin from overwriting the WeChat account that
        // is about to be stored.
        mTypedAcc = null;
        UnityDBCS.GetInstance().GetLoginTable().Acc = account;
        UnityDBCS.GetInstance().GetLoginTable().Pwd = string.Empty;
        UnityDBCS.GetInstance().OnSaveLoginTable();
        SendLogin();
    }

    // 清除登录信息：回到登录界面，再登录时重新进大厅
    private void OnWeChatClear()
    {
        mTypedAcc = null;
        UnityDBCS.GetInstance().GetLoginTable().Acc = string.Empty;
        UnityDBCS.GetInstance().GetLoginTable().Pwd = string.Empty;
        UnityDBCS.GetInstance().OnSaveLoginTable();
        // Resetting the flag makes the next LOGIN reply take the full path into the lobby again.
        mIsLogin = false;
        UIManager.GetInstance().CloseAllUI();
        UIManager.GetInstance().OpenUI(EnumUIType.UpdateGUI);
        Notification notify = new Notification("LOGIN_REFRESH_WECHATLOGIN", this, true);
        notify.Send();
    }

    // LoginGUI 的登录按钮：用输入的账号密码登录；没有账号时和微信登录一样
    private void NotifyGameStart(Notification notify)
    {
        LoginGUI loginGUI = notify.Sender as LoginGUI;
        LoginTable table = UnityDBCS.GetInstance().GetLoginTable();
        string acc = table.Acc;
        string pwd = table.Pwd;
        if (loginGUI != null)
        {
            // Typed values are only held in memory here; they are written to the store when a
            // LOGIN reply arrives.
            mTypedAcc = acc = loginGUI.mLabelInputUser.text;
            mTypedPwd = pwd = loginGUI.mLabelInputPassword.text;
        }
        // When the panel sent this, its empty account field leads to WeChat login; otherwise an
        // empty stored account does.
        if (string.IsNullOrEmpty(acc))
        {
            WeChatLogin.instance.Login();
            return;
        }
        SendLogin(acc, pwd);
    }

    private void NotifyNetTimeOut(Notification notify)
    {
        if (!mIsLogin)
        {
            CreateReloginTimer();
            return;
        }
        // After login, a timeout does not relogin directly; OnUpdate waits for the prompt to
        // cycle.
        mReconnectState = 1;
    }

    // 回到游戏时连接是重建的，要再登录
    private void NotifyGameFocus(Notification notify)
    {
        SendLogin();
    }

    public void OnUpdate(float deltaTime)
    {
        // The state moves to 2 only after the prompt has been seen open, so a prompt that has not
        // appeared yet is not taken as closed.
        if (mReconnectState == 1 && UIManager.GetInstance().IsOPenState(EnumUIType.HelloGUI))
        {
            mReconnectState = 2;
        }
        else if (mReconnectState == 2 && !UIManager.GetInstance().IsOPenState(EnumUIType.HelloGUI))
        {
            mReconnectState = 0;
            SendLogin();
        }
    }

    private void RevcLogin(Net.Message msg)
    {
        MemoryStream ms = new MemoryStream(msg.ReadBytes());
        MsgLoginRet ret = Game.Serial.Deserialize(ms, null, typeof(MsgLoginRet)) as MsgLoginRet;
        // Any LOGIN reply cancels a pending relogin; RemoveTimerEvent is called even when the id
        // is 0.
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mReloginTimerID);
        mReloginTimerID = 0;
        if (mTypedAcc != null)
        {
            UnityDBCS.GetInstance().GetLoginTable().Acc = mTypedAcc;
            UnityDBCS.GetInstance().GetLoginTable().Pwd = mTypedPwd;
            UnityDBCS.GetInstance().OnSaveLoginTable();
            mTypedAcc = null;
        }

        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        playerData.SavePlayerData(ret.player_info);
        // Server time is passed on with every reply, reconnects included.
        Game.Instance.CalculateService(ret.server_time);

        // 重连后的登录：只更新数据
        if (mIsLogin)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
            return;
        }
        mIsLogin = true;
        // 重新登录（设置里清除过）时模块已经加载了
        if (ModuleManager.Instance.GetModule<HandleCommonError>() == null)
        {
            Game.Instance.InitAllModulesData();
        }
        // 换场景时关掉登录的界面
        Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
    }
}
