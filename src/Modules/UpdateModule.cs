/// <summary>
/// 启动时的加载：每一步发 LOGIN_REFRESH_LOADING_TEXT（UpdateGUI 按不同的文字计数）
/// </summary>
public class UpdateModule : BaseObject
{
    public UpdateModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 资源都在本地（IsUseLocalFile），不下载资源包；加载配置表和数据表
    /// </summary>
    public System.Collections.IEnumerator RunUpdate()
    {
        RefreshLoadingText("加载配置表");
        // Yielding one frame after each text lets the loading screen show it before the blocking
        // load starts.
        yield return null;
        ConfigManager.Load();

        RefreshLoadingText("加载数据表");
        yield return null;
        // The data tables load after the config tables, in the same order as the two loading
        // texts.
        PrototypeManager.GetInstance().Load();
    }

    /// <summary>
    /// 显示一步加载
    /// </summary>
    public void RefreshLoadingText(string tips)
    {
        Notification notify = new Notification("LOGIN_REFRESH_LOADING_TEXT", this, tips);
        notify.Send();
    }
}
