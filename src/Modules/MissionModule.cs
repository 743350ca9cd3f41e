/// <summary>
/// 任务：向服务器要任务数据（MISSION，回 MISSION，没有任务），收到后发 SMD
/// </summary>
public class MissionModule : BaseObject
{
    public MissionModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        Net.NetManager.GetInstance().AddCallback("MISSION", RevcMissionData);
        base.OnLoad();
    }

    public void SendAskMissionData()
    {
        Net.NetManager.GetInstance().SendMsgToServer("MISSION");
    }

    /// <summary>
    /// The reply body is never read. It only triggers the SMD notification, so listeners fetch
    /// whatever they need themselves.
    /// </summary>
    private void RevcMissionData(Net.Message msg)
    {
        Notification notify = new Notification("SMD", this, null);
        notify.Send();
    }
}
