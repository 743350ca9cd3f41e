/*
 * Numeric codes shared with the server: room states, player and weave bit sets, special room kinds
 * and error codes. Many members are aliases, meaning the same number under another name. Aliases
 * compare equal, and a switch cannot list two of them as separate case labels. Enums used as bit
 * sets are combined with | and tested with &; the others are single values. It is the numbers, not
 * the names, that travel in messages.
 */
namespace SolnoVia
{
    /// <summary>
    /// 比鸡房间状态。服务器发 Room_*，其它名字是同一个值的别名
    /// </summary>
    public enum TCCRoomState
    {
        /// <summary>
        /// Zero is also what a message field holds when the server omits room_state, so an absent
        /// state reads as Room_Wait.
        /// </summary>
        Room_Wait = 0,
        CCRS_WAIT = Room_Wait,
        TCC_STATE_BEGIN = Room_Wait,
        TCC_ROOM_STATE_READY = Room_Wait,

        Room_Check_Start = 1,
        CCRS_All_CHECKSTART = Room_Check_Start,

        Room_StartGame = 2,
        CCRS_INIT = Room_StartGame,

        Room_SendCard = 3,
        CCRS_OUTCARD = Room_SendCard,
        TCC_ROOM_STATE_START = Room_SendCard,

        // 理牌
        Room_LockCard = 4,
        CCRS_LOCKCARD = Room_LockCard,
        TRS_REST = Room_LockCard,
        TCC_ROOM_STATE_PLAYING = Room_LockCard,

        // 随机庄
        Room_Action = 5,
        CCRS_ACTION = Room_Action,

        Room_ShowDown = 6,
        CCRS_SHOWDOWM = Room_ShowDown,
        TCC_STATE_SHOWDOWN = Room_ShowDown,
        TCC_ROOM_STATE_OVER = Room_ShowDown,

        Room_ShowDown_All = 7,
        CCRS_BIGSHOWDOWN = Room_ShowDown_All,
        TCC_ROOM_STATE_PRIVATE_OVER = Room_ShowDown_All,

        Room_RelieveRoom = 8,
        CCRS_RELIEVE_ROOM = Room_RelieveRoom,
        TRS_REST_RELIEVE = Room_RelieveRoom,
        TCC_ROOM_STATE_DISSOLVE = Room_RelieveRoom,

        /// <summary>
        /// These are separate values, not aliases of Room_Wait or Room_ShowDown. A range check such
        /// as state &lt;= Room_RelieveRoom excludes them.
        /// </summary>
        TCC_ROOM_STATE_WAIT = 20,
        TCC_ROOM_STATE_RESULT = 21,
    }

    /// 比鸡玩家状态位（MsgCCPlayer.state）
    public enum TCCPlayerState
    {
        /// <summary>
        /// Powers of two combined in MsgCCPlayer.state. For example, 6 means Ready and Online, and
        /// (state &amp; (uint)TpState_Online) != 0 tests a single bit. The enum has no [Flags], so
        /// ToString on a combination such as 6 gives the number.
        /// </summary>
        TpState_New = 1,
        TCC_PLAYER_STATE_NEW = TpState_New,
        TpState_Ready = 2,
        TpState_Online = 4,
        TpState_Owenr = 8,
        TpState_AskRelieve = 16,
        PS_WAIT_AGREE_RELIEVE = TpState_AskRelieve,
        TpState_LimitStart = 32,
        CCPLAYER_STATE_AUTO = TpState_LimitStart,
        TpState_LeaveGame = 64,
        TpState_TempOwenr = 128,
    }

    /// 比鸡喜牌特效
    public enum TCCHappyType
    {
        /// <summary>
        /// Implicit values 0 to 12 in declaration order. These are indexes, not bits: TCCHappyBlack
        /// is 1 while H_ALLBLACK is 0x2. Reordering the members renumbers them.
        /// </summary>
        TCCHappyColor,
        TCCHappyBlack,
        TCCHappyShun,
        TCCHappyAllShunQing,
        TCCHappyTongHua,
        TCCHFSHUNQING,
        TCCHappySizhang,
        TCCHThreeQING,
        TCCHappyThreeShunShunQing,
        TCCHappyAllSanTiao,
        TCCHTwoFourBoom,
        TCCHappyShuangSanTiaoTwo,
        TCCHappyShuangShunShuangQing,
    }

    /// 比鸡喜牌位（happy_card_type）
    public enum TCC_HappyType
    {
        /// <summary>
        /// One bit per type, from 0x1 to 0x1000. happy_card_type may hold several at once; for
        /// example, 0x5 is H_ALLRED plus H_ALLSHUN.
        /// </summary>
        H_ALLRED = 0x1,
        H_ALLBLACK = 0x2,
        H_ALLSHUN = 0x4,
        H_ALLSHUNQING = 0x8,
        H_CLEARANCE = 0x10,
        H_FIRSTSHUNQIN = 0x20,
        H_FOUR = 0x40,
        H_SANTIAO = 0x80,
        H_THREEQING = 0x100,
        H_THREESANTIAO = 0x200,
        H_THREESHUNQING = 0x400,
        H_TWOFOUR = 0x800,
        H_TWOSHUNQING = 0x1000,
    }

    /// 理牌，和 TCCRoomState.Room_LockCard 同值
    public enum TNNRCState
    {
        /// <summary>
        /// A separate enum type, so comparing it with TCCRoomState needs a cast to an integer
        /// first.
        /// </summary>
        NNRCS_MATCHCARD = 4,
    }

    /// <summary>
    /// 麻将房间状态，按打牌顺序编号（代码用 &lt; 和 &gt;= 比较）
    /// </summary>
    public enum TMahJongState
    {
        /// <summary>
        /// The numbering is what makes &lt; and &gt;= meaningful. For example, state &gt;=
        /// EM_MAHJONG_STATE_SHOWDOWN_WAIT (26) is true for 26 to 33 and also for the local states
        /// 100 to 102.
        /// </summary>
        EM_MAHJONG_STATE_WAIT_START = 0,
        eMahJongStateNone = EM_MAHJONG_STATE_WAIT_START,
        WS_FREE = EM_MAHJONG_STATE_WAIT_START,
        EM_MAHJONG_STATE_START_GAME = 1,
        EM_MAHJONG_STATE_MAKE_BANKER = 2,
        EM_MAHJONG_STATE_BUREAU_MAKE_BANKER = 3,
        EM_MAHJONG_STATE_CATHECTIC = 4,
        EM_MAHJONG_STATE_FIRST_BRAND = 5,
        EM_MAHJONG_STATE_HAND_MENF_FLOWER = 6,
        EM_MAHJONG_STATE_AHOLD_MENG_FLOWER = 7,
        EM_MAHJONG_STATE_RELIEVE_WAIT = 8,
        MahjongRelieve = EM_MAHJONG_STATE_RELIEVE_WAIT,
        EM_MAHJONG_STATE_INTER_ACTION = 9,
        EM_MAHJONG_STATE_OUT_CARD = 10,
        EM_MAHJONG_STATE_ROLE_SELECT = 11,
        EM_MAHJONG_STATE_TOUCH_CARD = 12,
        EM_MAHJONG_STATE_OPERAT_TOUCH = 13,
        EM_MAHJONG_STATE_BAR_CARD = 14,
        EM_MAHJONG_STATE_OPERAT_BAR = 15,
        EM_MAHJONG_STATE_EAT_CARD = 16,
        EM_MAHJONG_STATE_OPERAT_EAT = 17,
        EM_MAHJONG_STATE_ZUAN_CARD = 18,
        EM_MAHJONG_STATE_OPERAT_ZUAN = 19,
        EM_MAHJONG_STATE_SANZHIJIAN = 20,
        EM_MAHJONG_SSTATE_SANZHI_FINISH = 21,
        EM_MAHJONG_STATE_SIXIFENG = 22,
        EM_MAHJONG_SSTATE_SIXING_FINISH = 23,
        EM_MAHJONG_STATE_JUDGE_TYPE = 24,
        EM_MAHJONG_STATE_SHOW_WIN = 25,
        EM_MAHJONG_STATE_SHOWDOWN_WAIT = 26,
        EM_MAHJONG_STATE_SHOWDOWN_SHOW = 27,
        EM_MAHJONG_STATE_SHOWDOWN_RESULT = 28,
        eMahJongStateJieSuan = EM_MAHJONG_STATE_SHOWDOWN_RESULT,
        EM_MAHJONG_STATE_SHOWDOWN_END = 29,
        EM_MAHJONG_STATE_LEAVE_GAME = 30,
        // 结算的种类：流局、自摸、胡牌
        WS_END = 31,
        eMahJongStateZiMo = 32,
        eMahJongStateHuPai = 33,
        // 客户端自己的状态
        MAHJONG_LOCAL_STATE_ONE_BALANCE = 100,
        MAHJONG_LOCAL_STATE_ONE_BALANCE_ALL = 101,
        MAHJONG_LOCAL_STATE_THREE = 102,
    }

    /// 麻将操作位（和 wik 同一套位）
    public enum TMahJongASK
    {
        /// <summary>
        /// Uses the same bit positions as enumWeaveKind for left, middle, right and gang. There is
        /// no 0x10 member here.
        /// </summary>
        AS_LEFT = 0x1,
        AS_MIDDLE = 0x2,
        AS_RIGHT = 0x4,
        AS_GANGCARD = 0x20,
    }

    /// 组合类型（MsgCardData.wik）
    public enum enumWeaveKind
    {
        /// <summary>
        /// wik can combine bits; for example, 0x11 holds WIK_LEFT and WIK_PENG.
        /// </summary>
        WIK_LEFT = 0x1,
        WIK_CENTER = 0x2,
        WIK_RIGHT = 0x4,
        WIK_PENG = 0x10,
        WIK_GANG = 0x20,
    }

    /// 麻将玩家状态位（MsgMahJongPlayer.state）
    public enum TMahJongRoleState
    {
        /// <summary>
        /// Bits in MsgMahJongPlayer.state. For example, 68 means trustee plus RoleRelieve.
        /// </summary>
        EM_MAHJONG_ROLE_STATE_TRUSTEE = 4,
        RoleRelieve = 64,
        EM_MAHJONG_ROLE_STATE_PRIVATE = RoleRelieve,
    }

    public enum TDirection
    {
        /// <summary>
        /// No member has the value 0, so a field of this type that the server leaves out reads as
        /// an unnamed 0.
        /// </summary>
        EM_DIRECTION_EAST = 1,
    }

    public enum TGameRoomKind
    {
        _GameRoomKindScore = 0,
    }

    public enum TGameSpecialKind
    {
        game_special_kind_none = 0,
        /// <summary>
        /// Bits of special_kind. 0x2001 sets both flags, and 0 means none.
        /// </summary>
        game_special_kind_setdianpaobaofu = 0x1,
        game_special_kind_aapay = 0x2000,
    }

    public enum TPlayerFlagBit
    {
        AlreadyInRoom = 1,
    }

    public enum TSystemType
    {
        TSYSTEM_TYPE_IOS = 1,
        TSYSTEM_TYPE_KING_ANDROID = 2,
    }

    /// 服务器错误码（ERR 消息体的第一个 Int32）
    public enum TErrorType
    {
        /// <summary>
        /// Only the first value is explicit; each later member is one more than the previous,
        /// ending at 67 for TASK_ACTIVE_ERR_ACTIVE_LACK. Inserting or reordering a member shifts
        /// every code after it.
        /// </summary>
        ACTIVITY_CHEQUE_CLOSE = 1,
        ACTIVITY_CHEQUE_EXIST,
        ACTIVITY_FINAL_ACTIVE_GET_FALSE,
        ACTIVITY_FLOP_NO_SURPLUS,
        ALREADY_HELP_BANKRUPTCY,
        COMMON_MAIL_ERR_DELETE_ATTACHMENT_FAIL,
        COMMON_MAIL_ERR_DELETE_MAIL_FAIL,
        COMMON_MAIL_ERR_DELETE_MAIL_SUCC,
        COMMON_MAIL_ERR_GET_ATTACHMENT_SUCC,
        CONNOT_CHANGE_ROOM_CARD,
        CONNOT_JOIN_OTHER_GAME,
        CONNOT_JOIN_OWN_MPMS,
        CONNOT_USE_THIS_MPMSTYPE,
        CREATE_PRIVATE_ROOM,
        ENOUGH_ROOM_CARD,
        ERROR_JOIN_MPMS,
        ERROR_MONEY,
        ERROR_MONEY_AVATAR,
        ERROR_MPMS,
        ERR_ALREADY_IN_ROOM,
        ERR_BANK_GOLD_NOT_ENOUGH,
        ERR_BOARD_IS_FULL,
        ERR_GIVE_HORN_FAIL,
        ERR_GIVE_ITEM_NUM,
        ERR_INCORRECT_OLD_SAFE,
        ERR_INCORRECT_TWO_PASSWORD,
        ERR_ITEM_FEW,
        ERR_ITEM_FULL,
        ERR_LOGIN_PWD,
        ERR_MOBILE_BIND,
        ERR_MOBILE_BINED,
        ERR_NOT_ENOUGH_ENDOW,
        ERR_NOT_ENOUGH_ITEM,
        ERR_NOT_ENOUGH_MONEY,
        ERR_NOT_MONEY_AVATAR,
        ERR_NO_THIS_AVATAR,
        ERR_NO_THIS_LV_ROOM,
        ERR_OTHER_LOGIN,
        ERR_PRIMARY_BANK_NOT_MOVE,
        ERR_RELOGIN,
        ERR_ROOM_NOT_EXIST,
        ERR_SAFE_MOBILE_BIND,
        ERR_SAFE_NOT_EQUAL,
        ERR_SAFE_NO_SAFE,
        ERR_SAFE_PROTECT,
        ERR_SAME_SAFE,
        HAS_GIVE_UP_FRIEND,
        HAS_SEND_CANDY,
        HELP_BANKRUPTCY,
        JOIN_PRIVATE_ROOM_ERR,
        MALL_BUY_ERR_EXCEED_MAX_COUNT,
        MALL_BUY_ERR_NOT_ENOUGH_GEM,
        MALL_BUY_ERR_NOT_ENOUGH_HORN,
        MALL_ERR_INTERVAL_NOT_ENOUGH,
        MOBILE_BIND_ERROR,
        MOBILE_BIND_ITEM_NOT_ENOUGH,
        MOBILE_BIND_TIMEOUT,
        NOT_ENOUGH_CANDY,
        NOT_ENOUGH_FRIENDLY_VALUE,
        NOT_HAS_ADD_FRIEND,
        PAYSDK_CHECK_GEM,
        PRIVATE_ROOM_IN_GAME,
        PRIVATE_ROOM_RETURN_FAILED,
        SAFE_NOT_ENOUGH,
        SHOP_ROLE_SEND_MAIL_SUCC,
        TARGET_IS_NOT_ONLINE,
        TASK_ACTIVE_ERR_ACTIVE_LACK,
    }
}
