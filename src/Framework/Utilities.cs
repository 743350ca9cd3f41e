using System;
using UnityEngine;

/// <summary>
/// 常用工具
/// </summary>
public class Utilities
{
    /// <summary>
    /// 金币掉落的音效
    /// </summary>
    private const int FALL_COIN_AUDIO_ID = 10002015;

    /// <summary>
    /// 本地时间，秒（Unix 时间）
    /// </summary>
    public static long getTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 秒数显示成 分:秒
    /// </summary>
    public static string toTimeString(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Unix 时间（秒）显示成本地的日期和时间
    /// </summary>
    public static string getDateAndTimeText(long time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    }

    /// <summary>
    /// 按距离和速度算出飞行的时间
    /// </summary>
    public static float GetRunTime(Vector3 from, Vector3 to, float speed)
    {
        return Vector3.Distance(from, to) / speed;
    }

    public static void PlayFallCoinEffect()
    {
        AudioManager.Instance.PlayGameAudio(FALL_COIN_AUDIO_ID);
    }
}
