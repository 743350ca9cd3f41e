/*
 * Keeps the signed-in player's profile in one MsgPlayerInfo and tracks where the player is in the
 * client. SavePlayerData copies only the fields a server message marks as specified, so partial
 * updates keep earlier values. The MONEY, FLAGBIT, VIPTIME and RMB setters each broadcast a
 * refresh notification. A "GAME_SCENE" notification switches lobby and game state and the frame
 * rate; on the first lobby entry it either sends the player back to a room they are still in or
 * joins a pending private room, and "AERM" joins that private room while in the lobby.
 */
using System.Collections.Generic;
using SolnoVia;
using Net;
using ProtoBuf;
using UnityEngine;
using SolnoVia.GameCenter;

public class PlayerData : BaseObject
{
    public PlayerData()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// Backing store for every profile property below; it starts as a new MsgPlayerInfo and is
    /// filled by SavePlayerData and the setters.
    /// </summary>
    private MsgPlayerInfo mPlayerData = new MsgPlayerInfo();
    private ulong mLookRoleID = 0;
    private string mSelectGame;
    private string mSelectRoom;
    private bool mIsGameIn = false;
    private bool mFree = false;
    private bool mIsHallIn = false;
    private bool mIsCanDownloadBackRes = false;
    /// <summary>
    /// Bit set of CustomMacros.EFirstEnterHall flags; a set bit means the matching first-entry work
    /// has already run.
    /// </summary>
    private int mFirstEnterState = 0;

    public string SelectGame
    {
        get { return mSelectGame; }
        set { mSelectGame = value; }
    }

    public string SelectRoom
    {
        get { return mSelectRoom; }
        set { mSelectRoom = value; }
    }

    public bool GameIn
    {
        get { return mIsGameIn; }
        set { mIsGameIn = value; }
    }

    public bool Free
    {
        get { return mFree; }
        set { mFree = value; }
    }

    public bool HallIn
    {
        get { return mIsHallIn; }
        set { mIsHallIn = value; }
    }

    public bool isCanDownloadBackRes
    {
        get { return mIsCanDownloadBackRes; }
        set { mIsCanDownloadBackRes = value; }
    }

    public int FristEnterState
    {
        get { return mFirstEnterState; }
        set { mFirstEnterState = value; }
    }



    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("GAME_SCENE", NotifyChangeComplete);
        MessageController.Instance.AddNotification("AERM", NotifyAutoEnterRoom);
        base.OnLoad();
    }
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("GAME_SCENE", NotifyChangeComplete);
        MessageController.Instance.RemoveNotification("AERM", NotifyAutoEnterRoom);
        base.OnRelease();

    }
    /// <summary>
    /// Content must be the scene name as a string: "LobbyGUI" means the lobby and any other name
    /// counts as a game. FirstEnterHall or FirstEnterGame runs before the flags change, so during
    /// them GameIn and HallIn still describe the previous scene. The lobby branch also clears
    /// SelectGame and SelectRoom, so all the game checks below return false there.
    /// </summary>
    private void NotifyChangeComplete(Notification notify)
    {
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        string notifyName = (string)notify.Content;

        if (notifyName == "LobbyGUI")
        {
            FirstEnterHall();
            Application.targetFrameRate = 25;
            GameIn = false;
            HallIn = true;
            SelectGame = string.Empty;
            SelectRoom = string.Empty;
        }
        else
        {
            FirstEnterGame();
            Application.targetFrameRate = 35;
            GameIn = true;
            HallIn = false;
        }
    }
    /// <summary>
    /// Acts only in the lobby and only with a positive private room id from MainCameraFunction;
    /// otherwise it returns with no effect.
    /// </summary>
    private void NotifyAutoEnterRoom(Notification notify)
    {
        if (!HallIn)
        {
            return;
        }
        int mPrivateID = MainCameraFunction.Instance.mPrivateRoomID;
        if (mPrivateID <= 0)
        {
            return;
        }
        PrivateRoomModule mPriModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
        if (mPriModule == null)
        {
            return;
        }
        mPriModule.JoinPrivateRoom(mPrivateID);
    }
    /// <summary>
    /// Sets its bit before doing the work, so the work runs once while FristEnterState keeps that
    /// bit. It sends "SMS_BIND_CHECK"; if the server reported a room id, it asks HallModule to send
    /// the player back to that game, and only without one does it read the platform parameters and
    /// try the private room id.
    /// </summary>
    private void FirstEnterHall()
    {
        if ((FristEnterState & (int)CustomMacros.EFirstEnterHall.EFEH_HELL) > 0)
        {
            return;
        }
        FristEnterState |= (int)CustomMacros.EFirstEnterHall.EFEH_HELL;
       
        Notification notify = new Notification("SMS_BIND_CHECK", this, null);
        notify.Send();

        if (ROOMID > 0)
        {
            HallModule hallModule = ModuleManager.Instance.GetModule<HallModule>();
            hallModule.SendGoBackGame();
        }
        else
        {
            PlatformTools.GetIns().GetAndroidParamters();
            int mPrivateID = MainCameraFunction.Instance.mPrivateRoomID;
            GameDebug.Log(" PrivateRoomID ------ " + mPrivateID);
            if (mPrivateID <= 0)
            {
                return;
            }
            PrivateRoomModule mPriModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
            if (mPriModule == null)
            {
                return;
            }
            mPriModule.JoinPrivateRoom(mPrivateID);
        }
    }

    /// <summary>
    /// Only marks the game bit; this class takes no other action on the first game entry.
    /// </summary>
    private void FirstEnterGame()
    {
        if ((FristEnterState & (int)CustomMacros.EFirstEnterHall.EFEH_GAME) > 0)
        {
            return;
        }
        FristEnterState |= (int)CustomMacros.EFirstEnterHall.EFEH_GAME;
       
    }

    /// <summary>
    /// Compares the selected game with the enum member's name, so SelectGame must hold exactly that
    /// text.
    /// </summary>
    public bool IsMahJongGameIng()
    {
        return SelectGame == EnumGameType.MahJong.ToString();
    }

    public bool IsBlackJackGameIng()
    {
        return SelectGame == EnumGameType.BlackJack.ToString();
    }

    /// <summary>
    /// Checks SelectGame against EnumGameType.BIJI.
    /// </summary>
    public bool IsNiuNiuGameIng()
    {
        return SelectGame == EnumGameType.BIJI.ToString();
    }

    // 存储玩家数据
    public void SavePlayerData(MsgPlayerInfo data)
    {
        // Each field is copied only when its Specified flag is set. The copies go through the
        // properties, so a message carrying money, flag_bit, vip_time or rmb fires REFMONEY,
        // REFRESH_FLAG, REFRESH_VIP or REFRMB.
        if (data.expSpecified)
        {
            EXP = data.exp;
        }
        if (data.sexSpecified)
        {
            SEX = data.sex;
        }
        if (data.uidSpecified)
        {
            UID = data.uid;
        }
        if (data.rmbSpecified)
        {
            RMB = data.rmb;
        }
        if (data.pidSpecified)
        {
            PID = data.pid;
        }
        if (data.nameSpecified)
        {
            NAME = data.name;
        }
        if (data.likeSpecified)
        {
            LIKE = data.like;
        }
        if (data.levelSpecified)
        {
            LEVEL = data.level;
        }
        if (data.safe_boxSpecified)
        {
            SAFEBOXMONEY = data.safe_box;
        }
        if (data.moneySpecified)
        {
            MONEY = data.money;
        }
        if (data.last_ipSpecified)
        {
            IP = data.last_ip;
        }
        if (data.vip_timeSpecified)
        {
            VIPTIME = data.vip_time;
        }
        if (data.flag_bitSpecified)
        {
            FLAGBIT = data.flag_bit;
        }
        if (data.usernameSpecified)
        {
            USERNAME = data.username;
        }
        if (data.vip_expSpecified)
        {
            VIPEXP = data.vip_exp;
        }
        if (data.vip_levelSpecified)
        {
            VIPLEVEL = data.vip_level;
        }
        if (data.channel_idSpecified)
        {
            CHANNELTYPE = data.channel_id;
        }
        if (data.dynamic_msgSpecified)
        {
            SIGNATURE = data.dynamic_msg;
        }
        if (data.create_timeSpecified)
        {
            CREATETIME = data.create_time;
        }
        if (data.head_portraitSpecified)
        {
            PORTRAITID = data.head_portrait;
        }
        if (data.get_bonus_countSpecified)
        {
            BONUSCOUNT = data.get_bonus_count;
        }
        if (data.reward_7day_timeSpecified)
        {
            SIGNINTIME = data.reward_7day_time;
        }
        // The visitor list has no Specified flag, and an empty list is ignored, so an update can
        // never clear the visitors this way.
        if (data.view_player_list.Count > 0)
        {
            GETVISITORLIST = data.view_player_list;
        }
        if (data.checkin_7day_countSpecified)
        {
            SIGNINCOUNT = data.checkin_7day_count;
        }
        if (data.last_get_bonus_timeSpecified)
        {
            BONUSTIME = data.last_get_bonus_time;
        }
        if (data.room_idSpecified)
        {
            // A nonzero room id is what makes FirstEnterHall send the player back into a game.
            ROOMID = data.room_id;
        }
    }

    public uint CHANNELTYPE
    {
        get { return mPlayerData.channel_id; }
        set { mPlayerData.channel_id = value; }
    }
    //玩家的Player ID 分布式唯一id
    public ulong PID
    {
        get
        {
            return mPlayerData.pid;
        }
        set
        {
            mPlayerData.pid = value;
        }
    }
    //玩家的UID 全服自增ID，与PID一一对应
    public uint UID
    {
        get
        {
            return mPlayerData.uid;
        }
        set
        {
            mPlayerData.uid = value;
        }
    }
    //level 玩家等级
    public uint LEVEL
    {
        get
        {
            return mPlayerData.level;
        }
        set
        {
            mPlayerData.level = value;
        }
    }
    //PortriatId 玩家头像 ID
    public uint PORTRAITID
    {
        get
        {
            return mPlayerData.head_portrait;
        }
        set
        {
            mPlayerData.head_portrait = value;
        }
    }
    //玩家拥有的游戏币
    public long MONEY
    {
        get
        {
            return mPlayerData.money;
        }
        set
        {
            mPlayerData.money = value;
            // REFMONEY is sent on every assignment, even when the value does not change.
            Notification notifay = new Notification("REFMONEY", this, null);
            notifay.Send();
        }
    }
    //sex玩家的性别0: NULL, 1: 男性, 2: 女性
    public uint SEX
    {
        get
        {
            return mPlayerData.sex;
        }
        set
        {
            mPlayerData.sex = value;
        }
    }
    //玩家标志位 这个标志位可以表示用户的特殊性，内含设备信息，
    //包括黑名单,设备类型(iphone,android,wp8,ipad等),资金账户状态等等
    public ulong FLAGBIT
    {
        get
        {
            return mPlayerData.flag_bit;
        }
        set
        {
            mPlayerData.flag_bit = value;
            Notification notifay = new Notification("REFRESH_FLAG", this, null);
            notifay.Send();
        }
    }
    //sUserName 昵称，注册会员后显示
    public string USERNAME
    {
        get
        {
            return mPlayerData.username;
        }
        set
        {
            mPlayerData.username = value;
        }
    }

    //sName 游客昵称，未注册之前显示
    public string NAME
    {
        get
        {
            return mPlayerData.name;
        }
        set
        {
            mPlayerData.name = value;
        }
    }
    //vip_exp vip 经验
    public double VIPEXP
    {
        get
        {
            return mPlayerData.vip_exp;
        }
        set
        {
            mPlayerData.vip_exp = value;
        }
    }
    //vip_level vip 等级
    public uint VIPLEVEL
    {
        get
        {
            return mPlayerData.vip_level;
        }
        set
        {
            mPlayerData.vip_level = value;
        }
    }
    //vip_time vip 到期时间 时间戳
    public uint VIPTIME
    {
        get
        {
            return mPlayerData.vip_time;
        }
        set
        {
            mPlayerData.vip_time = value;
            // REFRESH_VIP is sent on every assignment; IAMVIP reads this value.
            Notification notifay = new Notification("REFRESH_VIP", this, null);
            notifay.Send();
        }
    }
    //dynamic_msg 玩家个性签名信息
    public string SIGNATURE
    {
        get
        {
            return mPlayerData.dynamic_msg;
        }
        set
        {
            mPlayerData.dynamic_msg = value;
        }
    }
    //create_time 玩家的创建时间 时间戳 秒级
    public uint CREATETIME
    {
        get
        {
            return mPlayerData.create_time;
        }
        set
        {
            mPlayerData.create_time = value;
        }
    }
    //platmoney 平台币
    public ulong RMB
    {
        get
        {
            return mPlayerData.rmb;
        }
        set
        {
            mPlayerData.rmb = value;
            // REFRMB is sent on every assignment, as MONEY does for its own field.
            Notification notifay = new Notification("REFRMB", this, null);
            notifay.Send();
        }
    }
    //like 玩家的赞数量
    public uint LIKE
    {
        get
        {
            return mPlayerData.like;
        }
        set
        {
            mPlayerData.like = value;
        }
    }
    //玩家经验值
    public ulong EXP
    {
        get
        {
            return mPlayerData.exp;
        }
        set
        {
            mPlayerData.exp = value;
        }
    }
    //last_login_ip 玩家上次登陆IP地址
    public uint IP
    {
        get
        {
            return mPlayerData.last_ip;
        }
        set
        {
            mPlayerData.last_ip = value;
        }
    }
    /// <summary>
    /// Write-only; it adds to the balance with no REFMONEY notification and no bounds check.
    /// </summary>
    public long ADDMONEY
    {
        set
        {
            mPlayerData.money += value;
        }
    }

    /// <summary>
    /// Write-only; it subtracts and then clamps at 0, so a balance of 30 minus 50 gives -20, stored
    /// as 0. No REFMONEY is sent.
    /// </summary>
    public long SUBMONEY
    {
        set
        {
            mPlayerData.money -= value;
            mPlayerData.money = mPlayerData.money < 0 ? 0 : mPlayerData.money;
        }
    }

    /// <summary>
    /// Held in its own field, not in the profile message, so SavePlayerData never changes it.
    /// </summary>
    public ulong LOOKROLEID
    {
        get
        {
            return mLookRoleID;
        }
        set
        {
            mLookRoleID = value;
        }
    }

    // 最近来访列表
    public List<MsgViewPlayersList> GETVISITORLIST
    {
        // Replaces the contents of the stored list rather than the list object, so a reference
        // taken from the getter stays valid.
        set
        {
            mPlayerData.view_player_list.Clear();
            mPlayerData.view_player_list.AddRange(value);
        }
        get
        {
            return mPlayerData.view_player_list;
        }
    }

    public uint BONUSTIME
    {
        get
        {
            return mPlayerData.last_get_bonus_time;
        }
        set
        {
            mPlayerData.last_get_bonus_time = value;
        }
    }
    public ulong ROOMID
    {
        get
        {
            return mPlayerData.room_id;
        }
        set
        {
            mPlayerData.room_id = value;
        }
    }
    public uint BONUSCOUNT
    {
        get
        {
            return mPlayerData.get_bonus_count;
        }
        set
        {
            mPlayerData.get_bonus_count = value;
        }
    }
    public ulong SAFEBOXMONEY
    {
        get
        {
            return mPlayerData.safe_box;
        }
        set
        {
            mPlayerData.safe_box = value;
        }
    }

    /// <summary>
    /// The getter caps the value at 6 while the setter stores it raw, so a stored 9 reads back as
    /// 6.
    /// </summary>
    public ulong SIGNINCOUNT
    {
        get
        {
            // 最大连续签到次数客户端要求6次
            if (mPlayerData.checkin_7day_count > 6)
            {
                return 6;
            }
            return mPlayerData.checkin_7day_count;
        }
        set
        {
            mPlayerData.checkin_7day_count = value;
        }
    }

    public uint SIGNINTIME
    {
        get
        {
            return mPlayerData.reward_7day_time;
        }
        set
        {
            mPlayerData.reward_7day_time = value;
        }
    }

    /// <summary>
    /// The player is VIP while the expiry timestamp is later than server time: VIPTIME 1000 with
    /// server time 900 leaves 100, so true, and equal times give 0, so false.
    /// </summary>
    public bool IAMVIP
    {
        get
        {
            long restTime = VIPTIME - Game.Instance.GetServerTime();
            if (restTime > 0)
                return true;
            else
                return false;
        }
    }
}
