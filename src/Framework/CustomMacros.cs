/// <summary>
/// 自定义的常量
/// </summary>
public class CustomMacros
{
    /// <summary>
    /// 本次运行中第一次进入大厅、游戏的标记位
    /// </summary>
    public enum EFirstEnterHall
    {
        EFEH_HELL = 1,
        EFEH_GAME = 2,
    }
}
