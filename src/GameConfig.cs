/*
 * Declares plain data records for rooms, games, mail, friends, bonuses, VIP rates, cooldowns,
 * safe-box saving, input limits, visitors, backpack size, service URLs, SMS, payment and formula
 * strings. It also declares part of the partial GameConfig class, with its game list, room table
 * and audit flag. Only RoomData has behaviour here: two checks on its game_type text. Fields start
 * at zero, false or empty strings, except the VipPlusData values, which start at 1.0.
 */
using System.Collections.Generic;

public class RoomData
{
	public int enter_score = 0;
	public string room_type = string.Empty;		// 房间类型，值:RoomType，如：CardNiuNiuAnTe
	public string game_type = string.Empty;		// 游戏类型，值:GameType，如：CardNiuNiu
	public string chall_type = string.Empty;	// 难度值类型，值:ChallengeType，如：General
	public string room_name = string.Empty;		// 房间显示的名字
	public string room_icon = string.Empty;		// 房间显示的图标
	public string room_back = string.Empty;		// 房间列表需要显示的背景
	public string room_scenes = string.Empty;	// 房间显示的场景
    public string flower_name = string.Empty;

	public string game_name = string.Empty;

    /// <summary>
    /// Exact, case-sensitive comparison with the game_type text; any other value, including the
    /// empty default, gives false.
    /// </summary>
    public bool IsJinYuanZi()
    {
        return (game_type == "MahJongJinYuanZi");
    }

    /// <summary>
    /// Same exact comparison as IsJinYuanZi against a different name, so at most one of the two is
    /// true for a given room.
    /// </summary>
    public bool IsChangKaiTou()
    {
        return (game_type == "MahJongChangKaiTou");
    }
}

/// <summary>
/// 游戏数据
/// </summary>
public class GameData
{
	public string game_type = string.Empty;		// 游戏类型，值:GameType，如：CardNiuNiu
	public string game_name = string.Empty;		// 游戏显示的名字
	public string game_icon = string.Empty;		// 游戏显示的图标
    public string game_back = string.Empty;
	public string game_scene = string.Empty;	// 游戏显示的场景
	public List<string> roomList = new List<string>();
}

/// <summary>
/// 邮箱
/// </summary>
public class MailData
{
    public int mMailMaxShowNum = 0;     //邮件展示最大数量
}

/// <summary>
/// 玩家关系数据数据
/// </summary>
public class FriendNumData
{
    public int mFriendMaxShowNum = 0;     //玩家关系展示最大数量
}

public class BonusData
{
    public double bonus_Time = 0.0;
    public int bonus_Money = 0;
    public int bonus_Count = 0;
}

public class VipPlusData
{
    /// <summary>
    /// These start at 1.0 rather than 0, and keep that value for any field not assigned elsewhere.
    /// </summary>
    public double shop_plus = 1.0;
    public double bonus_plus = 1.0;
    public double signin_plus = 1.0;
}


public class CoolingsData
{        
    public int cooling_Time = 0;
}

public class SafeSaveMoneyData
{        
    /// <summary>
    /// The money amounts are long, so values beyond the int range fit; save_Rate is a double.
    /// </summary>
    public long self_Money_Min = 0;
    public long free_Save_Rate_Money = 0;
    public long max_Save_Rate_Money = 0;
    public double save_Rate = 0.0;
}

public class InputData
{
    /// <summary>
    /// Length limits for name, note and safe password input, each 0 until assigned.
    /// </summary>
    public int name_max_long = 0;
    public int note_max_long = 0;
    public int safe_psw_max_long = 0;
}

public class VisitorData
{
    public int visitor_number = 0;
}

public class BackpackData
{
    public int MaxSize = 0;
}

public class GameUrlData
{
    /// <summary>
    /// Every URL starts as an empty string until assigned.
    /// </summary>
    public string retmsg_url = string.Empty;
    /// <summary>
    /// 远程登录请求地址链接
    /// </summary>
    public string login_url = string.Empty;
    /// <summary>
    /// 绑定手机
    /// </summary>
    public string bind_url = string.Empty;
    /// <summary>
    /// 游客登录转正
    /// </summary>
    public string usekey_url = string.Empty;
    /// <summary>
    /// 支付界面
    /// </summary>
    public string pay_url = string.Empty;
    /// <summary>
    /// 提交反馈界面
    /// </summary>
    public string report_url = string.Empty;

    public string sms_url = string.Empty;

    public string sms_bind_url = string.Empty;

    public string sms_check_url = string.Empty; 

    public string sms_bind_check = string.Empty;

    public string sms_repwd_url = string.Empty;


    /// <summary>
    ///  支付宝协议
    /// </summary>
    public string alipay_url = string.Empty;

    public string uphead = string.Empty;

    public string activity_url = string.Empty;

    /// <summary>
    /// SERVER_LIST_CONFIG_URL
    /// </summary>
    public string server_cfg_url = string.Empty;

    public string pay_ios_url = string.Empty;

    /// <summary>
    /// 微信app支付
    /// </summary>
    public string wechat_pay_url = string.Empty;

    public string wechat_info = string.Empty;
}

/// <summary>
/// SMS_NtervalTime is an int and starts at 0; url starts empty.
/// </summary>
public class SMSData
{
    /// <summary>
    /// SMS_NtervalTime
    /// </summary>
    public int SMS_NtervalTime = 0;
    public string url = string.Empty;
}

public class AlipayData
{
    public string url = string.Empty;
}

/// <summary>
/// Each formula is kept as text; nothing here evaluates it.
/// </summary>
public class Formula
{
    public string lv_bouns_plus_money = string.Empty;
    public string get_son = string.Empty;
    public string get_bet_1 = string.Empty;
    public string get_bet_2 = string.Empty;
    public string get_bet_3 = string.Empty;
    public string get_bet_4 = string.Empty;
    public string get_bet_5 = string.Empty;
}

public class PaoMaDengShowData
{
    /// <summary>
    /// count and horn_id are plain integers that start at 0.
    /// </summary>
    public int count = 0;
    public int horn_id = 0;
}

public class JiFenClearData
{
    public int id = 0;
}

/// <summary>
/// 游戏公用配置
/// </summary>
public partial class GameConfig
{
    /// <summary>
    /// Games are kept in list order; rooms sit in a string-keyed table.
    /// </summary>
    private List<GameData> mListGameData = new List<GameData>();
    private Dictionary<string, RoomData> mDictRoomData = new Dictionary<string, RoomData>();


    /// <summary>
    /// 是否苹果审核
    /// </summary>
    public bool IsAppleAudit = false;
}
