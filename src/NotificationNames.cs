/// <summary>
/// Holds string constants that name notifications, grouped by feature under region and divider
/// comments; the class has no methods and no state. At run time the string values, not the constant
/// names, are the text in use, and many values are short codes quite unlike their names. No two
/// constants in the class share a value, so a new constant needs text not already used here. Being
/// const, each value is copied into the compiled code that references it, so a changed value
/// reaches other assemblies only when they are rebuilt.
/// </summary>
public class NotificationNames
{

    //------------------------------------------------------------------------------ 打开UI
    public const string OPEN_UI = "OPEN_UI";                                            //传统的
    
    //------------------------------------------------------------------------------ 大厅消息	
    public const string REFRESH_CONNECT_LOG = "refresh_connect_log"; 
    /// <summary>
    /// Values in this group are lowercase while most others in the class are uppercase, so code
    /// matching on text must use the exact value, case included.
    /// </summary>
    public const string REFRESH_ERROR = "refresh_error";
    public const string NOTIFICATION_INDEX = "notification_index";
    public const string NOTIFICATION_FILTER = "notification_filter";
    /// <summary>
    /// The value is the bare word name, far shorter than the constant, so a text search for the
    /// constant will not find places that spell the value directly.
    /// </summary>
    public const string NOTIFICATION_NAME = "name";

    //------------------------------------------------------------------------------ 跑马灯
    public const string BOARD_MESSAGE_DEALY = "board_message_dealy";
    /// <summary>
    /// This value and BOARD_MESSAGE_DEALY above both begin with board_message, so a test on only
    /// the start of the text would match both.
    /// </summary>
    public const string BOARD_MESSAGE = "board_message";
    public const string BOARD_MONEY = "board_money" ;//钱变动
    public const string BOARD_SYSTEM = "board_system";

    //-------------------------------------------------------------------------- @of game scene manager
    public const string INSTANCE_REQUEST = "GetRankAndScore";
    public const string DEBUG_LOG = "DEBUG_LOG";                                                          //游戏控制台日志
    /// <summary>
    /// Code matching on text needs GAME_SCENE, which is shorter than the constant name.
    /// </summary>
    public const string GAMESCENE_CHANGECOMPLETE = "GAME_SCENE";                                          //进入游戏场景切换完毕					
    public const string AUTO_ENTER_ROOM = "AERM";                                                   // 开始自动的匹配房间了
    public const string START_COUNT_DOWN = "START_COUNT_DOWN";

    //-------------------------------------------------------------------------- @of hall scene
    public const string REFRESH_MAIL_GUI = "ref_mail_gui";//邮件数量
    public const string REFRESH_MONEY_GUI = "ref_money_gui";//金币数量
    public const string REFRESH_FRIEND_GUI = "ref_friend_gui";
    /// <summary>
    /// This value keeps the full uppercase name, unlike the three lowercase ref_ values just above
    /// it.
    /// </summary>
    public const string REFRESH_INSIDE_FRIEND_GUI = "REFRESH_INSIDE_FRIEND_GUI";


    public const string HAS_TAKEN_OFF_MONEY = "HAS_TAKEN_OFF_MONEY";

    //-------------------------------------------------------------  比赛信息
    public const string SHOW_CHALLENGE_RANK_DATA = "SHOW_CHALLENGE_RANK_DATA";
    public const string SHOW_MY_RANK_DATA = "SHOW_MY_RANK_DATA";
    public const string SHOW_CUR_RANK_DATA = "SHOW_CUR_RANK_DATA";

    //------------------------------------------------------------- friend
    public const string OPEN_FRIEND_DETAIL_PAGE = "openFriendDetail"; //打开好友详情页面
    /// <summary>
    /// The friend page values are camelCase, a third casing style next to the lowercase and
    /// uppercase values elsewhere in the class.
    /// </summary>
    public const string OPEN_APPLY_DETAIL_PAGE = "openApplyDetailPage";//打开邀请添加好友详情页

    //------------------------------------------------------------游戏房间聊天
    public const string CHAT_TEXT = "CHAT_TEXT";
    public const string CHAT_SOUND = "CHAT_SOUND";
    public const string CHAT_SPEAK = "CHAT_SPEAK";

    //------------------------------------------------------------邮件排序
    public const string REFRESH_MAIL_FLAG = "refresh_mail_flag";
    //------------------------------------------------------------------游戏内邀请好友
    public const string SHOW_CHAT_INVITE = "SHOW_CHAT_INVITE";
    public const string SHOW_ALL_ROOM_PRIZE = "SHOW_ALL_ROOM_PRIZE";

    public const string SHOW_BIND_CHOOSE_PANEL = "SHOW_BIND_CHOOSE_PANEL";
    public const string SHOW_GAVE_FRIENDS = "SHOW_GAVE_FRIENDS";
    
    /// <summary>
    /// REFRESH_CHAT_RECORD has a lowercase value while the room constants after it keep values
    /// equal to their uppercase names.
    /// </summary>
    public const string REFRESH_CHAT_RECORD = "refresh_chat_record";                // 刷新聊天室内容
    public const string REFRESH_ROOM_PLY_PIC = "REFRESH_ROOM_PLY_PIC";              // 刷新房间头像
    public const string REFRESH_WAIT_PLAYERS = "REFRESH_WAIT_PLAYERS";              // 当游戏服返回 没开始等玩家数量
    public const string SAVE_ROOM_PLY_FB_DATA = "SAVE_ROOM_PLY_FB_DATA";              // 将服务器数据存起来 如果没有创建则创建
    public const string CHALLENGE_CAN_LEAVE = "CHALLENGE_CAN_LEAVE";                // 退出城市赛房间

    /// <summary>
    /// The value begins with BJ_, the same start most BiJi region values use, so the start alone
    /// does not tell which group a value belongs to.
    /// </summary>
    public const string BLACKJACK_ROOM_LEAVE = "BJ_LE";                             //百人大战退出房间
    public const string MOVE_NOTICE_UP_POS = "MOVE_NOTICE_UP_POS";
    public const string MOVE_NOTICE_DOWN_POS = "MOVE_NOTICE_DOWN_POS";

    public const string RES_DOWNLOAD_FINITSH = "RES_DOWNLOAD_FINITSH";                // 开始游戏资源下载成功		
    public const string INIT_DOWNLOAD_FINITSH = "INIT_DOWNLOAD_FINITSH";              // 核心资源下载成功
    //--------------------------------------------------- 大厅游戏列表显示
    public const string GAME_START_NOTIFICATION = "GAME_START_NOTIFICATION";                    //游戏开始 初始化
    public const string GAME_DOWNLOADINIT_FILE = "GAME_DOWNLOADINIT_FILE";                      //游戏需要更新文件下是否下载
    public const string GAME_DOWNLOAD_SHOWNOTIFY = "GAME_DOWNLOAD_SHOWNOTIFY";                  //更新文件完成之后刷新按钮显示

    //--------------------------------------------------- 任务
    public const string MISSION_NOTIFICATION = "MISSION_NOTIFICATION";           //任务

    //-------------------------------------------------- 等级提升通知
    public const string LEVEL_UP = "LEVEL_UP";

    //-------------------------------------------------= 登录界面
    public const string LOGIN_REFRESH_LOADING_TEXT = "LOGIN_REFRESH_LOADING_TEXT";
    public const string LOGIN_REFRESH_WECHATLOGIN = "LOGIN_REFRESH_WECHATLOGIN";


    #region  马将private	
    /// <summary>
    /// Most values in this region are MJ_ followed by two-letter pairs, and several differ in one
    /// pair only, such as MJ_SS_HD, MJ_SS_CD, MJ_SS_CT and MJ_SS_MK, so a one-letter slip in a
    /// literal can land on another constant's code.
    /// </summary>
    public const string MAHJONG_ACTION_USER = "MJ_AN_RA";//用户Action操作
    public const string MAHJONG_BIND_SEATS = "MJ_BD_SS";//绑定所有座位
    public const string MAHJONG_SEND_FIRST_BRAND = "MJ_SF_BD";//发牌协议过来，刷新其它玩家服务器发下来的手牌
    public const string MAHJONG_DICE_START_TURN = "MJ_DS_TN";
    public const string MAHJONG_DICE_FINISH = "MJ_DE_FN";
    public const string MAHJONG_SHOW_STATE_HEAD = "MJ_SS_HD";//显示准备等各种状态的头像
    public const string MAHJONG_SHOW_STATE_CARD = "MJ_SS_CD";
    public const string MAHJONG_SHOW_STATE_CENTERHINT = "MJ_SS_CT";
    public const string MAHJONG_SHOW_STATE_MASK = "MJ_SS_MK";
    public const string MAHJONG_MOVE_ROLEHEAD = "MJ_ME_RD";
    public const string MAHJONG_ADD_RIVER_CARD = "MJ_AD_CD";
    public const string MAHJONG_TOUCH_DEL_RIVER = "MJ_TD_RR";		//touch时删除河牌
    public const string MAHJONG_GANG_DEL_RIVER = "MJ_GD_RR";		//gang时删除河牌
    public const string MAHJONG_EAT_DEL_RIVER = "MJ_ED_RR";		    //吃运行结束时，删除河牌信息，以准备生成下一次操作后的河牌信息
    public const string MAHJONG_SHOW_OUTCARD = "MJ_SW_OC";
    public const string MAHJONG_STATE_START_GAME = "MJ_SS_GE";
    public const string MAHJONG_SEND_CARD_FINISH = "MJ_SC_FH";	//发牌完成之后，刷新玩家手牌		
    public const string MAHJONG_REFRESH_CENTERHINT = "MJ_RH_CT";			//刷新更新中心的提示信息
    public const string MAHJONG_SHOW_AHOLD_CARD = "MJ_SW_CD";		//显示暗杠牌
    public const string MAHJONG_HIDE_OUT_CARD = "MJ_DE_CD";
    public const string MAHJONG_OUT_CARD_AMERCE = "MJ_OC_AE";		//出牌信息得目标更换
    public const string MAHJONG_PLAYER_AMERCE = "MJ_ER_AE";		//目标玩家出作为出牌者
    public const string MAHJONG_SHOW_USER_CHOICE = "MJ_UU_CE";
    public const string MAHJONG_HIDE_USER_CHOICE = "MJ_HU_CE";
    public const string MAHJONG_USER_TOUCH_CARD = "MJ_UT_CD";
    /// <summary>
    /// The SZJ and SXF codes use three-letter middles where most codes use two, so the codes have
    /// no fixed length to rely on.
    /// </summary>
    public const string MAHJONG_USER_SANZHIJIAN_CARD = "MJ_SZJ_CD";	//刷新三支箭牌
    public const string MAHJONG_USER_SIXIFENG_CARD = "MJ_SXF_CD";		//刷新四喜风牌
    /// <summary>
    /// This code and the one for MAHJONG_USER_EAT_CARD both begin MJ_UB_, as does
    /// MAHJONG_PLAY_GANG_EFFECT below, so a code's pairs do not map one to one onto a constant's
    /// words.
    /// </summary>
    public const string MAHJONG_USER_BAR_CARD = "MJ_UB_CD";			//刷新玩家手牌，杠操作
    public const string MAHJONG_USER_EAT_CARD = "MJ_UB_EC";			//更新玩家手牌，吃操作
    public const string MAHJONG_USER_ZUAN_CARD = "MJ_UZ_CD";			//刷新玩家手牌，钻操作
    public const string MAHJONG_LEAVE_GAME = "MJ_LE_GE";			//退出游戏
    public const string MAHJONG_CARDGROUP_STATE = "MJ_CP_SE";		//剩余牌组消息
    public const string MAHJONG_SHOW_CARDGROUP = "MJ_SW_CP";		//显示剩余牌
    public const string MAHJONG_HIDE_CARDGROUP = "MJ_DE_CP";
    public const string MAHJONG_SHOW_GUOBAILAO = "MJ_SW_GBL";		//显示过了靠了
    public const string MAHJONG_HIDE_GUOBAILAO = "MJ_DE_GBL";
    public const string MAHJONG_SHOWDOWN = "MJ_SW_DN";				//开始进入结算界面
    public const string MAHJONG_RESET_DATA = "MJ_RT_DA";			//重置一局数据
    public const string MAHJONG_REFRESH_FLOWER = "MJ_RH_FR";			//刷新花牌
    public const string MAHJONG_REFRESH_TIME = "MJ_RH_TM";			//刷新时间
    public const string MAHJONG_REFRESH_SURPLUS_COUNT = "MJ_RF_ST";	//刷新剩余残牌数量
    public const string MAHJONG_REFRESH_BOTTOM_FLOWER_COUNT = "MJ_RF_BF";	//刷新补花堆数量

    /// <summary>
    /// The two channel codes spell out LOGIN and CHANGE, breaking the two-letter pattern of most
    /// mahjong codes.
    /// </summary>
    public const string MAHJONG_LOGIN_CHANNEL = "MJ_LOGIN_CH";		//频道聊天登录
    public const string MAHJONG_CHANGE_CHANNEL = "MJ_CHANGE_CH";		//频道聊天切换频道
    /// <summary>
    /// MJ_ST_GI here and BJ_ST_GI in the BiJi region differ only in their start, as do MJ_RT_DA and
    /// BJ_RT_DA; that start is what keeps the two groups' codes apart.
    /// </summary>
    public const string MAHJONG_SIMULATE_GUI = "MJ_ST_GI";					//界面状态切换
    public const string MAHJONG_CAHT_MESSAGE = "MJ_CT_MG";					//聊天消息（传统）
    public const string MAHJONG_CHAT_IM = "MG_CT_IM";						//新版IM聊天

    public const string MAHJONG_SHOW_FLOWER_NUMBER = "MJ_SF_NM";		//显示花牌的数量

    /// <summary>
    /// The three touch codes all end in TO, so a match on the ending alone would join them.
    /// </summary>
    public const string MAHJONG_REFRESH_TOUCH = "MJ_ST_TO";			//显示出牌信息
    public const string MAHJONG_CAN_TOUCH = "MJ_CA_TO";				//提示可以出牌
    public const string MAHJONG_CANNOT_TOUCH = "MJ_CN_TO";				//提示不可出牌

    public const string MAHJONG_OUTCARD_DOWN = "MJ_OC_DW";				//出牌完成，开始状态缩小
    public const string MAHJONG_REFRESH_LEIBAOTA = "MJ_RF_BT";			//刷新雷报大字牌
    public const string MAHJONG_ROTATION_HANDCARD = "MJ_RT_HC";		//玩家手牌旋转
    public const string MAHJONG_DELETE_CLONE = "MJ_DL_CL";				//克隆物删除
                                                                        //ToPlay界面下的广播
    public const string MAGJONG_PLAY_ENTER_ROOM = "MJ_PY_EA";			//Play界面房间人物入场	
    public const string MAHJONG_DESTROY_WAIT_EFFECT = "MJ_DT_ET";		//摧毁已经存在的等待特效
    /// <summary>
    /// From here down to MAHJONG_RIVER_EFFECT each value ends in _ET, while the entry code just
    /// above ends in _EA.
    /// </summary>
    public const string MAGJONG_PLAY_PENG_EFFECT = "MJ_PG_ET";			//碰	
    public const string MAGJONG_PLAY_TING_EFFECT = "MJ_TG_ET";			//听
    public const string MAHJONG_PLAY_GANG_EFFECT = "MJ_UB_ET";			//杠
    public const string MAHJONG_PLAY_MEND_FLOWER_EFFECT = "MJ_MD_ET";	//补花
    public const string MAGJONG_PLAY_AHOLD_FLOWER_EFFECT = "MJ_AF_ET";	//暗杠
    public const string MAHJONG_PLAY_EAT_EFFECT = "MJ_ET_ET";			//吃
    public const string MAHJONG_PLAY_ZUAN_EFFECT = "MJ_UZ_ET";			//钻
    public const string MAGJONG_PLAY_HU_EFFECT = "MJ_HU_ET";			//糊
    public const string MAGJONG_PLAY_SANZHIJIAN_EFFECT = "MJ_SZJ_ET";	//三支箭
    public const string MAGJONG_PLAY_SIXIFENG_EFFECT = "MJ_SXF_ET";		//四喜风
    public const string MAGJONG_START_GAME_EFFECT = "MJ_SG_ET";			//开始游戏
    public const string MAGJONG_WAIT_GAME_EFFECT = "MJ_WG_ET";			//等待游戏
    public const string MAGJONG_FLOWER_GANG_EFFECT = "MJ_FG_ET";		//花杠
    public const string MAHJONG_BANKER_EFFECT = "MJ_BK_ET";        //荒庄
    public const string MAHJONG_RIVER_EFFECT = "MJ_RV_ET";			//荒庄
                                                                        //ToShow界面下的广播
    public const string MAHJONG_REFRESH_SHOWDOWN_CARD = "MJ_RF_SC";		//刷新虚拟牌队列
                                                                        //ToHall界面下的广播
                                                                        //CancelToPlay界面下的广播
    public const string MAHJONG_GAME_FOCUS_STATE = "MJ_GAME_FOCUS";
    public const string MAHJONG_HALL_FOCUS_STATE = "MJ_HALL_FOCUS";
    //OnInit界面下的广播
    public const string MAHJONG_REFRESH_HANDCARD = "MJ_RF_HC";				//刷新手牌
    public const string MAHJONG_CREATE_HANDCARD = "MJ_CT_HD";				//创建手牌父类UI
    public const string MAHJONG_REFRESH_MONEY = "MJ_RF_MN";				//刷新金币
    public const string MAHJONG_REFRESH_DISMISS = "MJ_DI_SS";				//刷新退群按钮显示
    public const string MAHJONG_REFRESH_ONLINE_STATE = "MJ_RF_RS";			//刷新玩家在线状态
    public const string MAHJONG_REFRESH_DIRECT = "MJ_RF_DT";				//刷新方向显示
    public const string MAHJONG_REFRESH_HUIER = "MJ_RF_HE";				//刷新灰二色变化
    public const string MAHJONG_REFRESH_READY = "MJ_RF_RE";				//刷新玩家准备状态
    public const string MAHJONG_BATTERY_POWER = "MJ_BT_PW";				//刷新电池状态
                                                                            //雷炮塔特效广播
    public const string MAGJONG_PLAY_CATHIC_EFFECT = "MJ_CT_ET";			//播放雷报塔上面的霹雳特效
                                                                            //结算界面雷报塔广播
    public const string MAGJONG_OPEN_CATHICUI = "MJ_OP_CT";            //显示雷报塔UI
    /// <summary>
    /// MJ_SHOW_CS spells out SHOW, unlike the MJ_SW_ codes above that use SW.
    /// </summary>
    public const string MAGJONG_SHOW_CATHICSTATE = "MJ_SHOW_CS";           //雷报塔状态监测
    #endregion 马将private
    #region  必鸡	
    //GameUIController	

    public const string BiJi_GUI_WAIT_STATE = "BJ_WT_SE";   //等待状态
    public const string BiJi_SEND_CARD_STATE = "BJ_SC_SE"; //发牌状态
    public const string BiJi_GUI_OUT_CARD_STATE = "BJ_OTC_SE";   //出牌状态
    public const string BiJi_GUI_USER_ACTION = "BJ_UR_AN";    //用户action操作
    public const string BiJi_GUI_USER_READY = "BJ_UR_RY";    //用户准备
    public const string BiJi_GUI_REFRESH_ROOM_DATA = "BJ_RE_RD";    //刷新房间信息
    public const string BiJi_GUI_RESET_DATA = "BJ_RT_DA";//重置一局数据
    /// <summary>
    /// BJ_BD_SS differs from the mahjong seat code MJ_BD_SS only in its start, the same pairing
    /// seen for the reset and simulate codes.
    /// </summary>
    public const string BiJi_GUI_BIND_SEATS = "BJ_BD_SS";
    public const string BiJi_GUI_STATE_HEAD = "BJ_SE_HD";    //显示玩家头像状态
    public const string BiJi_GUI_FIRST_CARD = "BJ_FT_CD";    //显示打出的第一张牌
    public const string BiJi_GUI_SELECT_CHOICE = "BJ_ST_CE";    //展示玩家可以选择的操作（碰 吃 杠）
    public const string BiJi_GUI_SHOW_CENTERHINT = "BJ_SS_CT";   //显示中心提示（庄家开始出牌 下家开始打牌）
    public const string BiJi_GUI_TIME_CENTERHINT = "BJ_TM_CT";
    public const string BiJi_GUI_SHOW_STATE_HEAD = "BJ_SS_HD";  //规则窗口显示提示头像
    public const string BiJi_GUI_HIDE_BOTTOM_HEAD = "BJ_HB_HD";   //隐藏本家头像显示头像状态
    public const string BiJi_GUI_REFRESH_NOT_OUTCARD = "BJ_RN_OT";   //本局下家不出牌
    public const string BiJi_GUI_REFRESH_SURPLUS_CARD = "BJ_RF_SC";   //刷新剩余残牌数量
    public const string BiJi_GUI_REFRESH_SCORE = "BJ_RF_SE";      //刷新得分
    public const string BiJi_GUI_REFRESH_EFFECT = "BJ_RF_EF";			//刷新牌的绿色虚线轨迹
    /// <summary>
    /// The full and single-round showdown codes differ only by the extra S in BJ_GU_SSD.
    /// </summary>
    public const string BiJi_GUI_SHOWDOWN = "BJ_GU_SD";      //结束游戏 进入全部牌结算
    public const string BiJi_GUI_SMALLSHOWDOWN = "BJ_GU_SSD";	//单小局结算
    public const string BiJi_GUI_REFRESH_GAME_LEVEL = "BJ_GR_GL";//刷新游戏级别
    public const string BiJi_GUI_HIDE_READY = "BJ_HD_RD";     //隐藏准备图标
    public const string BiJi_GUI_HIDE_OUTCARD = "BJ_HD_OC";   //隐藏已出的牌
    public const string BiJi_GUI_RESET_CARD = "BJ_RE_CD";//重置手牌
    public const string BiJi_GUI_REFRESH_CARD = "BJ_UI_CA";    //刷新手牌
    public const string BiJi_GUI_REFRESH_GAMECOUNT = "BJ_GA_CO";    //刷新当前游戏局数
    public const string BiJi_GUI_WIN = "BJ_WIN";          //刷新当前胜利者
    public const string BiJi_GUI_REFRESH_PLAYER_OFFLINE = "BJ_PL_OL";   //刷新玩家离线状态

    public const string BiJi_GUI_SHOW_END_HANDCARD = "BJ_SH_EH"; //显示三张底牌
    //UI跟随状态
    public const string BJ_GUI_RESET_CHENTERHINT = "BJ_RS_CT";   //重置提示状态

    public const string BiJi_GUI_REFRESH_GAMEINFO = "BJ_BLC";			//刷新游戏内的各种信息
    public const string BiJi_SIMULATE_GUI = "BJ_ST_GI";				//界面状态切换
    public const string BiJi_REFRESH_TIPSINFO = "BJ_RF_TIPS";			//刷新提示花色信息
    public const string BiJi_HIDE_TIPSINFO = "BJ_HIDE_TIPS";			//隐藏提示花色信息

    /// <summary>
    /// BJ_SH is the start of BJ_SH_EH above, so a StartsWith test rather than equality would
    /// confuse the two.
    /// </summary>
    public const string BiJi_GUI_SHOWHINT = "BJ_SH";					//用于摆牌结束后刷新中心提示
    public const string BiJi_GUI_SHOWSCORE = "BJ_GSC";
    public const string BiJi_GUI_REFRESH_SUBMIT = "BJ_UI_SB";

    public const string SAHRE_BIJI_INVETE_WECHAT = "SAHRE_BIJI_INVETE_WECHAT";
    /// <summary>
    /// The value begins BJ_GUI_ and shares little with its SAHRE_ constant name.
    /// </summary>
    public const string SAHRE_BIJI_SHOW_OPERATE = "BJ_GUI_SHOWOPERATEPANLE";		//刷新分享 分享成功或失败的UI
    public const string BiJi_GUI_CDSTC = "BJ_CDSTC";
    public const string BiJi_GUI_SUBMIT = "BJ_SM";
    public const string BiJi_GUI_OTHERSUBMIT = "BJ_OTSM";

    //手牌
    public const string BiJi_GUI_SORTHANDCARD = "BJ_SORT_HANDCARD";//整理手牌
    public const string BiJi_GUI_RESETHANDCARD_BYLOCK = "BJ_RESETHANDCARD_BYLOCK";//刷新手牌状态
    public const string BiJi_GUI_RESETLOCKSTATE = "BJ_RESETLOCKSTATE";//重置单组牌状态	
    public const string BiJi_GUI_REFRESHNOTICESTATE = "BJ_REFRESHNOTICESTATE";//刷新单组牌状态
    public const string BiJi_GUI_REMOVELASTCARD = "BJ_REMOVELASTCARD";//去除最小的牌或最小对子
    //刷新chengji
    public const string BiJi_GUI_REFRESHMOUNTCELL = "BJ_UI_MUC";		//显示玩家成绩	

    //聊天
    public const string BiJi_GUI_REFRESH_ROOMUSERINFO = "BJ_GUI_REFRESH_ROOMUSERINFO";
    public const string BiJi_GUI_ROOMUSERDETAIL = "BJ_GUI_ROOMUSERDETAIL ";
    public const string BiJi_GUI_ROOMUSERGIVEUPCARD = "BJ_GUI_ROOMUSERGIVEUPCARD ";

    /// <summary>
    /// These three values equal their constant names, BiJi_ start included.
    /// </summary>
    public const string BiJi_GUI_REFRESHBG = "BiJi_GUI_REFRESHBG";//刷新背景
    public const string BiJi_GUI_OPENCARDEFFECT = "BiJi_GUI_OPENCARDEFFECT";//点牌
    public const string BiJi_GUI_PEIPAIZHONG = "BiJi_GUI_PEIPAIZHONG";
    #endregion  必鸡

    #region 分享

    /// <summary>
    /// Share values mostly repeat their constant names, but the Qzone constants use mixed case
    /// while their values are all uppercase.
    /// </summary>
    public const string SHARE_QQ_IMAGE = "SHARE_QQ_IMAGE";//分享类型
    public const string SHARE_QQ_TEXT = "SHARE_QQ_TEXT";
    public const string SHARE_Qzone_TEXT = "SHARE_QZONE_TEXT";
    public const string SHARE_Qzone_IMAGE = "SHARE_QZONE_IMAGE";
    public const string SHARE_Qzone_SPEAK = "SHARE_QZONE_SPEAK";
    public const string SHARE_WECHAT_TEXT = "SHARE_WECHAT_TEXT";
    public const string SHARE_WECHAT_IMAGE = "SHARE_WECHAT_IMAGE";
    /// <summary>
    /// This value leaves out the _IMAGE_ that sits in the middle of its constant name.
    /// </summary>
    public const string SHARE_WECHAT_IMAGE_IMAGEANDTEXT = "SHARE_WECHAT_IMAGEANDTEXT";
    public const string SHARE_WECHATMOMENTS_TEXT = "SHARE_WECHATMOMENTS_TEXT";
    public const string SHARE_WECHATMOMENTS_IMAGE = "SHARE_WECHATMOMENTS_IMAGE";
    public const string SHARE_WECHATMOMENTS_IMAGEANDTEXT = "SHARE_WECHATMOMENTS_IMAGEANDRTEXT";
    public const string SAHRE_RENQIU_INVETE_WECHAT = "SAHRE_RENQIU_INVETE_WECHAT";//刷新分享 分享成功或失败的UI
    public const string SAHRE_CANGZHOU_INVETE_WECHAT = "SAHRE_CANGZHOU_INVETE_WECHAT";		//刷新分享 分享成功或失败的UI
    public const string SHARE_WECHATMOMENTS_WECHATTEXTURE = "SHARE_WECHATMOMENTS_WECHATTEXTURE";
    public const string SHARE_DAIKAI_WECHAT = "SHARE_DAIKAI_WECHAT";		//刷新微信内代开房间链接分享成功或失败的UI

    #endregion 分享

    #region 活动中心
    public const string ACTIVITY_LOAD_XML_FINISH = "ACTIVITY_LOAD_XML_FINISH";//活动配置文件下载和解析获得之后发出
    /// <summary>
    /// This value and NOTICE_ACTIVITY_LOAD_TEX_FINISH below differ only by the NOTICE_ start, so a
    /// match on the ending would join them.
    /// </summary>
    public const string ACTIVITY_LOAD_TEX_FINISH = "ACTIVITY_LOAD_TEX_FINISH";
    public const string NOTICE_ACTIVITY_LOAD_TEX_FINISH = "NOTICE_ACTIVITY_LOAD_TEX_FINISH";
    #endregion 活动中心

    #region 好友 邮件删除前异步发通知刷新红点

    /// <summary>
    /// Red point names come as show and hide pairs for friends and mail, with one value per state
    /// rather than one name carrying a flag.
    /// </summary>
    public const string HALL_SHOW_FRIEND_RED_POINT = "HALL_SHOW_FRIEND_RED_POINT";
    public const string HALL_HIDE_FRIEND_RED_POINT = "HALL_HIDE_FRIEND_RED_POINT";
    public const string HALL_SHOW_MAIL_RED_POINT = "HALL_SHOW_MAIL_RED_POINT";
    public const string HALL_HIDE_MAIL_RED_POINT = "HALL_HIDE_MAIL_RED_POINT";
    #endregion 好友 邮件

    #region vip相关通知消息
    public const string HALL_BONUS_TIME = "HALL_BONUS_TIME"; //领取救济倒计时
    public const string HALL_BONUS_REACH_UPPE = "HALL_BONUS_REACH_UPPE";	//领取上限
    public const string REFRESH_VIP = "REFRESH_VIP";//刷新VIP
    public const string REFRESH_FLAG = "REFRESH_FLAG";//刷新国旗
    #endregion vip相关通知消息

    #region 使用分享进入房间

    public const string JOIN_PRIVATE_ROOM_ERR = "JOIN_PRIVATE_ROOM_ERR";

    #endregion 使用分享进入房间
    #region 小赚聚划

    /// <summary>
    /// ZHUAN_JU_HUA is the start of ZHUAN_JU_HUA_COUNT_DOWN, so only exact comparison keeps the two
    /// apart.
    /// </summary>
    public const string ZHUAN_JU_HUA = "ZHUAN_JU_HUA";
    public const string ZHUAN_JU_HUA_COUNT_DOWN = "ZHUAN_JU_HUA_COUNT_DOWN";

    #endregion 小赚聚划

    public const string STATISTICS_REFRESHGUI = "STATISTICS_REFRESHGUI";

    public const string STATISTICS_OPEN = "STATISTICS_OPEN";

    #region 邮件
    public const string SEND_MAIL = "SEND_MAIL";
    /// <summary>
    /// SAY_HELLO is the start of this value too, so only exact comparison tells them apart.
    /// </summary>
    public const string SAY_HELLO = "SAY_HELLO";
    public const string SAY_HELLO_CANT_CLOSE = "SAY_HELLO_CANT_CLOSE";
    #endregion

    #region 战绩
    public const string REFRESH_RECORD_INFO = "REFRESH_RECORD_INFO";                                    // 战绩

    public const string REFRESH_RECORD_ROOM_INFO = "REFRESH_RECORD_ROOM_INFO";                      // 战绩-详情

    public const string REFRESH_HELP_CREAT_ROOM = "REFRESH_HELP_CREAT_ROOM";                        //代开房间
    #endregion

    /// <summary>
    /// WT_LN_RT is a short code like the game codes, unlike the SMS values below, which equal their
    /// names.
    /// </summary>
    public const string WECHAT_LOGIN_RESULT = "WT_LN_RT";
    public const string SMS_BIND_CHECK = "SMS_BIND_CHECK";
    public const string SMS_BIND_REFRESH = "SMS_BIND_REFRESH";
}
