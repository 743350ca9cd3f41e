/*
 * Holds static values that the BiJi code reads: bit masks, a color, name strings, counts,
 * positions and alpha limits. They are public static fields and not constants, so any code can
 * reassign them for every reader.
 */
using UnityEngine;

public class BiJiGlobal
{
    public BiJiGlobal()
    {
    }

    /// <summary>
    /// Masking splits a byte into its two halves: 0x3A &amp; MaskColor gives 0x30, and 0x3A &amp;
    /// MaskValue gives 0x0A.
    /// </summary>
    public static uint MaskColor = 0xf0;
    public static uint MaskValue = 0x0f;

    public static uint TypeValue = 0xff;
    /// <summary>
    /// The components are on Unity's 0 to 1 scale, and alpha defaults to 1.
    /// </summary>
    public static Color LightBlue = new Color(0.68f, 0.8f, 1.0f);

    /// <summary>
    /// Each string is looked up by callers as stored, so changing one changes every lookup that
    /// uses it.
    /// </summary>
    public static string CT_AllBlack = "quanhei";
    public static string CT_AllRed = "quanhong";
    public static string CT_AllSanTiao = "quansantiao";
    public static string CT_AllShun = "quanshun";
    public static string CT_AllShunQing = "quanshunqing";
    public static string CT_SanShunQing = "sanshunqing";
    public static string CT_ShuangSanTiao = "shuangsantiao";
    public static string CT_ShuangShunQing = "shuangshunqing";
    public static string CT_SiZhang = "sizhang";
    public static string CT_TongHua = "tongguan";
    public static string CT_TwoSizhang = "twosizhang";
    public static string CT_FirstShunqing = "firstshunqing";
    public static string CT_SanQing = "sanqing";
    public static string CT_JINDAI = "txjindai";
    public static string CT_JINDAIXUANZHUAN = "txjindaixuanzhuan";
    public static string CT_JINBI = "txjinbi";
    public static string CT_QiangZhuang = "qiangzhuang";
    public static string CT_BuQiangZhuang = "buqiangzhuang";
    public static string CT_1BEI = "1bei";
    public static string CT_2BEI = "2bei";
    public static string CT_4BEI = "4bei";
    public static string CT_8BEI = "8bei";

    public static string CT_RF_WIN = "win";

    public static int MAX_COUNT = 54;
    public static int MAX_ROUND = 50;
    public static int MAX_CARDS = 9;
    public static int MAX_OUT_CARDS = 9;
    public static float CARDDIS = 140f;
    public static float CARD_WEIGHT = 25;
    public static float CARD_HEIGHT = 60;
    public static Vector3 STARTPOS = new Vector3(0, 0, 0);
    public static Vector3 SEATLEFTPOS = new Vector3(30, -40, 0);
    public static Vector3 SEATLEFTENDPOS = new Vector3(125, -40, 0);
    public static Vector3 SEATRIGHTPOS = new Vector3(-30, -40, 0);
    public static Vector3 SEATRIGHTENDPOS = new Vector3(-80, -40, 0);
    public static Vector3 SEATBOTTOMPOS = new Vector3(0, 0, 0);
    public static Vector3 SEATBOTTOMENDPOS = new Vector3(-20, 100, 0);
    /// <summary>
    /// The alpha bounds span Unity's full range from 0 to 1.
    /// </summary>
    public static float MaxAlpha = 1.0f;
    public static float MinAlpha = 0.00f;
    public static int SurplusNumber = 10;

    public static string RunFastRoom = "RF_BJ";

    public static float spineHeightIndex = 35;
}
