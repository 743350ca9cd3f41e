/*
 * Builds one parameter dictionary per event and reports it to TalkingData under a fixed event
 * name.
 */
using System.Collections.Generic;

/// <summary>
/// TalkingData 统计的上报
/// </summary>
public class TalkingDataManager
{
    /// <summary>
    /// 玩家的基础数据
    /// </summary>
    public static void TDSaveMyBaseData(PlayerData playerData)
    {
        Dictionary<string, object> paraMap = new Dictionary<string, object>();
        // PID is sent as text and LEVEL as an int.
        paraMap.Add("PID", playerData.PID.ToString());
        paraMap.Add("NAME", playerData.NAME);
        paraMap.Add("LEVEL", (int)playerData.LEVEL);
        paraMap.Add("MONEY", playerData.MONEY);
        TalkingDataGA.OnEvent("玩家基础数据", paraMap);
    }

    /// <summary>
    /// 使用道具花费（如开房间的房卡）
    /// </summary>
    public static void TDSaveMySpendMoneyForUseItem(string itemName, int count)
    {
        Dictionary<string, object> paraMap = new Dictionary<string, object>();
        // The item name itself is the key, so each item becomes its own parameter, with the count
        // as its value.
        paraMap.Add(itemName, count);
        TalkingDataGA.OnEvent("使用道具", paraMap);
    }
}
