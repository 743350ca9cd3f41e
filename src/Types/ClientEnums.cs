// 客户端自己的枚举和常量（不是协议里的）

/// 帮助/战绩界面的玩法页签
public enum EnumGameHelpTab
{
    BiJi,
    JingDianGDY,
    HuoPinGDY,
}

/// 创建房间的玩法页签
public enum EnumRoomTab
{
    RunFast,
    BIJI,
    /// <summary>
    /// Aliased to RunFast, so both names are 0 and cannot be separate case labels, and converting 0
    /// back to a name may give either one. RenQiu then jumps to 3, so its value does not follow
    /// from its position.
    /// </summary>
    CangZhou = RunFast,     // 麻将的三种玩法（RunFast 页签）按沧州初始化创建界面
    RenQiu = 3,
}

/// 游戏种类，按名字存进 PlayerData.SelectGame，和 GameConfig 的 game_type 比较
public enum EnumGameType
{
    /// <summary>
    /// The member names are what gets stored and compared, so renaming one breaks matches with
    /// saved selections and game_type strings; the numeric values 0..2 play no part there.
    /// </summary>
    MahJong,
    BIJI,
    BlackJack,
}

public enum EnumShowDownTab
{
}

public enum EnumShopTab
{
    BuyMoney,
}

public enum EnumPlayerDataTab
{
    UserDate,
}

/// 分享编号（SharePrototype 的 ID）
public enum EnumShare
{
    GameOver = 12000003,
}

/// 聊天频道，值是 ChatConfig 里 ChannelChat 的 id（调用处当 int 传）
public static class EnumChatType
{
    /// <summary>
    /// These are plain int constants rather than an enum, so they pass to int parameters without a
    /// cast. The compiler will not reject a channel number that is not listed here.
    /// </summary>
    public const int World = 1;
    public const int Expression = 2;
}

public enum GameLoginState
{
    START,
}

/// MessageConfig 的文字编号
public enum NormalMessage
{
    LABELADVICE = 800,
    LABELBUY = 801,
}

/// 到达后还要播特效的礼物（道具 ID，和 ClientConfig 的 effect id 相同）
public enum StoreSpecialEffectID
{
    eFlower1 = 5010001,
    eFlower2 = 5010002,
    eRing = 5010003,
}

/// 比鸡喜牌事件，值是 BiJiConfig 里 biji_showdown_event 的 val
public enum EnumBiJiShowDownEvent
{
    /// <summary>
    /// There are no explicit values, so members count up from 0 in declaration order:
    /// Double_In_Sequence is 0, SundryCard 1, and so on to TONGHUAQIANGGUI at 11. Inserting or
    /// reordering a member changes every later value.
    /// </summary>
    EnumBiJiShowDownEvent_Double_In_Sequence,
    EnumBiJiShowDownEvent_SundryCard,
    EnumBiJiShowDownEvent_Mixed_In_Sequence,
    EnumBiJiShowDownEvent_Double_Striphe,
    EnumBiJiShowDownEvent_GAO_Fu_Shuai,
    EnumBiJiShowDownEvent_XIAO_Fu_Shuai,
    EnumBiJiShowDownEvent_ZHIZUN_QING_LONG,
    EnumBiJiShowDownEvent_QIAN_GUI,
    EnumBiJiShowDownEvent_TIANGANG,
    EnumBiJiShowDownEvent_HUANGANG,
    EnumBiJiShowDownEvent_SANTONGHUASHUN,
    EnumBiJiShowDownEvent_TONGHUAQIANGGUI,
}

/// 理牌提示，值是 BiJiGameGUI.NotifiGetSTCCard 的分支
public enum EnumBiJiCardTypeNotice
{
    /// <summary>
    /// Starts at 1, so the default value 0 has no name in this enum.
    /// </summary>
    TongHua = 1,
    TongHuaShun = 2,
    SanTiao = 3,
}

public enum BiJienXCollocateMode
{
}

public enum BiJienYCollocateMode
{
}

/// 牛牛牌型语音（音效 ID：_1 男声，_2 女声）
public enum Sound_Id
{
    /// <summary>
    /// Each id is 10006000 + 10×n + voice, where n runs 1..6 down the list and voice is 1 or 2. For
    /// example, ox4 with voice 2 gives 10006000 + 40 + 2 = 10006042.
    /// </summary>
    NiuNiu_card1member_1 = 10006011,
    NiuNiu_card1member_2 = 10006012,
    NiuNiu_ox2member_1 = 10006021,
    NiuNiu_ox2member_2 = 10006022,
    NiuNiu_ox3member_1 = 10006031,
    NiuNiu_ox3member_2 = 10006032,
    NiuNiu_ox4member_1 = 10006041,
    NiuNiu_ox4member_2 = 10006042,
    NiuNiu_ox5member_1 = 10006051,
    NiuNiu_ox5member_2 = 10006052,
    NiuNiu_ox6member_1 = 10006061,
    NiuNiu_ox6member_2 = 10006062,
}

/// 麻将创建房间的蒙数，转成 TGameSpecialKind 用（和它已有的位不重）
public enum SpecialKind
{
    /// <summary>
    /// Each value is a single bit, so a meng choice is tested with &amp; on the combined kind; a
    /// kind of 0x5, for example, has SpecialKind_meng_two set.
    /// </summary>
    SpecialKind_meng_zero = 0x2,
    SpecialKind_meng_two = 0x4,
    SpecialKind_meng_four = 0x8,
}

namespace BiJi
{
    /// 座位位置（不是座位组件 BiJiBaseSeats）
    public enum BiJiSeats
    {
        BOTTOM,
        RIGHT,
        CENTER,
        LEFT,
        LAST,
    }

    /// 牌面值（value 掩码后的值，A 是 1）
    public enum E_CARD_NUMBER
    {
        /// <summary>
        /// For example, card 0x2B masks to 0x0B = 11, which is E_CARD_NUMBER_J. Masked values 0, 14
        /// and 15 have no member.
        /// </summary>
        E_CARD_NUMBER_A = 1,
        E_CARD_NUMBER_2 = 2,
        E_CARD_NUMBER_3 = 3,
        E_CARD_NUMBER_4 = 4,
        E_CARD_NUMBER_5 = 5,
        E_CARD_NUMBER_6 = 6,
        E_CARD_NUMBER_7 = 7,
        E_CARD_NUMBER_8 = 8,
        E_CARD_NUMBER_9 = 9,
        E_CARD_NUMBER_10 = 10,
        E_CARD_NUMBER_J = 11,
        E_CARD_NUMBER_Q = 12,
        E_CARD_NUMBER_K = 13,
    }

    /// 跑得快出牌语音（音效 ID）：5x 单张，2x 对子，末位 1..13 对应牌 2..A
    public enum enumGameAudioType
    {
        /// <summary>
        /// Each block restarts at its explicit value and the rest count up by one. So
        /// EGAT_runfast_combine_513_boy is 10005113 and EGAT_runfast_combine_25_girl is 10005405.
        /// Inserting a member shifts every later id in its block.
        /// </summary>
        EGAT_runfast_combine_51_boy = 10005101,
        EGAT_runfast_combine_52_boy,
        EGAT_runfast_combine_53_boy,
        EGAT_runfast_combine_54_boy,
        EGAT_runfast_combine_55_boy,
        EGAT_runfast_combine_56_boy,
        EGAT_runfast_combine_57_boy,
        EGAT_runfast_combine_58_boy,
        EGAT_runfast_combine_59_boy,
        EGAT_runfast_combine_510_boy,
        EGAT_runfast_combine_511_boy,
        EGAT_runfast_combine_512_boy,
        EGAT_runfast_combine_513_boy,
        EGAT_runfast_combine_51_girl = 10005201,
        EGAT_runfast_combine_52_girl,
        EGAT_runfast_combine_53_girl,
        EGAT_runfast_combine_54_girl,
        EGAT_runfast_combine_55_girl,
        EGAT_runfast_combine_56_girl,
        EGAT_runfast_combine_57_girl,
        EGAT_runfast_combine_58_girl,
        EGAT_runfast_combine_59_girl,
        EGAT_runfast_combine_510_girl,
        EGAT_runfast_combine_511_girl,
        EGAT_runfast_combine_512_girl,
        EGAT_runfast_combine_513_girl,
        EGAT_runfast_combine_21_boy = 10005301,
        EGAT_runfast_combine_22_boy,
        EGAT_runfast_combine_23_boy,
        EGAT_runfast_combine_24_boy,
        EGAT_runfast_combine_25_boy,
        EGAT_runfast_combine_26_boy,
        EGAT_runfast_combine_27_boy,
        EGAT_runfast_combine_28_boy,
        EGAT_runfast_combine_29_boy,
        EGAT_runfast_combine_210_boy,
        EGAT_runfast_combine_211_boy,
        EGAT_runfast_combine_212_boy,
        EGAT_runfast_combine_213_boy,
        EGAT_runfast_combine_21_girl = 10005401,
        EGAT_runfast_combine_22_girl,
        EGAT_runfast_combine_23_girl,
        EGAT_runfast_combine_24_girl,
        EGAT_runfast_combine_25_girl,
        EGAT_runfast_combine_26_girl,
        EGAT_runfast_combine_27_girl,
        EGAT_runfast_combine_28_girl,
        EGAT_runfast_combine_29_girl,
        EGAT_runfast_combine_210_girl,
        EGAT_runfast_combine_211_girl,
        EGAT_runfast_combine_212_girl,
        EGAT_runfast_combine_213_girl,
    }
}
