/*
 * Shows one player's name and head image inside a room row. RefreshGUI stores the name, pid and
 * user name, then looks them up in HeadPoolModule and falls back to the given name when nothing is
 * cached. Every "REF_HEAD" notification repeats the lookup with the stored keys, so the name and
 * image can fill in later. The listener is added in Awake and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 桌子玩家信息 桌高生成
/// </summary>
public class HelpCreatRoomPeopleGUI : MonoBehaviour
{
    public UITexture headTexture;
    public UILabel mLableName;

    private ulong mPid;
    private HeadPoolModule mHeadPoolModule;
    private string mUserName;
    /// <summary>
    /// Starts empty so that a REF_HEAD arriving before RefreshGUI writes an empty name, not null.
    /// </summary>
    private string mName = string.Empty;

    private void Awake()
    {
        // 请求微信拉取玩家数据成功（用于刷新UI）
        MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshNetWorkHead);
    }


    private void OnDestroy()
    {
        MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshNetWorkHead);
    }

    // 重置数据
    public void Reset()
    {
        mLableName.text = string.Empty;
        mName = string.Empty;
        // Reset is the only place the image is cleared, because RefreshHeadTex ignores null
        // textures.
        headTexture.mainTexture = null;
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    /// <param name="name">玩家昵称</param>
    /// <param name="pid">玩家ID</param>
    public void RefreshGUI(string name, ulong pid, string userName)
    {
        mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        mPid = pid;
        mUserName = userName;
        mName = name;
        WeChatData mWeChatData = mHeadPoolModule.GetWeChatBaseData(mUserName, mPid);
        // With no cached data only the given name is shown, and the image stays as Reset left it.
        if (mWeChatData == null)
        {
            mLableName.text = name;
            return;
        }

        mLableName.text = mWeChatData.Name;
        RefreshHeadTex(mHeadPoolModule.GetWeChatTextData(mUserName, mPid));

    }
    // 刷新 wechat px
    private void RefreshHeadTex(Texture2D Tex)
    {
        // A null texture keeps whatever image is already shown.
        if (null != Tex)
        {
            headTexture.mainTexture = Tex;
        }
    }
    // 通知 向微信服务器 请求昵称数据和头像图片数据
    private void NotificationRefreshNetWorkHead(Notification notify)
    {
        if (notify == null) return;
        if (notify.Content == null) return;
        HeadPoolModule mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        if (mHeadPoolModule == null) return;
        // Each REF_HEAD is handled by every live instance, whatever its content, as long as the
        // content is non-null.
        WeChatData mWeChatData = mHeadPoolModule.GetWeChatBaseData(mUserName, mPid);
        if (mWeChatData == null)
        {
            // Falls back to the player name passed to RefreshGUI.
            mLableName.text = mName;
            return;
        }
        mLableName.text = mWeChatData.Name;
        RefreshHeadTex(mHeadPoolModule.GetWeChatTextData(mUserName, mPid));

    }
}
