/*
 * Connects the mahjong network protocol to the game scene. OnLoad registers one handler per server
 * message code. Each handler decodes its payload with Game.Serial into a message type and sends it
 * back out as a Notification, usually under the same code, but only while the current scene is a
 * MahJongGameScenes. Outgoing actions go to the server as a code plus an optional message body,
 * and out-card and operate requests are throttled to one per 300 ms each. A reconnect cycle begins
 * when "MJ_GAME_FOCUS" arrives during a game: it requests room data, sets FocusState and starts a
 * timer whose callback raises "MJ_GAME_FOCUS" again. The cycle ends when a room-info or refresh
 * message stores the new room snapshot and calls CloseState.
 */
using UnityEngine;
using Net;
using GAMETimer;
using Global;
using MahJong;
using System.IO;
using ProtoBuf;
using System;
using SolnoVia;


public class MahJongModule : BaseObject
{    
    /// <summary>
    /// Latest room snapshot. It is null until the first "MJ_GI" or "MJ_RG" message, and each one
    /// replaces it.
    /// </summary>
    SolnoVia.MsgMahJongRoom mMahJongRoomData = null;
    /// <summary>
    /// Zero means no timer is running. CreateTimer and ReleaseTimer use this as the sentinel, so it
    /// must be reset to 0 after removal.
    /// </summary>
    int mTimerID = 0;
	/// <summary>
	/// Starts at int.MinValue so the first out-card difference is far above 300. For example,
	/// TickCount 1000 gives a wrapped difference of -2147482648, whose absolute value passes the
	/// check.
	/// </summary>
	int mOutCardLastTime = int.MinValue;    // 上次出牌时间
	int mOperateLastTime = int.MinValue;     // 上次操作时间
	/// <summary>
	/// True while the reconnect cycle is running. CloseState sets it back to false.
	/// </summary>
	bool mFocusState = false;
	/// <summary>
	/// Fetched in OnLoad. NotifyFocusState uses it to decide whether a game is in progress, and
	/// RevcRoomInfo reads GameIn from it.
	/// </summary>
	PlayerData mPlayerData     = null;
	HallModule mHallModule = null;
	public MahJongModule()
    {
        AutoRegisterToModuleManager = true;
    }
    
    public SolnoVia.MsgMahJongRoom MahJongRoomData
    {
        get
        {
            return mMahJongRoomData;
        }
        set
        {
            mMahJongRoomData = value;
        }
    }
	
	public bool FocusState
	{
		get
		{
			return mFocusState;
		}
		set
		{
			mFocusState	= value;
		}
	}
    
    /// <summary>
    /// Each code here must match what the server sends. The handler named beside it decodes the
    /// body and, in most cases, re-raises it under the same code.
    /// </summary>
    protected override  void OnLoad()
    {
		NetManager.GetInstance().AddCallback("MJ_GI", RevcRoomInfo);
		NetManager.GetInstance().AddCallback("MJ_SR", RevcUserReady);
		NetManager.GetInstance().AddCallback("MJ_CR", RevcUserCancel);
		NetManager.GetInstance().AddCallback("MJ_BK", RevcBankerDice);	
		NetManager.GetInstance().AddCallback("MJ_RA", RevcActionUser);
		NetManager.GetInstance().AddCallback("MJ_OC", RevcOutCard);
		NetManager.GetInstance().AddCallback("MJ_UP", RevcUserChoice);
		NetManager.GetInstance().AddCallback("MJ_BC", RevcGangCard);
		NetManager.GetInstance().AddCallback("MJ_TC", RevcTouchCard);
		NetManager.GetInstance().AddCallback("MJ_SD", RevcShowDown);
        NetManager.GetInstance().AddCallback("MJ_ST", RevcStateTime);
        NetManager.GetInstance().AddCallback("MJ_RC", RevcRefreshChoice);
        NetManager.GetInstance().AddCallback("MJ_RM", RevcGangMoney);
		NetManager.GetInstance().AddCallback("MJ_MF", RevcMendHandFlower);
        NetManager.GetInstance().AddCallback("MJ_LN", RevcUserListen);
		NetManager.GetInstance().AddCallback("MJ_RG", RevcRefreshGameInfo);
		NetManager.GetInstance().AddCallback("MJ_RS", RevcOfflineeState);
	    // This notification drives the reconnect cycle: it comes from outside and also from
	    // TimerRefresh on every tick.
	    MessageController.Instance.AddNotification("MJ_GAME_FOCUS", NotifyFocusState);
		mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
		mHallModule = ModuleManager.Instance.GetModule<HallModule>();
		base.OnLoad();
    }

    protected override void OnRelease()
    {
		MessageController.Instance.RemoveNotification("MJ_GAME_FOCUS", NotifyFocusState);
        base.OnRelease();
    }
    /// <summary>
    /// Runs only while the player is in a mahjong game. It re-requests room data and makes sure the
    /// timer exists, and CreateTimer does nothing if the timer already exists. So each repeat tick
    /// sends one more "MJ_RG" request until a room message calls CloseState.
    /// </summary>
    void NotifyFocusState(Notification nitify)
    {
        if (mPlayerData == null)
        {
            return ;
        }
        if (!mPlayerData.IsMahJongGameIng()) 
        {
            return;
        }
		SendGameRoomData();
        FocusState			= true;
        CreateTimer();
        GameDebug.Log("开始重连服务器....NotifyFocusState ");
    }
    #region SEND 客户端消息
    /************************************************************************/
    /* 麻将向大厅发消息                                                      */
    /************************************************************************/

    // 用户准备
    public void SendUserReady()
    {
        NetManager.GetInstance().SendMsgToServer("MJ_SR");
    }

    // 用户取消准备
    public void SendUserCancel()
    {
        NetManager.GetInstance().SendMsgToServer("MJ_CR");
    }

    //继续游戏
    public void SendContinueGame()
    {
         // Raises "ZHUAN_JU_HUA" locally with the argument 5, then sends "MJ_CG" carrying the room
         // string from MahJongGlobal.MahjongRoom.
         Notification notification = new Notification("ZHUAN_JU_HUA", this, 5);
         notification.Send();
         MsgString msg = new MsgString();
         msg.str = MahJongGlobal.MahjongRoom;
         NetManager.GetInstance().SendMsgToServer("MJ_CG", msg);
    }

    // 出牌
    public void SendOutCard(uint Card, int CardIndex, int CardCount)
    {
		// TickCount is in milliseconds. A call within 300 ms of the last accepted one is dropped,
		// e.g. last 1000 and now 1200 returns, now 1400 proceeds. The timestamp is updated before
		// the scene checks, so a call rejected later still opens a new 300 ms window.
		int curTime	= System.Environment.TickCount;
		if(Mathf.Abs(curTime - mOutCardLastTime) < 300)
		{
			return;
		}
        mOutCardLastTime = curTime;
		 
		MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;
		if(mahJongGameScenes == null)
			return;
		
		// Looks up the player for the scene's current action user. If there is none, nothing is
		// sent.
		MahJongPlayer mahJongPlayer = mahJongGameScenes.GetRolePlayer(mahJongGameScenes.CurrActionUser);
		if(mahJongPlayer == null)
			return ;
        MsgOutCard mMsgOutCard = new MsgOutCard();
        mMsgOutCard.card = Card;
        mMsgOutCard.index = CardIndex;

		// A card equal to GetHuiErCard() is not sent to the server here. Instead "MJ_SW_GBL" is
		// raised with the prepared MsgOutCard, and only other cards raise "MJ_DE_GBL" and send
		// "MJ_OC".
		if(mahJongGameScenes.GetHuiErCard().Equals(Card))
		{
            Notification notification1 = new Notification("MJ_SW_GBL", this, mMsgOutCard);
        	notification1.Send();
			return;
		}
		
		Notification notification = new Notification("MJ_DE_GBL", this, null);
        notification.Send();
        NetManager.GetInstance().SendMsgToServer("MJ_OC", mMsgOutCard);
    }

    //用户操作
    public void SendUserOperate(SolnoVia.TMahJongASK WIK, uint Card)
    {
		// Same 300 ms throttle as SendOutCard, but with its own timestamp, so an out-card and an
		// operate request never block each other.
		int curTime	= System.Environment.TickCount;
		if(Mathf.Abs(curTime - mOperateLastTime) < 300)
			return;
		mOperateLastTime = curTime;

        MsgUserOperate mMsgUserOperate = new MsgUserOperate();
        // The operation enum goes on the wire as its uint value inside MsgUserOperate, sent under
        // "MJ_SP".
        mMsgUserOperate.wik = (uint)WIK;
        mMsgUserOperate.card = Card;
        NetManager.GetInstance().SendMsgToServer("MJ_SP", mMsgUserOperate);
    }

    //请求游戏房间数据
    public void SendGameRoomData()
    {
        // Called on every reconnect tick. It raises "ZHUAN_JU_HUA" locally with 5 and asks the
        // server to answer with "MJ_RG".
        Notification notification = new Notification("ZHUAN_JU_HUA", this, 5);
        notification.Send();
        NetManager.GetInstance().SendMsgToServer("MJ_RG");
    }

    //押底金额
    public void SendCathecticValue(uint unValue)
    {
        MsgInt mMsgInt = new MsgInt();
        mMsgInt.value = unValue;
    }

    #endregion

    #region REVC 接受服务器消息
    /************************************************************************/
    /* 麻将处理服务器来的消息                                                  */
    /************************************************************************/

    void RevcRoomInfo(Message msg)
    {
		// The room snapshot is stored before any scene work, so it is already in MahJongRoomData
		// when a new scene is created. CloseState then ends any reconnect cycle.
		MemoryStream stream = new MemoryStream(msg.ReadBytes());
        SolnoVia.MsgMahJongRoom m_MsgMahJongRoom = Game.Serial.Deserialize(stream, null, typeof(SolnoVia.MsgMahJongRoom)) as SolnoVia.MsgMahJongRoom;
        //进入游戏房间
       
		MahJongRoomData = m_MsgMahJongRoom;
		CloseState();
		// A new MahJongGameScenes ("TestGame") is created only when a scene exists and the player
		// is not yet marked GameIn. Otherwise the already-running scene gets the room data through
		// a notification.
		if(Game.Instance.CurScene!= null && !mPlayerData.GameIn)
		{
			AudioManager.Instance.StopBackgroundAudio();
			Game.Instance.CreateScene("TestGame", typeof(MahJongGameScenes), null) ;
        }
        else
        {
            Notification notification = new Notification(FocusState ? "MJ_RG" : "MJ_GI", this, m_MsgMahJongRoom);
            notification.Send();
        }
      
		
		

    }
    

    //收到摇色子信息
    void RevcBankerDice(Message msg)
    {
        GameDebug.Log("收到摇色子消息.......");
        // Each handler below follows the same pattern. If the current scene is not a
        // MahJongGameScenes, the message is dropped without reading its body. Otherwise the body
        // is decoded into the handler's type and re-raised as a notification.
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;

        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgBones m_MsgBones = Game.Serial.Deserialize(stream, null, typeof(MsgBones)) as MsgBones;
        Notification notification = new Notification("MJ_BK", this, m_MsgBones);
        notification.Send();
    }
    // 收到发财神骰子
    void RevcMoundDice(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgBones m_MsgBones = Game.Serial.Deserialize(stream, null, typeof(MsgBones)) as MsgBones;
    }

    // 出牌或者摸牌
    void RevcActionUser(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;


        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgUserAction m_MsgUserAction = Game.Serial.Deserialize(stream, null, typeof(MsgUserAction)) as MsgUserAction;
        Notification notification = new Notification("MJ_RA", this, m_MsgUserAction);
        notification.Send();
    }


    void RevcOutCard(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;


        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgOutCard m_MsgOutCard = Game.Serial.Deserialize(stream, null, typeof(MsgOutCard)) as MsgOutCard;
        Notification notification = new Notification("MJ_OC", this, m_MsgOutCard);
        notification.Send();
    }

    // 用户操作提示
    void RevcUserChoice(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;

        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgUserPower m_MsgUserPower = Game.Serial.Deserialize(stream, null, typeof(MsgUserPower)) as MsgUserPower;
        Notification notification = new Notification("MJ_UP", this, m_MsgUserPower);
        notification.Send();
    }

    // 收到开杠
    void RevcGangCard(Message msg)
    {
        // Gang and touch messages both decode as MsgWeaveCard and differ only in the notification
        // code, "MJ_BC" or "MJ_TC".
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;

        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgWeaveCard m_MsgWeaveCard = Game.Serial.Deserialize(stream, null, typeof(MsgWeaveCard)) as MsgWeaveCard;
        Notification notification = new Notification("MJ_BC", this, m_MsgWeaveCard);
        notification.Send();
    }
    void RevcTouchCard(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgWeaveCard m_MsgWeaveCard = Game.Serial.Deserialize(stream, null, typeof(MsgWeaveCard)) as MsgWeaveCard;
        Notification notification = new Notification("MJ_TC", this, m_MsgWeaveCard);
        notification.Send();
    }
    void RevcShowDown(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgShowDownCount m_MsgShowDownCount = Game.Serial.Deserialize(stream, null, typeof(MsgShowDownCount)) as MsgShowDownCount;
        Notification notification = new Notification("MJ_SD", this, m_MsgShowDownCount);
        notification.Send();

    }
    //收到状态时间
    void RevcStateTime(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // The state-time message reuses the MsgUserAction layout and is forwarded as "MJ_ST".
        MsgUserAction m_MsgUserAction = Game.Serial.Deserialize(stream, null, typeof(MsgUserAction)) as MsgUserAction;
        Notification notification = new Notification("MJ_ST", this, m_MsgUserAction);
        notification.Send();
    }
    //收到刷新可操作提示
    void RevcRefreshChoice(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // Decodes the same MsgUserOperate type that SendUserOperate sends, and forwards it as
        // "MJ_RC".
        MsgUserOperate m_MsgUserOperate = Game.Serial.Deserialize(stream, null, typeof(MsgUserOperate)) as MsgUserOperate;
        Notification notification = new Notification("MJ_RC", this, m_MsgUserOperate);
        notification.Send();
    }

    void RevcGangMoney(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // The gang-money body is decoded as MsgCardData and forwarded as "MJ_RM".
        MsgCardData m_MsgMoneyData = Game.Serial.Deserialize(stream, null, typeof(MsgCardData)) as MsgCardData;
        Notification notification = new Notification("MJ_RM", this, m_MsgMoneyData);
        notification.Send();
    }

    void RevcUserReady(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgInt m_msg = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        Notification notification = new Notification("MJ_SR", this, m_msg);
        notification.Send();
    }


    void RevcUserCancel(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgInt m_msg = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        Notification notification = new Notification("MJ_CR", this, m_msg);
        notification.Send();
    }
    //返回掉线状态 
    void RevcOfflineeState(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
        {
            return;
        }
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // Per-role online state is decoded as MsgRoleStateCount and forwarded as "MJ_RS".
        MsgRoleStateCount m_msg = Game.Serial.Deserialize(stream, null, typeof(MsgRoleStateCount)) as MsgRoleStateCount;
        Notification notification = new Notification("MJ_RS", this, m_msg);
        notification.Send();
    }

    //玩家押注金额改变
    void RevcUserCathic(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgRoleCathecticCount m_MsgRoleCathecticCount = Game.Serial.Deserialize(stream, null, typeof(MsgRoleCathecticCount)) as MsgRoleCathecticCount;
        // The player's count is updated before the notification. If role_id matches no player, the
        // method returns and no "MJ_CT_ET" is raised.
        MahJongPlayer mMahJongPlayer = mahJongGameScenes.GetRolePlayer(m_MsgRoleCathecticCount.role_id);
        if (mMahJongPlayer == null)
        {
            return;
        }
        mMahJongPlayer.SetCathenCount(m_MsgRoleCathecticCount.cathectic_count);
        Notification notification = new Notification("MJ_CT_ET", this, m_MsgRoleCathecticCount);
        notification.Send();
    }

    //是否报听牌
    void RevcUserListen(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgListen m_MsgListen = Game.Serial.Deserialize(stream, null, typeof(MsgListen)) as MsgListen;
        Notification notification = new Notification("MJ_LN", this, m_MsgListen);
        notification.Send();
    }
    // 报补花数量
    void RevcFlowerCardlist(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;

        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        SolnoVia.MsgFlowerList m_MsgFlowerList = Game.Serial.Deserialize(stream, null, typeof(SolnoVia.MsgFlowerList)) as SolnoVia.MsgFlowerList;
    }


    //刷新游戏数据
    void RevcRefreshGameInfo(Message msg)
    {
        // Unlike the scene-bound handlers, this one does not check the scene. It always stores the
        // snapshot and calls CloseState, which ends the reconnect cycle started by
        // NotifyFocusState, and then raises "MJ_RG".
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        SolnoVia.MsgMahJongRoom m_MsgMahJongRoom = Game.Serial.Deserialize(stream, null, typeof(SolnoVia.MsgMahJongRoom)) as SolnoVia.MsgMahJongRoom;
        MahJongRoomData = m_MsgMahJongRoom;
		CloseState();
        Notification notification = new Notification("MJ_RG", this, m_MsgMahJongRoom);
        notification.Send();
    }
    // 摸花牌
    void RevcMendHandFlower(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;

        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // Flower-replacement data is decoded as MsgMendFlower and forwarded as "MJ_MF".
        MsgMendFlower m_MsgMendFlower = Game.Serial.Deserialize(stream, null, typeof(MsgMendFlower)) as MsgMendFlower;
        Notification notification = new Notification("MJ_MF", this, m_MsgMendFlower);
        notification.Send();
    }


    void RevcEatCard(Message msg)
    {
        MahJongGameScenes mahJongGameScenes = Game.Instance.CurScene as MahJongGameScenes;

        if (mahJongGameScenes == null)
            return;


        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        SolnoVia.MsgWeaveCard m_msg = Game.Serial.Deserialize(stream, null, typeof(SolnoVia.MsgWeaveCard)) as SolnoVia.MsgWeaveCard;
    }
    #endregion

	/// <summary>
	/// Idempotent: the mTimerID check keeps repeated focus notifications from stacking timers. The
	/// timer is registered with TimeUnit.Second and true, and TimerRefresh is its callback.
	/// </summary>
	void CreateTimer()
    {
        if (mTimerID != 0)
            return;
           mTimerID = GlobalTimerTrigger.AddTimerEvent(TimerRefresh, TimeUnit.Second, true);  
    }
    /// <summary>
    /// Removes the timer and zeroes the ID so that a later CreateTimer can register a fresh one.
    /// </summary>
    void ReleaseTimer()
    {
		if (mTimerID == 0)
            return;
        GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
        mTimerID = 0;
    }
	/// <summary>
	/// Ends the reconnect state: it clears FocusState, stops the timer and closes the
	/// ChrysanthemumGUI UI. Both room handlers call it after storing a snapshot.
	/// </summary>
	void CloseState()
	{
		FocusState = false;
		ReleaseTimer();
		UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
	}
    /// <summary>
    /// Each tick feeds back into NotifyFocusState through "MJ_GAME_FOCUS". If the player is no
    /// longer in a game, NotifyFocusState returns early, but the timer keeps ticking until
    /// CloseState releases it.
    /// </summary>
    void TimerRefresh()
	{
	    Notification notification = new Notification("MJ_GAME_FOCUS", this, null);
        notification.Send();
	}
}
