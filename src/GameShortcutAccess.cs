/*
 * Handles the client side of a BiJi table: BiJiModule relays table and game messages between the
 * network layer and the UI notification bus, and BiJiPrivateRoomModule builds create, join and
 * dissolve requests for private rooms. BiJiModule keeps the latest room info, a game-log list and
 * a focus flag. When MJ_GAME_FOCUS arrives during a game it sends a CC_BLC refresh request and
 * starts a repeating timer that re-posts MJ_GAME_FOCUS, so the request repeats until a CC_BLC
 * message reaches CloseState. Most receive handlers deserialize the payload and re-post it under a
 * notification name, many only inside a BiJiGameScene.
 */
using UnityEngine;
using System.Collections.Generic;
using SolnoVia;
using Net;
using System.IO;

/// <summary>
/// 游戏中请求断线重连
/// </summary>
public class BiJiModule : BaseObject
{
    /// <summary>
    /// Latest room info from either a CC_GI or a CC_BLC message; each one replaces it.
    /// </summary>
    SolnoVia.MsgCCRoomInfo mRunFastRoomData = null;

    /// <summary>
    /// Filled by CC_PLGLS messages and emptied by SendBiJiRoomUserInFo, so entries from several
    /// messages after one request accumulate.
    /// </summary>
    List<MsgCCPlayerGameLog> mPlayerGameLog = new List<MsgCCPlayerGameLog>();
    public List<MsgCCPlayerGameLog> PlayerGameLog
    {
        get { return mPlayerGameLog; }
    }

    public SolnoVia.MsgCCRoomInfo RunFastRoomData
    {
        set
        {
            mRunFastRoomData = value;
        }

        get
        {
            return mRunFastRoomData;
        }
    }

    /// <summary>
    /// True from a focus-triggered refresh request until CloseState; RecvRoomData uses it to choose
    /// the notification name it posts.
    /// </summary>
    bool mFocusState = false;
    public bool FocusState
    {
        set
        {
            mFocusState = value;
        }

        get
        {
            return mFocusState;
        }
    }

    /// <summary>
    /// Id of the repeating refresh timer, with 0 meaning none is registered; CreateTimer and
    /// ReleaseTimer keep to this rule.
    /// </summary>
    private int mTimerID = 0;
    public BiJiModule()
    {
        AutoRegisterToModuleManager = true;

    }
    PlayerData mPlayerData = null;
    /// <summary>
    /// Registers the network callbacks and the focus listener. mPlayerData is cached here and read
    /// by later handlers, so those handlers rely on OnLoad having run.
    /// </summary>
    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule(typeof(PlayerData)) as PlayerData;
        NetManager.GetInstance().AddCallback("CC_GI", RecvRoomData);
        NetManager.GetInstance().AddCallback("CC_SR", RecvUserReady);
        NetManager.GetInstance().AddCallback("CC_CR", RecvUserCancelReady);
        NetManager.GetInstance().AddCallback("CC_BLC", RevcRefreshGameInfo);
        
        NetManager.GetInstance().AddCallback("GDY_RA", RevcUserAction);
        NetManager.GetInstance().AddCallback("CC_RS", RevcUserOffLine);
        NetManager.GetInstance().AddCallback("CC_SD", RevcShowDown);
        NetManager.GetInstance().AddCallback("CC_GO", RevcUserOG);
        NetManager.GetInstance().AddCallback("CC_SC", RevcSubmited);
        NetManager.GetInstance().AddCallback("CC_PLGLS", RevcRoomUserInFo);

        NetManager.GetInstance().AddCallback("CC_GUCD", RevcUserGiveUpCard);

        NetManager.GetInstance().AddCallback("RN", RevcGPSInfo);
        MessageController.Instance.AddNotification("MJ_GAME_FOCUS", NotifyFocusState);




        base.OnLoad();
    }
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("MJ_GAME_FOCUS", NotifyFocusState);




        base.OnRelease();
    }

    /// <summary>
    /// Does nothing unless PlayerData is cached and IsNiuNiuGameIng holds. Each call sends a CC_BLC
    /// request, but CreateTimer adds a timer only once, so the timer's own MJ_GAME_FOCUS posts
    /// repeat the request without stacking timers.
    /// </summary>
    private void NotifyFocusState(Notification nitify)
    {
        if (mPlayerData == null)
        {
            return;
        }
        if (!mPlayerData.IsNiuNiuGameIng())
        {
            return;
        }

        SendRequestRoomInfo();

        FocusState = true;

        CreateTimer();
    }

    /// <summary>
    /// 查牌
    /// </summary>
    public void SendCheckCard()
    {
        NetManager.GetInstance().SendMsgToServer("CC_BLC");
    }
    /// <summary>
    /// 发送准备状态
    /// </summary>
    public void SendUserReady()
    {
        NetManager.GetInstance().SendMsgToServer("CC_SR");
    }

    /// <summary>
    /// 断线重连发送准备状态
    /// </summary>
    public void SendContinueGame()
    {
        MsgString data = new MsgString();
        data.str = BiJiGlobal.RunFastRoom;
        NetManager.GetInstance().SendMsgToServer("CC_CG",data);
        
    }


    /// <summary>
    /// Posts ZHUAN_JU_HUA with 5 and then sends the same CC_BLC request as SendCheckCard. CC_BLC
    /// messages from the server are handled by RevcRefreshGameInfo.
    /// </summary>
    public void SendRequestRoomInfo()
    {
        GameDebug.LogR("请求断线重连的数据.");
        Notification notifi = new Notification("ZHUAN_JU_HUA", this,5);
        notifi.Send();
        NetManager.GetInstance().SendMsgToServer("CC_BLC");

    }

    /// <summary>
    /// 发送取消准备的信息到服务器
    /// </summary>
    public void SendUserCancelReady()
    {
        NetManager.GetInstance().SendMsgToServer("CC_CR");
    }

    /// <summary>
    /// Sends CC_GUC with a MsgBool whose value is always true.
    /// </summary>
    public void SendGiveUpCard()
    {
        SolnoVia.MsgBool data = new MsgBool();
        data.val = true;
        NetManager.GetInstance().SendMsgToServer("CC_GUC",data);
        
    }

    //CC_GUCD
    void RevcUserGiveUpCard(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgCCGiveUpCardData)) as MsgCCGiveUpCardData;
        Notification notifi = new Notification("BJ_GUI_ROOMUSERGIVEUPCARD ",this,data);
        notifi.Send();
    }

    /// <summary>
    /// Handles CC_GI. When a current scene exists and the player is not yet GameIn, it creates the
    /// BiJiGame scene. Otherwise, including when there is no current scene, it posts the data as
    /// CC_BLC while FocusState is set and as CC_GI when it is not. It then starts GPS when
    /// BiJiToolsList exists and its startGame flag is false.
    /// </summary>
    void RecvRoomData(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgCCRoomInfo)) as MsgCCRoomInfo;
        RunFastRoomData = data;
        //进入桌子
        if (Game.Instance.CurScene != null && !mPlayerData.GameIn)
        {
            Game.Instance.CreateScene("BiJiGame", typeof(BiJi.BiJiGameScene), null);
        }
        else
        {
            Notification notifi = new Notification(FocusState ? "CC_BLC" : "CC_GI", this, data);
            notifi.Send();
        }
        LocationModule mLocationManage = ModuleManager.Instance.GetModule<LocationModule>();
        if (BiJi.BiJiToolsList.Instance != null && !BiJi.BiJiToolsList.Instance.startGame)
        {
            mLocationManage.StartGPS();
        }

    }

    /// <summary>
    /// Ignored outside a BiJiGameScene. Otherwise it appends the received log entries to
    /// PlayerGameLog and posts a refresh notification with no payload, leaving listeners to read
    /// the list.
    /// </summary>
    void RevcRoomUserInFo(Message msg)
    {
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgCCPlayerAllGameLog)) as MsgCCPlayerAllGameLog;
        mPlayerGameLog.AddRange(data.play_game_log);
        Notification notifi = new Notification("BJ_GUI_REFRESH_ROOMUSERINFO", this,null);
        notifi.Send();
    }

    /// <summary>
    /// Clears PlayerGameLog right after sending the request, so entries from earlier messages are
    /// dropped.
    /// </summary>
    public void SendBiJiRoomUserInFo()
    {
        NetManager.GetInstance().SendMsgToServer("CC_PLGLC");
        mPlayerGameLog.Clear();
    }

    /// <summary>
    /// Ignored outside a BiJiGameScene; the action payload is re-posted under the same GDY_RA name.
    /// </summary>
    void RevcUserAction(Message msg)
    {
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgGDYPoskerActon)) as MsgGDYPoskerActon;
        Notification notifi = new Notification("GDY_RA", this,data);
        notifi.Send();
    }

    /// <summary>
    /// 用户下线状态
    /// </summary>
    /// <param name="msg"></param>
    void RevcUserOffLine(Message msg)
    {
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgRoleStateCount)) as MsgRoleStateCount;
        Notification notifi = new Notification("CC_RS", this, data);
        notifi.Send();
    }
    /// <summary>
    /// 用户收到过度协议
    /// </summary>
    void RevcShowDown(Message msg)
    {
        // Unlike the table handlers, show-down and game-over payloads are forwarded in any scene.
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgCCRoomShowDown)) as MsgCCRoomShowDown;
        Notification notifi = new Notification("CC_SD", this, data);
        notifi.Send();
    }
    /// <summary>
    /// 用户收到游戏过度协议
    /// </summary>
    /// <param name="msg"></param>
    void RevcUserOG(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgCCRoomGameOver)) as MsgCCRoomGameOver;
        Notification notifi = new Notification("CC_GO", this, data);
        notifi.Send();
    }

    /// <summary>
    /// 服务器发送准备信息
    /// </summary>
    /// <param name="msg"></param>
    void RecvUserReady(Message msg)
    {
        // Ready and cancel-ready messages carry a MsgInt and are forwarded only inside a
        // BiJiGameScene.
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        Notification notifi = new Notification("CC_SR", this, data);
        notifi.Send();
    }

    /// <summary>
    /// 接收服务器发送取消的准备信息
    /// </summary>
    /// <param name="msg"></param>
    void RecvUserCancelReady(Message msg)
    {
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        Notification notifi = new Notification("CC_CR", this, data);
        notifi.Send();
    }

    /// <summary>
    /// Handles CC_BLC. It stores the room info and calls CloseState first, which ends focus
    /// polling. Then, like RecvRoomData, it creates the scene when one exists and the player is not
    /// GameIn; otherwise it always posts CC_BLC.
    /// </summary>
    void RevcRefreshGameInfo(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        var data = Game.Serial.Deserialize(stream, null, typeof(SolnoVia.MsgCCRoomInfo)) as SolnoVia.MsgCCRoomInfo;
        RunFastRoomData = data;
        CloseState();
        //进入桌子
        if (Game.Instance.CurScene != null && !mPlayerData.GameIn)
        {
            Game.Instance.CreateScene("BiJiGame", typeof(BiJi.BiJiGameScene), null);
        }
        else
        {
            Notification notifi = new Notification("CC_BLC", this, data);
            notifi.Send();
        }
        

    }
    /// <summary>
    /// Returns early while a timer is held, so repeated focus events keep a single timer.
    /// </summary>
    private void CreateTimer()
    {
        if (mTimerID != 0)
        {
            return;
        }
        mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RunFastTimerRefresh, 3, true);
    }

    /// <summary>
    /// Removes the timer and resets the id to 0, so a later CreateTimer can register a new one.
    /// </summary>
    private void ReleaseTimer()
    {
        if (mTimerID == 0)
        {
            return;
        }
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
        mTimerID = 0;
    }

    /// <summary>
    /// Ends focus polling. When no timer is held, ReleaseTimer returns early on 0, so the call only
    /// clears the flag and closes ChrysanthemumGUI.
    /// </summary>
    public void CloseState()
    {
        FocusState = false;
        ReleaseTimer();
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
    }

    /// <summary>
    /// Posts MJ_GAME_FOCUS, the name NotifyFocusState listens for, so each tick repeats the refresh
    /// request.
    /// </summary>
    void RunFastTimerRefresh()
    {
        Notification notifi = new Notification("MJ_GAME_FOCUS", this, null);
        notifi.Send();
    }

    public void SendBiJiOutPour(int num)
    {
        SolnoVia.MsgNNRCOutPour mNNRCOutPour= new MsgNNRCOutPour();
        mNNRCOutPour.outpour = (uint)num;
        mNNRCOutPour.action_id = mPlayerData.PID;
    }

    /// <summary>
    /// Ignored outside a BiJiGameScene, or when the payload does not deserialize as
    /// MsgCCClientCardData. The player's own submission is posted as BJ_SM and anyone else's as
    /// BJ_OTSM, told apart by comparing role_id with the local PID.
    /// </summary>
    void RevcSubmited(Message msg)
    {
        BiJi.BiJiGameScene lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        var stream = new MemoryStream(msg.ReadBytes());
        MsgCCClientCardData lMsgCCClientCardData = Game.Serial.Deserialize(stream, null, typeof(MsgCCClientCardData)) as MsgCCClientCardData;
        if (lMsgCCClientCardData == null)
        {
            return;
        }
        if (lMsgCCClientCardData.role_id == mPlayerData.PID)
        {
            Notification notifi = new Notification("BJ_SM", this, lMsgCCClientCardData);
            notifi.Send();
        }
        else
        {

            Notification notifi = new Notification("BJ_OTSM", this, lMsgCCClientCardData);
            notifi.Send();
        }
    }

    /// <summary>
    /// 发送我的三墩牌
    /// </summary>
    /// <param name="data"></param>
    public void SendBiJiSubmitCard(SolnoVia.MsgCCClientCardData data)
    {
        if (data==null)
        {
            return;
        }
        SolnoVia.MsgCCClientCardData lMsgCCClientCardData = data;
        NetManager.GetInstance().SendMsgToServer("CC_SC", lMsgCCClientCardData);
    }

    /// <summary>
    /// Reads a MsgPrizePool, treats its prize_pool as a player id and its room_type as text, and
    /// copies that text into dynamic_msg of every role in the scene with that id. The loop does not
    /// stop at the first match. Outside a BiJiGameScene the message is ignored after it is
    /// deserialized.
    /// </summary>
    void RevcGPSInfo(Message msg)
    {
        var mStream = new MemoryStream(msg.ReadBytes());
        var lMsgPrizePool = Game.Serial.Deserialize(mStream, null, typeof(MsgPrizePool)) as MsgPrizePool;
        ulong pid = lMsgPrizePool.prize_pool;
        string roomtype = lMsgPrizePool.room_type;
        BiJi.BiJiGameScene mBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (mBiJiGameScene == null)
        {
            return;
        }
        for (int i = 0; i < mBiJiGameScene.CurrRoleList.Count; i++)
        {
            if (mBiJiGameScene.CurrRoleList[i].PlayerInfo.pid == pid)
            {
                mBiJiGameScene.CurrRoleList[i].PlayerInfo.dynamic_msg = roomtype;
            }
        }
    }
}



/// <summary>
/// 创建房间
/// </summary>
public class BiJiPrivateRoomModule : PrivateRoomModule
{
    private BackPackModule mBackPackModule = null;

    /// <summary>
    /// Consume id sent with each create request and saved with the room settings.
    /// </summary>
    private int mConsumeID = 1080;
    public int ConsumeID
    {
        set
        {
            mConsumeID = value;
        }
        get
        {
            return mConsumeID;
        }
    }
    /// <summary>
    /// Score for the create request, set only through ChangeFlowerNumber; ResetData leaves it
    /// unchanged.
    /// </summary>
    uint mScore = 0;
    bool mAAPay = false;
    public bool AAPay
    {
        set
        {
            mAAPay = value;
        }
        get
        {
            return mAAPay;
        }
    }

    /// <summary>
    /// Rule, QiPai, Multiple, SpecialWanfa and SetTime are option indexes that RunFast_CreateRoom
    /// turns into values through ChangeOtherKind. All start at 1, and ResetData restores that
    /// value.
    /// </summary>
    int mRule = 1;
    public int Rule
    {
        set
        {
            mRule = value;
        }
        get
        {
            return mRule;
        }
    }
    int mQipai = 1;
    public int QiPai
    {
        set
        {
            mQipai = value;
        }
        get
        {
            return mQipai;
        }
    }

    int multiple = 1;
    public int Multiple
    {
        set
        {
            multiple = value;
        }
        get
        {
            return multiple;
        }
    }

    int mSpecialWanfa = 1;
    public int SpecialWanfa
    {
        set
        {
            mSpecialWanfa = value;
        }
        get
        {
            return mSpecialWanfa;
        }
    }

    /// <summary>
    /// Shunqing and Sanqing become bits 1 and 2 of one combined entry in the create request.
    /// </summary>
    bool mShunqing = true;
    public bool Shunqing
    {
        set
        {
            mShunqing = value;
        }
        get
        {
            return mShunqing;
        }
    }

    bool mSanqing = true;
    public bool Sanqing
    {
        set
        {
            mSanqing = value;
        }
        get
        {
            return mSanqing;
        }
    }

    /// <summary>
    /// Sent as flag 1 when true and as flag 2 when false.
    /// </summary>
    bool ipControl = true;
    public bool IpControl
    {
        set
        {
            ipControl = value;
        }
        get
        {
            return ipControl;
        }
    }

    /// <summary>
    /// Decides which special_kind bit the create request gets and whether RunFast_CreateRoom saves
    /// the settings locally.
    /// </summary>
    bool mSelfOpen = true;
    public bool SelfOpen
    {
        set
        {
            mSelfOpen = value;
        }
        get
        {
            return mSelfOpen;
        }
    }

    int mSetTime = 1;
    public int SetTime
    {
        set
        {
            mSetTime = value;
        }
        get
        {
            return mSetTime;
        }
    }
    public BiJiPrivateRoomModule()
    {
        AutoRegisterToModuleManager = true;

    }

    protected override void OnLoad()
    {
        mBackPackModule = ModuleManager.Instance.GetModule(typeof(BackPackModule)) as BackPackModule;
        NetManager.GetInstance().AddCallback("CC_NRE", RevcNRERelieveRoom);
        NetManager.GetInstance().AddCallback("CC_ORE", RevcORERelieveRoom);
        base.OnLoad();
    }
    protected override void OnRelease()
    {


        base.OnRelease();
    }

    /// <summary>
    /// Casts to uint, so a negative number wraps to a large value.
    /// </summary>
    public void ChangeFlowerNumber(int number)
    {
        mScore = (uint)number;
    }


    /// <summary>
    /// RF_跑得快
    /// EL_红中赖子
    /// </summary>
    public void RunFast_CreateRoom()
    {
        // Stops when CreatePrivateRoomLimit returns false, before anything is sent or any window
        // changes.
        if (!CreatePrivateRoomLimit())
        {
            return;
        }
        // room_type is the inherited RoomType, which ResetData sets.
        SolnoVia.MsgCreatePrivateRoom lMessage = new MsgCreatePrivateRoom();
        lMessage.consume_id = (uint)mConsumeID;
        lMessage.room_type = RoomType;
        lMessage.score = mScore;

        // Seven MsgOtherInfo entries follow in a fixed order: rule, QiPai, Multiple, SpecialWanfa,
        // the Shunqing and Sanqing flags, SetTime and IP control. Changing the order changes the
        // list the server receives. For example, QiPai 3 becomes info 4 through ChangeOtherKind.
        SolnoVia.MsgOtherInfo Rule = new MsgOtherInfo();
        Rule.info = ChangeOtherKind(mRule, Rule.info);
        lMessage.other_info_kind.Add(Rule);

        SolnoVia.MsgOtherInfo qp = new MsgOtherInfo();
        qp.info = ChangeOtherKind(mQipai, qp.info);
        lMessage.other_info_kind.Add(qp);

        SolnoVia.MsgOtherInfo Multiple = new MsgOtherInfo();
        Multiple.info = ChangeOtherKind(multiple, Multiple.info);
        lMessage.other_info_kind.Add(Multiple);

        SolnoVia.MsgOtherInfo SpecialWanfa = new MsgOtherInfo();
        SpecialWanfa.info = ChangeOtherKind(mSpecialWanfa, SpecialWanfa.info);
        lMessage.other_info_kind.Add(SpecialWanfa);

        // Starts from the entry's own info and ORs in 1 for Shunqing and 2 for Sanqing. With both
        // options on, the value is 3 when info starts at 0; with neither on, info is left
        // unchanged.
        SolnoVia.MsgOtherInfo sp = new MsgOtherInfo();
        if (mShunqing)
        {
            sp.info = ChangeSpecialKind(1, sp.info);
        }
        if (mSanqing)
        {
            sp.info = ChangeSpecialKind(2, sp.info);
        }
        lMessage.other_info_kind.Add(sp);

        SolnoVia.MsgOtherInfo n = new MsgOtherInfo();
        n.info = ChangeOtherKind(mSetTime, n.info);
        lMessage.other_info_kind.Add(n);

        SolnoVia.MsgOtherInfo ipc = new MsgOtherInfo();
        if (ipControl)
        {
            ipc.info = ChangeSpecialKind(1, ipc.info);
        }
        else
        {
            ipc.info = ChangeSpecialKind(2, ipc.info);
        }
        lMessage.other_info_kind.Add(ipc);

        // With SelfOpen set, AAPay ORs in 8192 and otherwise adds nothing. Without SelfOpen, 65536
        // is ORed in whatever AAPay says.
        if (SelfOpen)
        {
            if (mAAPay)
            {
                lMessage.special_kind |= 8192;
            }
        }
        else
        {
            lMessage.special_kind |= 65536;
        }

        // After sending PCM it swaps the create window for ChrysanthemumGUI and posts the
        // count-down notification with 5. Settings are saved only when SelfOpen is set.
        NetManager.GetInstance().SendMsgToServer("PCM", lMessage);
        UIManager.GetInstance().CloseUI(EnumUIType.CreateMahJongPrivateRoomGUI);
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        Notification notifi = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, 5);
        notifi.Send();
        if (SelfOpen)
        {
            SetCreatRoomTab();
        }
    }
    /// <summary>
    /// 保存本地创建房间
    /// </summary>
    public void SetCreatRoomTab()
    {
        // Copies the settings into the shared create-room table, storing Rule as GameType and
        // SpecialWanfa as PaiXu, then writes it out through SaveCreatRoomState.
        db.UnityDBCS.GetInstance().GetCreatRoomTable().AAPay = AAPay;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().ConsumID = ConsumeID;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().GameType = Rule;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().QiPai = QiPai;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().Multiple = multiple;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().PaiXu = SpecialWanfa;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().ShunQing = Shunqing;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().SanQing = Sanqing;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().IpControl = IpControl;
        SaveCreatRoomState();
    }

    public void SaveCreatRoomState()
    {
        // Stamps the table with the local player's PID before saving it.
        PlayerData PlayerInfo = ModuleManager.Instance.GetModule(typeof(PlayerData)) as PlayerData;
        db.UnityDBCS.GetInstance().GetCreatRoomTable().ID = PlayerInfo.PID;
        db.UnityDBCS.GetInstance().OnSaveCreatRoomTable();
    }

    /// <summary>
    /// 玩法
    /// </summary>
    public void ResetData()
    {
        // Restores the room type and option defaults; ConsumeID, AAPay and the score keep their
        // current values.
        RoomType = "RF_BJ";
        mRule = 1;
        mQipai = 1;
        multiple = 1;
        mSpecialWanfa = 1;
        mShunqing = true;
        mSanqing = true;
        SelfOpen = true;
        ipControl = true;
        mSetTime = 1;

    }
    /// <summary>
    /// RF_跑得快
    /// EL_红中赖子
    /// </summary>
    public void JoinPrivateRoom(int RoomNumber)
    {
        // The room number is cast from int to ulong. After sending the request with the app name,
        // it opens ChrysanthemumGUI and posts the same count-down as room creation.
        SolnoVia.MsgEnterPrivateRoom lMessage = new MsgEnterPrivateRoom();
        lMessage.room_id = (ulong)RoomNumber;
        lMessage.app_name = Game.Instance.GetAPPName();

        NetManager.GetInstance().SendMsgToServer("EPR", lMessage);
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        Notification notifi = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, 5);
        notifi.Send();
    }

    /// <summary>
    /// 请求解散房间
    /// </summary>
    public void SendRequestRelieveRoom(bool IsRelieve)
    {
        // Sends CC_RE with the caller's choice as a MsgBool. The server's CC_NRE and CC_ORE
        // messages are handled by the two methods below.
        SolnoVia.MsgBool lMessage = new MsgBool();
        lMessage.val = IsRelieve;
        NetManager.GetInstance().SendMsgToServer("CC_RE", lMessage);
    }

    //接收请求解散信息
    void RevcNRERelieveRoom(Message msg)
    {
        // Re-posts the MsgInt payload under the same CC_NRE name.
        var mStream = new MemoryStream(msg.ReadBytes());
        var lMsgInt = Game.Serial.Deserialize(mStream, null, typeof(MsgInt)) as MsgInt;
        Notification notifi = new Notification("CC_NRE", this, lMsgInt);
        notifi.Send();
    }

    //接收请求解散信息
    void RevcORERelieveRoom(Message msg)
    {
        // Re-posts the MsgRoleStateCount payload under the same CC_ORE name.
        var mStream = new MemoryStream(msg.ReadBytes());
        var lMsgRoleStateCount = Game.Serial.Deserialize(mStream, null, typeof(MsgRoleStateCount)) as MsgRoleStateCount;
        Notification notifi = new Notification("CC_ORE", this, lMsgRoleStateCount);
        notifi.Send();
    }

    /// <summary>
    /// Returns false, without any message, when ClientConfig has no private-room data.
    /// </summary>
    private bool CreatePrivateRoomLimit()
    {
        int mConsumeCards = GameCreateRoomCost.Instance.GetCreatePrivateRoomCard((uint)ConsumeID);
        PrivateRoomData privateData = ClientConfig.Instance.GetPrivateRoomData();
        if (privateData == null)
        {
            return false;
        }
        int mRoomCardNumber = 10000;
        if (mRoomCardNumber < 0)
        {
            //房卡不足
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(186));
            UIManager.GetInstance().OpenUI(EnumUIType.BuyRoomCardGUI);
            return false;
        }
        return true;
    }

    //转换游戏类型
    public uint ChangeOtherKind(int num, uint kind)
    {

        // Maps indexes 0 to 5 onto 0, 1, 2, 4, 8 and 16, replacing kind outright; any other index
        // returns kind unchanged. For example, index 4 gives 8.
        switch (num)
        {
            case 0: //经典两道
                kind = 0;
                break;

            case 1://闷海
                kind = 1;
                break;

            case 2: //翻15
                kind = 2;
                break;

            case 3: //翻10
                kind = 4;
                break;

            case 4: //翻5
                kind = 8;
                break;

            case 5: //翻3
                kind = 16;
                break;

            default:
                break;
        }
        return kind;
    }
    //特殊玩法
    public uint ChangeSpecialKind(int num, uint kind)
    {

        // Adds one bit to kind without clearing the others: index n from 1 to 10 ORs in 1 shifted
        // left by n - 1, so 5 adds 16 and 10 adds 512. Index 0 and any out-of-range index leave
        // kind unchanged.
        switch (num)
        {
            case 0:
                break;

            case 1://顺庆
                kind |= 1;
                break;

            case 2: //三清
                kind |= 2;
                break;

            case 3:
                kind |= 4;
                break;

            case 4:
                kind |= 8;
                break;

            case 5:
                kind |= 16;
                break;

            case 6:
                kind |= 32;
                break;

            case 7:
                kind |= 64;
                break;

            case 8:
                kind |= 128;
                break;

            case 9:
                kind |= 256;
                break;

            case 10:
                kind |= 512;
                break;
            default:
                break;
        }
        return kind;
    }

}
