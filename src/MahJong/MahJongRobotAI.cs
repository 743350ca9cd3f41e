namespace MahJong
{
    /// <summary>
    /// 麻将托管 AI（场景只留了字段）
    /// </summary>
    public class MahJongRobotAI
    {
    }
}
