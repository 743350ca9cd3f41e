/*
 * Downloads an optional activity image once per run. RequestBackstageTexture sets a flag and
 * starts a coroutine on Game. The coroutine reads the URL from ActivityConfig and stops if it is
 * empty; otherwise it waits for the download. On success it appends the texture to NoticeModule's
 * activity list, sends a completion notification, and opens the notice panel when the config asks
 * for it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 后台配置的活动图：活动配置（activity，登录前 NoticeModule 取到）里有图就下载，加进公告模块的活动图列表
/// </summary>
public class BackstageTextureModule : BaseObject
{
    private bool mIsRequested = false;

    public BackstageTextureModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 每次进大厅都会调用，只在第一次请求
    /// </summary>
    public void RequestBackstageTexture()
    {
        if (mIsRequested)
        {
            return;
        }
        // Set before the download starts, so a failed attempt or an empty URL is not retried on
        // later calls.
        mIsRequested = true;
        Game.Instance.StartCoroutine(LoadActivityTexture());
    }

    IEnumerator LoadActivityTexture()
    {
        string url = ActivityConfig.Instance.viewUrl;
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW texture = new WWW(url);
        yield return texture;
        if (texture.error != null)
        {
            GameDebug.Log(" activity texture faile: " + texture.error);
            yield break;
        }
        NoticeInfo info = new NoticeInfo();
        info.name = url;
        info.texture = texture.texture;
        ModuleManager.Instance.GetModule<NoticeModule>().GetActivityTextureInfoList().Add(info);
        Notification notify = new Notification("NOTICE_ACTIVITY_LOAD_TEX_FINISH", this, null);
        notify.Send();
        if (ActivityConfig.Instance.openNoticeView == 1)
        {
            UIManager.GetInstance().OpenUI(EnumUIType.NoticeGUI);
        }
    }
}
