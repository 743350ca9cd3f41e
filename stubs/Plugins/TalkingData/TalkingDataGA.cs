// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAVirtualCurrency): logs what would be reported.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appID, string channelId) { Debug.Log("TalkingDataGA.OnStart " + appID + " " + channelId); }
    public static void OnEnd() { Debug.Log("TalkingDataGA.OnEnd"); }

    /// <summary>
    /// Events and charges only go to the log here. The real TalkingData SDK records them and
    /// reports them to its analytics service.
    /// </summary>
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder("TalkingDataGA.OnEvent " + actionId);
        if (parameters != null)
            foreach (KeyValuePair<string, object> kv in parameters) sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
        Debug.Log(sb.ToString());
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId) { Debug.Log("TDGAVirtualCurrency.OnChargeSuccess " + orderId); }
}
