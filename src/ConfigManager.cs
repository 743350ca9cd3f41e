/*
 * Holds process-wide settings (version, debug flag, game reference, language) and runs each
 * configuration loader in a fixed order through Load; activity settings load separately from text
 * that the caller supplies.
 */
using UnityEngine;


public static class ConfigManager
{
	public static string     Version = string.Empty;
	public static bool	     IsDebug = true;
    /// <summary>
    /// 游戏引用
    /// </summary>
    public static IGame Game { set; get; }
    /// <summary>
    /// 语言类型
    /// </summary>
    public static string Language { set; get; }

    /// <summary>
    /// 游戏表格的加载
    /// </summary>
    public static void Load()
    {
		GameConfig.Instance.Load();
        ChatConfig.Instance.Load();
        PlayerConfig.Instance.Load();
        ClientConfig.Instance.Load();
		MessageConfig.Instance.Load();

        MahJongConfig.Instance.Load();
        MahJongCardConfig.Instance.Load();
        GameCreateRoomCost.Instance.Load();

        BiJiCardConfig.Instance.Load();
        BiJiConfig.Instance.Load();
		ShopConfig.Instance.Load();
    }

    /// <summary>
    /// Hands the raw XML text to ActivityConfig, which resets its values before parsing.
    /// </summary>
    public static void LoadActivityConfig(string text)
    {
        ActivityConfig.Instance.Load(text);
    }
}
