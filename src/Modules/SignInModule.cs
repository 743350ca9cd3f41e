/*
 * Sends SIGN the first time each day that a GAME_SCENE notification names LobbyGUI, and stores the
 * reply. The reply is a MsgPlayerInfo saved into PlayerData, which updates the sign-in time that
 * the day check reads. The sign-in UI opens only when the reply carries money. GetSignInMoney
 * lists the daily rewards from the prototype table.
 */
using System.Collections.Generic;
using System.IO;
using ATTRIB_TYPE;
using Net;
using SolnoVia;

/// <summary>
/// 七日签到：每天第一次进大厅时向服务器签到，领到奖励就打开签到界面。
/// 奖励金额来自 SignInSevenProtoType 表。
/// </summary>
public class SignInModule : BaseObject
{
    private PlayerData mPlayerData;

    public SignInModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        MessageController.Instance.AddNotification("GAME_SCENE", NotifyChangeScene);
        NetManager.GetInstance().AddCallback("SIGN", RevcSignIn);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("GAME_SCENE", NotifyChangeScene);
        base.OnRelease();
    }

    /// <summary>
    /// 连续第 1..7 天的奖励金币
    /// </summary>
    public List<int> GetSignInMoney()
    {
        List<int> list = new List<int>();
        // The order follows the prototype table. A missing table gives an empty list, and entries
        // of another type are skipped.
        List<PrototypeData> dataList = PrototypeManager.GetInstance().GetDataListByType("SignInSevenProtoType");
        if (dataList == null)
        {
            return list;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            SignInSevenProtoType data = dataList[i] as SignInSevenProtoType;
            if (data != null)
            {
                list.Add(data.GetPrototypeValue<int>(TAttribType.TATTRIB_TYPE_MONEY));
            }
        }
        return list;
    }

    //进大厅时今天还没签到就签到
    private void NotifyChangeScene(Notification notify)
    {
        if (notify == null || (notify.Content as string) != "LobbyGUI")
        {
            return;
        }
        long day = 3600 * 24;
        // Both times are cut into whole days of 3600 × 24 = 86400 units. For example, 90000 and
        // 170000 both give day 1, so no request is sent.
        if (mPlayerData.SIGNINTIME / day == Game.Instance.GetServerTime() / day)
        {
            return;
        }
        NetManager.GetInstance().SendMsgToServer("SIGN");
    }

    //SIGN：签到天数和时间；带 money 时是今天刚领到的奖励
    void RevcSignIn(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgPlayerInfo data = Game.Serial.Deserialize(stream, null, typeof(MsgPlayerInfo)) as MsgPlayerInfo;
        mPlayerData.SavePlayerData(data);
        // A SIGN reply without money still updates PlayerData but opens nothing.
        if (data.moneySpecified)
        {
            UIManager.GetInstance().OpenUI(EnumUIType.SignInGUI);
        }
    }
}
