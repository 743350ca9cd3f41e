/*
 * Sends the device position to the server once per StartGPS call. The coroutine runs on Game and
 * starts the location service. It polls once a second while the service is still initializing, and
 * sends only if the service reaches Running. After starting the service, it stops it whether or
 * not a position was sent.
 */
using System.Collections;
using Net;
using SolnoVia;
using UnityEngine;

/// <summary>
/// 定位：打开设备定位，拿到位置后发给同桌（RN，MsgPrizePool{prize_pool=pid, room_type="纬度$经度"}）
/// </summary>
public class LocationModule : BaseObject
{
    private PlayerData mPlayerData;

    public LocationModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        base.OnLoad();
    }

    public void StartGPS()
    {
        Game.Instance.StartCoroutine(SendLocation());
    }

    IEnumerator SendLocation()
    {
        // 用户没开定位就不发，同桌看到“距离未知”
        if (!Input.location.isEnabledByUser)
        {
            yield break;
        }
        Input.location.Start();
        int maxWait = 20;
        // Because the decrement happens after the check, there are at most 20 one-second waits.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait-- > 0)
        {
            yield return new WaitForSeconds(1);
        }
        if (Input.location.status == LocationServiceStatus.Running)
        {
            MsgPrizePool msg = new MsgPrizePool();
            msg.prize_pool = mPlayerData.PID;
            msg.room_type = Input.location.lastData.latitude + "$" + Input.location.lastData.longitude;
            NetManager.GetInstance().SendMsgToServer("RN", msg);
        }
        Input.location.Stop();
    }
}
