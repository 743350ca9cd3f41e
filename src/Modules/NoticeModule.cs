/*
 * Holds the texts and lists that the hint, notice and spinner UIs read. While the module is
 * loaded, SAY_HELLO stores its content as SayHello and then opens HelloGUI. ZHUAN_JU_HUA opens the
 * spinner and forwards any content as a countdown notification. RequestNotice is a coroutine that
 * downloads the activity XML, hands it to ConfigManager, and appends each notice and invite child
 * to the lists the getters return.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 提示和公告：SAY_HELLO 打开提示框（HelloGUI 读 SayHello），ZHUAN_JU_HUA 打开等待菊花；
/// 公告、邀请、活动图和分享图的列表。公告和邀请的文字在网站的活动配置（activity）里，登录前取一次
/// </summary>
public class NoticeModule : BaseObject
{
    private string mSayHello = string.Empty;
    private bool mIsCanClose = true;
    private List<NoticeData> mNoticeList = new List<NoticeData>();
    private List<InviteData> mInviteList = new List<InviteData>();
    private List<NoticeInfo> mActivityTextureList = new List<NoticeInfo>();
    private List<NoticeInfo> mShareTextureList = new List<NoticeInfo>();

    public NoticeModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("SAY_HELLO", NotifySayHello);
        MessageController.Instance.AddNotification("ZHUAN_JU_HUA", NotifyZhuanJuHua);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("SAY_HELLO", NotifySayHello);
        MessageController.Instance.RemoveNotification("ZHUAN_JU_HUA", NotifyZhuanJuHua);
        base.OnRelease();
    }

    /// <summary>
    /// 提示框的文字
    /// </summary>
    public string SayHello
    {
        get { return mSayHello; }
    }

    /// <summary>
    /// 公告界面能否关闭
    /// </summary>
    public bool isCanClose
    {
        get { return mIsCanClose; }
    }

    public List<NoticeData> GetNoticeData()
    {
        // The getters return the module's own list objects, so callers see entries that
        // RequestNotice adds later.
        return mNoticeList;
    }

    public List<InviteData> GetInviteData()
    {
        return mInviteList;
    }

    public List<NoticeInfo> GetActivityTextureInfoList()
    {
        return mActivityTextureList;
    }

    public List<NoticeInfo> GetShareTextureInfoList()
    {
        return mShareTextureList;
    }

    /// <summary>
    /// 取活动配置（根 r 下的 view、notice、invite）：view 交给 ActivityConfig，每个 notice、invite 的文字是一条公告、邀请
    /// </summary>
    public IEnumerator RequestNotice()
    {
        WWW www = new WWW(GameConfig.Instance.GetGameUrl().activity_url);
        yield return www;
        // On a download error nothing is parsed, and the lists stay as they were.
        if (www.error != null)
        {
            GameDebug.Log(" activity config faile: " + www.error);
            yield break;
        }
        ConfigManager.LoadActivityConfig(www.text);
        XmlDocument xDoc = new XmlDocument();
        // A null resolver stops the parser from fetching external resources such as DTDs.
        xDoc.XmlResolver = null;
        xDoc.LoadXml(www.text);
        // FirstChild is the document's first node, expected to be the r element. Only its direct
        // children named notice or invite are kept, and each one's full inner text becomes one
        // entry.
        foreach (XmlNode node in xDoc.FirstChild.ChildNodes)
        {
            if (node.Name == "notice")
            {
                NoticeData notice = new NoticeData();
                notice.content = node.InnerText;
                mNoticeList.Add(notice);
            }
            else if (node.Name == "invite")
            {
                InviteData invite = new InviteData();
                invite.content = node.InnerText;
                mInviteList.Add(invite);
            }
        }
    }

    // 先存文字再打开，HelloGUI 加载时读它
    private void NotifySayHello(Notification notify)
    {
        if (notify == null || notify.Content == null)
        {
            return;
        }
        mSayHello = notify.Content.ToString();
        UIManager.GetInstance().OpenUI(EnumUIType.HelloGUI);
    }

    // 内容是最多等待的秒数
    private void NotifyZhuanJuHua(Notification notify)
    {
        // The spinner opens even when there is no content. Only when content is present is it
        // passed on as ZHUAN_JU_HUA_COUNT_DOWN for the countdown.
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        if (notify == null || notify.Content == null)
        {
            return;
        }
        Notification countDown = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, notify.Content);
        countDown.Send();
    }
}
