/// <summary>
/// 大厅场景（关卡 LobbyGUI）：打开大厅界面
/// </summary>
public class MainGameScene : BaseScene
{
    /// <summary>
    /// Opens the hall UI before base.OnLoad sends the scene-change notification.
    /// </summary>
    protected override void OnLoad()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.HALLGUI);
        base.OnLoad();
    }
}
