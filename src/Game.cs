/*
 * Central MonoBehaviour singleton that starts the client and drives its per-frame loop. Awake
 * keeps the first instance and runs OnLoad, which starts analytics, loads GameState, the core
 * modules and the local database, then passes START to LoginModule. Update stays idle until
 * GameState reports Ready through GameStateChangedHandler. After that, each frame polls the
 * network manager, then the registered IUpdate objects in ascending Order, then the current scene.
 * CreateScene releases the old scene and hands the load to a coroutine that builds the new
 * BaseScene and opens any UI queued by CreateSceneAndOpenUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class Game : MonoBehaviour, IGame
{

    /// <summary>
    /// The same offset as mServerOffsetSecTime multiplied by 1000; CalculateService always sets the
    /// two together.
    /// </summary>
    public long mServerOffsetTime = 0;
    /// <summary>
    /// 以秒为单位
    /// </summary>
    public long mServerOffsetSecTime = 0;

    /// <summary>
    /// RSA private key (XML) loaded into NANJING_RSA by the constructor; it signs the web API's
    /// requests (NanJingSIG). A key made for this project.
    /// </summary>
    private const string NANJING = "<RSAKeyValue><Modulus>2SRy1NUp4f53VdCQIniaUWt2uS3NphCQ8stkiNLjzC9GoRsz+Lmk1s02LoRZKzDFqi3xsXgXfLY5DBmTueNew7SW+kwSAvKOjmB8KJBLJtZWb7+0YMeJvgGacouTOKA3iLDjrZWsnoEd+6K0rErDezWOMYBc3V/Ap917bpKgc7c=</Modulus><Exponent>AQAB</Exponent><P>9D1+ciN5jsIRfoqs4bkJ1vzvhINeQoiH2lcfwTpbKZnmWQt/BXJKtBP01q+eH/N7R4xFVUC1muRfnYHnhAVlEw==</P><Q>45jyVEmcSh8fij3DuY0hfbzla7sG+N53BDddYNiFa1zxj/RBg336CAHkWBcx6XXiuyWb5XEqXn1mYrqKlGVfTQ==</Q><DP>Dyzi9mSN4Pjd7WbgZwYAPoNovmsLKEcjacWQC4l8sJEHZvD363a2fYnf5Jb01DdkqYVlqW5j2kPmTPsNT36mUQ==</DP><DQ>yiRKfmAOhqqT2bU3w/I8H7AI16D59UmozT7bGavU++FFzwQyt7XIvxnnE/It61s/b9ZcWvEin1+i8ucZM+nBNQ==</DQ><InverseQ>dwDVBUxspFBpF0KkkOSIHQT0wFeWiYUIpPiSrT01xNhNFcAXDf1KDd7wYffg46knklYcjPpEXBYpczLbV7sTrw==</InverseQ><D>Xi4R5EAEZ3HgPoc0TM80V4Ydu1mjbZiX1cbj9vhJN0F2B+BtnT6fwU7GZkyfBD2mLha5Urj8rum2OopJaYG1kq31kHA3xWKyr96fI3WRUKi5zOeYi58PXwmLYUj+ErHmwAYi1KkGdIUh7xeLHlH2DN4HcoWVEU06cApvDEDRUhk=</D></RSAKeyValue>";

    /// <summary>
    /// 游戏管理器单例
    /// </summary>
    private static Game mInstance = null;

    /// <summary>
    /// 当前的场景对象
    /// </summary>
    private BaseScene mCreatingScene = new BaseScene();
    /// <summary>
    /// Starts as Initial. Only GameStateChangedHandler sets Ready, and Update does nothing before
    /// that. Run sets Loading and Exit sets Disabled.
    /// </summary>
    private EnumObjectState mState = EnumObjectState.Initial;
    /// <summary>
    /// Objects ticked every frame by Update. RegisterUpdateObject keeps this list sorted by
    /// ascending Order.
    /// </summary>
    private List<IUpdate> mUpdateObject = new List<IUpdate>();
    /// <summary>
    /// Can be replaced through the GameState property. OnLoad subscribes only to the object held at
    /// the moment it runs.
    /// </summary>
    private IGameState mGameState = new GameState();
    /// <summary>
    /// Static, so every caller shares this one serializer through Serial.
    /// </summary>
    private static SolnoVia.ProtobufSerializer mSerializer = new SolnoVia.ProtobufSerializer();
    /// <summary>
    /// Static, so all Game instances share one provider. Every constructor call imports the same
    /// key into it again.
    /// </summary>
    private static RSACryptoServiceProvider NANJING_RSA = new RSACryptoServiceProvider();

    /// <summary>
    /// 自己头部显示的小喇叭
    /// </summary>
    public GameObject mBoradMessageGUI;

    private bool IsPause;
    private bool IsFocus;
    public Camera mCamrea;

    public Game()
    {
        // Runs when Unity constructs the component, before Awake, so NanJingSIG can sign as soon
        // as any instance exists.
        NANJING_RSA.FromXmlString(NANJING);
    }

    public BaseScene CurScene
    {
        get { return mCreatingScene; }
        set { mCreatingScene = value; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Skips the whole frame, network polling included, until GameStateChangedHandler has seen
        // GameState become Ready.
        if (mState != EnumObjectState.Ready)
            return;


        Net.NetManager.GetInstance().OnUpdate();

        IUpdate uo = null;
        // The loop indexes the live list. Objects run in the ascending Order set by
        // RegisterUpdateObject, and each receives this frame's Time.deltaTime.
        for (int i = 0; i < mUpdateObject.Count; i++)
        {
            uo = mUpdateObject[i];
            uo.OnUpdate(Time.deltaTime);
        }

        // CreateScene sets the scene to null while a load runs, and AsyncLoadScene later sets the
        // new one, so frames in between skip the scene update.
        if (mCreatingScene != null)
        {
            mCreatingScene.OnUpdate(Time.deltaTime);
        }

    }

    void Awake()
    {
        // Only the first Game starts loading and is kept across scenes. A later copy is removed.
        if (null == mInstance)
        {
            mInstance = this;
            OnLoad();
        }
        else if (mInstance != this)
        {
            // Destroy(this) removes only this component, not its GameObject. Its OnDestroy then
            // returns early because mInstance refers to another object.
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this);
    }

    void OnEnable()
    {
        IsPause = false;
        IsFocus = false;
    }

    void OnApplicationQuit()
    {
        // Ends the analytics session opened in OnLoad or OnApplicationFocus.
        TalkingDataGA.OnEnd();
    }

    void OnApplicationPause(bool state)
    {
    }

    void OnApplicationFocus(bool state)
    {
		// On gaining focus, starts a new analytics session and, if the player module reports that
		// player data is loaded, saves that data to analytics. On losing focus, ends the session.
		if (state) {
			TalkingDataGA.OnStart (TalkingDataAppID, GetAPPName ());
			PlayerModule pm = ModuleManager.Instance.GetModule<PlayerModule> ();
			// A missing PlayerModule returns here, which also skips the network and notification
			// handling further down.
			if (pm == null) {
				return;
			}
			if (pm.getPlayerData) {
				PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData> ();
				TalkingDataManager.TDSaveMyBaseData (playerData);
			}
		} else {
			TalkingDataGA.OnEnd ();
		}
        // Regaining focus recreates the UDP threads and sends MJ_GAME_FOCUS while GameIn is true,
        // and sends MJ_HALL_FOCUS otherwise. Losing focus closes the UDP threads, but only while
        // GameIn is true.
        if (state)
        {
            GameDebug.Log(" OnApplicationFocus " + state);
			PlayerData tringss = ModuleManager.Instance.GetModule<PlayerData>();
			if (tringss == null) {
				return;
			}
            if (tringss.GameIn)
            {
                Net.UdpClient.GetInstance().CreateThreads();
                Notification upda = new Notification("MJ_GAME_FOCUS", this);
                upda.Send();
            }
            else
            {
                Notification upda = new Notification("MJ_HALL_FOCUS", this);
                upda.Send();
            }
        }
        else
        {
            PlayerData tringss = ModuleManager.Instance.GetModule<PlayerData>();
			if (tringss == null) {
				return;
			}
            if (!tringss.GameIn) return;

            GameDebug.Log(" OnApplicationFocus " + state);
            Net.UdpClient.GetInstance().CloseThreads();
        }
    }

    /// <summary>
    /// 运行游戏主循环
    /// </summary>
    public void Run()
    {
        // Sets Loading and then runs the same startup as OnLoad, which Awake also runs for the
        // first instance.
        mState = EnumObjectState.Loading;
        OnLoad();
    }

    /// <summary>
    /// 关闭游戏
    /// </summary>
    public void Exit()
    {
        // OnRelease has an empty body here; a subclass can override it.
        mState = EnumObjectState.Disabled;
        OnRelease();
    }

    /// <summary>
    /// 摧毁该对象
    /// </summary>
    public void OnDestroy()
    {
        // Only the kept singleton closes the shared UDP and TCP threads, so destroying a duplicate
        // leaves the network running.
        if (mInstance != this) return;
        Net.UdpClient.GetInstance().CloseThreads();
        Net.TcpClient.GetInstance().CloseThreads();
    }

    /// <summary>
    /// 注册更新对象
    /// </summary>
    /// <param name="UpdateObject"></param>
    public void RegisterUpdateObject(IUpdate UpdateObject)
    {
        // A duplicate is ignored. After each add the list is sorted again so a lower Order runs
        // earlier in Update. For example, Orders 2 and 0 run as 0, then 2.
        if (!mUpdateObject.Contains(UpdateObject))
        {
            mUpdateObject.Add(UpdateObject);
            mUpdateObject.Sort(delegate(IUpdate x, IUpdate y)
            {
                return (int)x.Order - (int)y.Order;
            });
        }
    }

    /// <summary>
    /// 取消注册更新对象
    /// </summary>
    /// <param name="UpdateObject"></param>
    public void UnRegisterUpdateObject(IUpdate UpdateObject)
    {
        // Unregistering an object that is not in the list does nothing.
        if (mUpdateObject.Contains(UpdateObject))
        {
            mUpdateObject.Remove(UpdateObject);
        }
    }

    /// <summary>
    /// 游戏的配置数据集合
    /// </summary>
    public IGameState GameState
    {
        get
        {
            return mGameState;
        }
        // Swapping the object does not move the StateChanged subscription that OnLoad made on the
        // previous one.
        set
        {
            mGameState = value;
        }
    }

    /// <summary>
    /// Runs once. On the first Ready it unsubscribes itself, lets Update start, and writes the
    /// default configuration keys through InitValue. It ignores every other state.
    /// </summary>
    private void GameStateChangedHandler(object sender, EnumObjectState newState, EnumObjectState oldState)
    {
        if (newState == EnumObjectState.Ready)
        {
            mState = EnumObjectState.Ready;
            mGameState.StateChanged -= GameStateChangedHandler;
            InitValue();
        }
    }

    /// <summary>
    /// Encodes the string as UTF-8, signs it with the RSA key using SHA-1 and returns the signature
    /// as Base64, so equal inputs give equal outputs.
    /// </summary>
    public string NanJingSIG(string dataToBeSigned)
    {
        byte[] originalData = System.Text.Encoding.UTF8.GetBytes(dataToBeSigned);
        byte[] signData = NANJING_RSA.SignData(originalData, "SHA1");
        return System.Convert.ToBase64String(signData);
    }

    public string GetAPPName()
    {
        return "HY_BJ";
    }

    /// <summary>
    /// 传入服务器时间，计算本地和服务器的偏移时间
    /// </summary>
    /// <param name="ServiceTime"></param>
    public void CalculateService(long ServiceTime)
    {
        // The offset is local time minus server time. For example, local 1000 and server 990 give
        // 10 seconds and 10000 milliseconds, and GetServerTime then returns local time minus 10.
        mServerOffsetSecTime = Utilities.getTime() - ServiceTime;
        mServerOffsetTime = mServerOffsetSecTime * 1000;
    }
    /// <summary>
    /// 得到服务器的时间
    /// </summary>
    public long GetServerTime()
    {
        return Utilities.getTime() - mServerOffsetSecTime;
    }

    /// <summary>
    /// Protobuf序列化器
    /// </summary>
    public static SolnoVia.ProtobufSerializer Serial
    {
        get { return mSerializer; }
    }

    public AudioManager AudioManager
    {
        get { return AudioManager.Instance; }
    }

    /// <summary>
    /// 游戏管理器单例
    /// </summary>
    public static Game Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// 当前的状态
    /// </summary>
    public EnumObjectState State
    {
        get { return mState; }
        protected set { mState = value; }
    }

    /// <summary>
    /// Holds the last scene requested through CreateScene. It is set before that load finishes, so
    /// it can name a scene that is still loading.
    /// </summary>
    internal SceneData LoadingSceneFile
    {
        get { return loadingSceneFile; }
        private set { loadingSceneFile = value; }
    }

    #region 加载场景
    internal BaseScene CreateSceneInstance(SceneData sceneData)
    {
        // Returns null when data or type is missing. A type not derived from BaseScene also yields
        // null through the as cast.
        if (sceneData == null || sceneData.SceneType == null)
            return null;

        // Activator needs a public parameterless constructor on SceneType.
        BaseScene theScene = Activator.CreateInstance(sceneData.SceneType) as BaseScene;
        return theScene;
    }

    public void CreateScene(string fileName, Type sceneType, object parameter = null)
    {
        // A request made while another load is running is dropped, not queued.
        if (IsLoading) return; //如果正在加载中， 返回
        IsLoading = true;

        // The old scene is released and the asset bundles are destroyed before the new level
        // loads.
        if (CurScene != null)
        {
            CurScene.Release();
            CurScene = null;

            ResourcesManager.Instance.DestroyAssetBundle();
        }

        SceneData sceneData = new SceneData();
        sceneData.FileName = fileName;
        sceneData.SceneType = sceneType;
        sceneData.Parameter = parameter;
        loadingSceneFile = sceneData;

        StartCoroutine(AsyncLoadScene());
    }

    System.Collections.IEnumerator AsyncLoadScene()
    {
        // LoadLevel takes effect at the end of the frame, so the yield waits one frame before the
        // scene object is built for the new level.
        Application.LoadLevel(loadingSceneFile.FileName);
        yield return null;

        SceneData data = LoadingSceneFile;

        // CreateSceneInstance returns null for an unusable type, so scene.Load below requires
        // sceneType to derive from BaseScene.
        BaseScene scene = Instance.CreateSceneInstance(Instance.LoadingSceneFile);
        //设置新场景到管理器中
        Instance.CurScene = scene;

        scene.Load();
        scene.FileName = Instance.LoadingSceneFile.FileName;

        IsLoading = false;
        // Passes data as the sender. HandleLoadCompleted then opens any UI queued by
        // CreateSceneAndOpenUI.
        HandleLoadCompleted(data, System.EventArgs.Empty);
    }

    private void HandleLoadCompleted(object sender, System.EventArgs e)
    {
        SceneData data = sender as SceneData;
        IsLoading = false;
        GameDebug.Log("loading completed.");
        // Opens the queued UI in mutex mode and then clears it, so it opens only once.
        if (enumUI != EnumUIType.none)
        {
            UIManager.GetInstance().OpenMutexUIFromParams(true, enumUI, uiParam);
            enumUI = EnumUIType.none;
        }
    }

    /// <summary>
    /// The pending UI and its arguments, set by CreateSceneAndOpenUI and used after the next scene
    /// load; none means nothing is pending.
    /// </summary>
    EnumUIType enumUI = EnumUIType.none;
    object[] uiParam;
    /// <summary>
    /// 打开Scene 并打开UI
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="ui"></param>
    public void CreateSceneAndOpenUI(string scene,Type sceneType, EnumUIType ui,params object[] uiParams)
    {
        enumUI = ui;
        uiParam = uiParams;
        // If the requested scene is already the loading or loaded one, the UI opens at once
        // through OpenUI with no reload. Otherwise the scene loads and HandleLoadCompleted opens
        // the UI. If a load is already running, CreateScene drops this request, and the UI queued
        // here opens when that running load finishes.
        if (LoadingSceneFile != null && LoadingSceneFile.FileName == scene)
        {
            if (enumUI == EnumUIType.none) return;
            UIManager.GetInstance().OpenUI(ui, uiParams);
            enumUI = EnumUIType.none;
        }
        else
        {
            Game.Instance.CreateScene(scene,sceneType, null);
        }
    }

    #endregion

    #region 初始化

    /// <summary>
    /// 监听登录完成
    /// </summary>
    /// <param name="notify"></param>
    void LoginComplete(Notification notify)
    {
    }

    /// <summary>
    /// 初始化环境配置，包括屏幕常亮与帧率
    /// </summary>
    void InitEnvironment()
    {
        // The screen never dims, and the frame rate is capped at 25.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 25;

        if (null != mBoradMessageGUI)
        {
            // Parented to this object so it stays with the Game object that DontDestroyOnLoad
            // keeps.
            GameObject go = Instantiate(mBoradMessageGUI, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
        }
    }

    protected virtual void OnLoad()
    {
        GameDebug.LogR("游戏启动啦！");
        // The ID has to be set before the first OnStart call; OnApplicationFocus reuses this field
        // later.
        TalkingDataAppID = "YOUR_TALKINGDATA_APP_ID";
        TalkingDataGA.OnStart(TalkingDataAppID, GetAPPName());
        InitEnvironment();

        // Subscribed before Load so that a Ready change raised during Load still reaches
        // GameStateChangedHandler.
        mGameState.StateChanged += GameStateChangedHandler;
        mGameState.Load();

        AudioManager.Load();

        LoadModulesData(typeof(NoticeModule));

        LoadModulesData(typeof(PlayerData));
        LoadModulesData(typeof(UpdateModule));

        LoadModulesData(typeof(LoginModule));
        LoadModulesData(typeof(DebugModule));

        //初始化本地数据库
        db.UnityDBCS.GetInstance().OnCreateLocalDB();
        // Loads the saved login row into the cached LoginTable and fills the bundle cache, both
        // before login begins.
        db.UnityDBCS.GetInstance().QueryLoginTable();
        db.UnityDBCS.GetInstance().OnLoginBundlesTable();

        GameDebug.LogR("进入登录流程！");
        // GetModule must return a LoginModule here, or the next line fails with a null reference.
        LoginModule lm = ModuleManager.Instance.GetModule<LoginModule>();
        lm.ExecutingGameState(GameLoginState.START);
    }

    /// <summary>
    /// Second batch of modules. Each listed type gets a new instance and a Load call, in list
    /// order.
    /// </summary>
    public void InitAllModulesData()
    {
        LoadModulesData(typeof(LocationModule));
        LoadModulesData(typeof(MailModule));

        LoadModulesData(typeof(SyncData));

        LoadModulesData(typeof(PrintscreenMoudle));

        LoadModulesData(typeof(MissionModule));

        LoadModulesData(typeof(BackPackModule));

        LoadModulesData(typeof(ChatModule));

        LoadModulesData(typeof(OtherPlayerModule));

        LoadModulesData(typeof(ShareModule));

        LoadModulesData(typeof(SettingModule));

        LoadModulesData(typeof(CreatRoomModule));

        LoadModulesData(typeof(SMSModule));

        LoadModulesData(typeof(PaoMaDengModule));

        LoadModulesData(typeof(DebugModule));

        LoadModulesData(typeof(BackstageTextureModule));

        LoadModulesData(typeof(BiJiModule));

        LoadModulesData(typeof(PlayerModule));
        LoadModulesData(typeof(HallModule));

        LoadModulesData(typeof(HandleCommonError));
        LoadModulesData(typeof(MahJongModule));

        LoadModulesData(typeof(ShowDownModule));

        LoadModulesData(typeof(HeadPoolModule));

        LoadModulesData(typeof(PrivateRoomModule));
        LoadModulesData(typeof(MahJong.MahJongRemind));
        LoadModulesData (typeof(RecordModule));
        LoadModulesData (typeof(BackPackModule));
        LoadModulesData (typeof(ShopItemModule));
        LoadModulesData (typeof(ShopCurrencyModule));
        LoadModulesData (typeof(PayModule));
        LoadModulesData (typeof(ShopModule));
        LoadModulesData (typeof(SignInModule));
        // GM 命令只在 ClientConfig 打开 gm 时才有
        if (ClientConfig.Instance.GetGMData().isCanOpenGMGUI == 1)
        {
            LoadModulesData(typeof(GMModule));
        }
        LoadModulesData (typeof(SendThingsModule));
        LoadModulesData (typeof(BiJiShowDownModule));
        LoadModulesData (typeof(BiJiRemind));
        LoadModulesData (typeof(BiJiPrivateRoomModule));
    }

    private void LoadModulesData(Type type)
    {
        // The type needs a public parameterless constructor and must derive from BaseObject;
        // otherwise the as cast gives null and Load throws. The instance is not kept here, so
        // keeping it depends on its own Load.
        BaseObject bo = Activator.CreateInstance(type) as BaseObject;//添加协议管理
        bo.Load();
    }

    /// <summary>
    /// 游戏关闭的处理
    /// </summary>
    protected virtual void OnRelease()
    {

    }
    #endregion

    #region 打印
    /// <summary>
    /// 改进打印方法
    /// </summary>
    /// <param name="content"></param>
    public void Print(string content)
    {
        print(content);
    }

    /// <summary>
    /// 改进打印方法
    /// </summary>
    /// <param name="format"></param>
    /// <param name="arg"></param>
    public void Print(string format, params object[] arg)
    {
        print(string.Format(format, arg));
    }
    #endregion


    /// <summary>
    /// Set by CreateScene and cleared when AsyncLoadScene finishes.
    /// </summary>
    public bool IsLoading
    {
        get;
        private set;
    }

    public string CurrentSceneName
    {
        get
        {
            // Throws a NullReferenceException until CreateScene has stored a SceneData. It returns
            // the requested scene even while that scene is still loading.
            return loadingSceneFile.FileName;
        }
    }

    SceneData loadingSceneFile;

    private string TalkingDataAppID = string.Empty;

    /// <summary>
    /// 初始化游戏配置
    /// </summary>
    private void InitValue()
    {
        // Keys are case-sensitive, so readers must use these exact names. Each write goes through
        // the GameState indexer and raises its change event.
        Instance.GameState["VerSion"] = 0.0f;//客户端版本
        Instance.GameState["DataVersion"] = -1;//客户端协议数据版本
        Instance.GameState["ResDownLoadPath"] = string.Empty;//热更下载新资源存放的路径
        Instance.GameState["IsUseLocalFile"] = true;//是否上AssetBundle加载，为了UnityEditor下方便查看，不然由于存储空间不足，会默认以AssetBundle加载
    }

}
