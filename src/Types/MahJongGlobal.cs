/*
 * The tile tests classify a uint by its suit nibble (MaskColor) and number nibble (MaskValue), or
 * by plain range checks, so they need no lookup table. The MahJong namespace adds seat, meld-bit,
 * bar and state codes that are compared against message fields.
 */
using UnityEngine;
using SolnoVia;

/// <summary>
/// 麻将（和比鸡共用）的常量：透明度、颜色、牌的掩码和分类、手牌上限。
/// 牌 = 花色|点数：0x01-0x09 万，0x11-0x19 条，0x21-0x29 筒，0x31-0x34 东南西北，0x35-0x37 中发白，0x41-0x48 花。
/// </summary>
public static class MahJongGlobal
{
    public const float MinAlpha = 0f;
    public const float MaxAlpha = 1f;

    public static readonly Color SelectMaxColor = new Color(1f, 1f, 1f);       // 正常
    public static readonly Color SelectMinColor = new Color(0.5f, 0.5f, 0.5f); // 变暗
    public static readonly Color HuierColor = new Color(1f, 0.85f, 0.3f);      // 会儿牌
    public static readonly Color SelfNameColor = new Color(1f, 0.84f, 0f);     // 自己的名字

    public const uint MaskValue = 0x0F;
    public const uint MaskColor = 0xF0;

    public const int MaxHandNum = 13;      // 手牌格 0..12，第 13 格是摸到的牌
    public const int InitHandCard = 13;    // 创建手牌实例 0..InitHandCard
    public const int AholdIndex = 14;      // 摸到的那张牌的编号，不是手牌位置

    public const string MahjongRoom = "MJ_7";
    public const string WaitGame = "dengdaiyouxi";

    public static readonly string[] DIRECTARRAY = { "direct_east", "direct_south", "direct_west", "direct_north" };

    /// <summary>
    /// Holds the same 0x41..0x48 range that IsExistAllFlower checks, so changing one range means
    /// changing the other.
    /// </summary>
    public static readonly uint[] Flowerlist = { 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48 };

    /// 房间玩法位（other_info_kind）
    public enum MJCardConfig
    {
        kGiveUp = 0x1,      // [1] 可以弃牌
        kWithKing = 0x2,    // [0] 带双王
    }

    // 万条筒
    public static bool IsExistCommonCard(uint card)
    {
        uint value = card & MaskValue;
        // Suits 0x00, 0x10 and 0x20 pass the first test, and the number must be 1..9. For example,
        // 0x19 gives suit 0x10 and number 9, so it is true. 0x1A (number 10) and 0x31 (suit 0x30)
        // are false.
        return (card & MaskColor) <= 0x20 && value >= 1 && value <= 9;
    }

    // 东南西北
    public static bool IsExistAllSidesCard(uint card)
    {
        return card >= 0x31 && card <= 0x34;
    }

    // 中发白
    public static bool IsExistAllZfbCard(uint card)
    {
        return card >= 0x35 && card <= 0x37;
    }

    public static bool IsExistAllFlower(uint card)
    {
        return card >= 0x41 && card <= 0x48;
    }

    // 手里多一张（刚摸了牌）：张数 % 3 == 2
    public static bool CheckCardNormal(int count)
    {
        // 14 % 3 = 2 and 11 % 3 = 2 give true, while 13 % 3 = 1 gives false. A negative count
        // leaves a negative remainder and gives false.
        return count % 3 == 2;
    }
}

namespace MahJong
{
    /// 座位位置，值是 MahJongInitData 的 seats；DIRECT1..4 是同样的四个位置
    public enum MahJongSeats
    {
        BOTTOM = 0,
        RIGHT = 1,
        TOP = 2,
        LEFT = 3,
        DIRECT1 = BOTTOM,
        DIRECT2 = RIGHT,
        DIRECT3 = TOP,
        DIRECT4 = LEFT,
    }

    public static class TMahJongSeats
    {
        public const MahJongSeats LOCAL_SEAT = MahJongSeats.BOTTOM;    // 自己总在下面
    }

    /// MessageConfig 的文字编号
    public enum MaJiang
    {
        CASH_RETURN_CLIENT_SHOWDOWNTIME = 51,
        ROOMNUMBER_PLAYINGSCENESGUI = 163,
    }

    /// 组合类型（MsgCardData.wik 的位）
    public enum MahJongCardMePqAction
    {
        /// <summary>
        /// These are bit flags, so one wik value can hold several. For example, 0x11 means WIK_LEFT
        /// plus WIK_PENG, so test with &amp; rather than ==.
        /// </summary>
        WIK_LEFT = 0x1,
        WIK_CENTER = 0x2,
        WIK_RIGHT = 0x4,
        WIK_PENG = 0x10,
        WIK_GANG = 0x20,
    }

    public enum EWeaveAction
    {
        /// <summary>
        /// WIK_PENGPENG and WIK_GANG share their values with WIK_PENG and WIK_GANG above, so those
        /// bits mean the same under either enum.
        /// </summary>
        WIK_PENGPENG = 0x10,
        WIK_GANG = 0x20,
        WIK_SAN_GENG = 0x100,   // 三支箭
        WIK_SI_GENG = 0x200,    // 四喜风
    }

    /// 杠的类型（MsgCardData.barkind）
    public static class MahJongBarKind
    {
        public const uint BAR_MING = 1;
        public const uint BAR_AN = 2;
        public const uint BAR_BU = 3;
    }

    public enum MS_TGangKind
    {
        /// <summary>
        /// The cast turns the uint constant into an enum value, so GASTANDING equals BAR_AN, which
        /// is 2.
        /// </summary>
        GASTANDING = (int)MahJongBarKind.BAR_AN,    // 暗杠
    }

    /// 和 mFSM.State.State 比较
    public static class MahJongGameState
    {
        public const TMahJongState MJGS_RECORD_PLAY = TMahJongState.EM_MAHJONG_STATE_HAND_MENF_FLOWER;   // 发完首牌以后
    }

    public enum MahJongCardNoodles
    {
        CARD_FACE,
        CARD_BACK,
    }
}

/// 麻将场景基类（麻将部分再补全），比鸡只用它的人数
public partial class GameMahJongBaseScene
{
    public enum EPlayCount
    {
        PlayCount_Fourth = 4,   // 最后一个座位号（0..4）
    }
}
