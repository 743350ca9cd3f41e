using UnityEngine;

/// <summary>
/// 场景：Game.CreateScene 换关卡后创建并 Load，每帧 OnUpdate，换下一个场景时 Release（关掉全部界面）
/// </summary>
public class BaseScene : BaseObject
{
    /// <summary>
    /// 关卡名，Load 之后由 Game 设置
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// 加载完成：通知 GAME_SCENE，内容是关卡名（PlayerData 据此区分大厅和游戏）
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();
        Notification notify = new Notification(NotificationNames.GAMESCENE_CHANGECOMPLETE, this, Application.loadedLevelName);
        notify.Send();
    }

    public virtual void OnUpdate(float deltaTime)
    {
    }
}
