// Stand-in for the project's PlatformTools, which reaches the phone (Android/iOS native side): clipboard, battery, device id, launch parameters, Alipay/WeChat Pay.
using System;
using UnityEngine;

/// <summary>
/// 平台调用。这里没有手机：剪贴板和广播只记日志，没有启动参数，支付一律未支付。
/// </summary>
public class PlatformTools
{
    private static PlatformTools mIns;

    public static PlatformTools GetIns()
    {
        if (mIns == null)
        {
            mIns = new PlatformTools();
        }
        return mIns;
    }

    public void CopyTextToClipboard(string text)
    {
        Debug.Log("PlatformTools clipboard: " + text);
    }

    public void StartReceiveBatteryBroadcast()
    {
        Debug.Log("PlatformTools: no battery broadcast");
    }

    public void StopReceiveBatteryBroadcast()
    {
    }

    /// <summary>
    /// 设备 ID：本机名
    /// </summary>
    public string GetAndroidID()
    {
        return Environment.MachineName;
    }

    /// <summary>
    /// 读启动参数（邀请链接里的房间号）；这里没有启动参数
    /// </summary>
    public void GetAndroidParamters()
    {
    }

    public void ZhiFuBaoPay(string order)
    {
        Debug.Log("PlatformTools: Alipay order not paid");
    }

    public void WeChatPay(string order)
    {
        Debug.Log("PlatformTools: WeChat Pay order not paid");
    }

    /// <summary>
    /// 两个经纬度之间的距离，公里
    /// </summary>
    public static double GetDistance(double longitude1, double latitude1, double longitude2, double latitude2)
    {
        const double EARTH_RADIUS = 6378.137;
        double radLat1 = latitude1 * Math.PI / 180.0;
        double radLat2 = latitude2 * Math.PI / 180.0;
        double a = radLat1 - radLat2;
        double b = (longitude1 - longitude2) * Math.PI / 180.0;
        double s = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
        return s * EARTH_RADIUS;
    }
}
