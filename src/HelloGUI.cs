/*
 * Welcome popup that shows NoticeModule.SayHello. A "SAY_HELLO_CANT_CLOSE" notification sets
 * cantCloseThis. While it is true the close button does nothing and OK quits the application.
 * Otherwise both buttons close the window and restart the UdpClient threads. The listener is added
 * in OnLoad and removed in OnRelease.
 */
using UnityEngine;
using Common_DS.UI_DS;
using MessageID;

/// <summary>
/// 欢迎界面
/// </summary>
public class HelloGUI : BaseUI
{
    public UISprite mSpriteClose;
    public UISprite mSpriteOK;
    public UILabel mLabelContent;

    private bool cantCloseThis;
    private NoticeModule mNoticeModule;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.HelloGUI;
    }

    protected override void OnLoad()
    {
        mNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteOK.gameObject, EnumButtonEvent.OnClick, EventOK, 0, 0);

        MessageController.Instance.AddNotification("SAY_HELLO_CANT_CLOSE", NotificationCantCloseHelloGUI);

        InitLabel();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("SAY_HELLO_CANT_CLOSE", NotificationCantCloseHelloGUI);
        base.OnRelease();
    }
    // 初始化文本
    private void InitLabel()
    {
        mLabelContent.text = mNoticeModule.SayHello;
    }
    // 关闭UI
    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        // This does nothing while the notification has marked the window as not closable.
        if (cantCloseThis) return;
        CloseUI();
    }
    // 按下 确定 按钮
    private void EventOK(ButtonScript obj, object args, int param1, int param2)
    {
        if (cantCloseThis)
        {
            Application.Quit();
            return;
        }
        CloseUI();
    }
    // 关闭 GUI ，重置与游戏服务器连接
    private void CloseUI()
    {
        // The window is closed first, then the existing UdpClient threads are stopped before new
        // ones are created.
        UIManager.GetInstance().CloseUI(EnumUIType.HelloGUI);
        Net.UdpClient.GetInstance().CloseThreads();
        Net.UdpClient.GetInstance().CreateThreads();
    }

    // 通知 设置界面是否不可关闭
    private void NotificationCantCloseHelloGUI(Notification notify)
    {
        if (notify == null) return;
        if (notify.Content == null) return;
        // Content must be a boxed bool, because unboxing any other type throws
        // InvalidCastException.
        cantCloseThis = (bool)notify.Content;

    }

}
