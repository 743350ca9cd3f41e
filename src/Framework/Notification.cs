/*
 * Routes named messages. A Notification carries a name, a sender and content, and Send passes it
 * to the single MessageController. The controller calls every handler registered under that name,
 * in the order they were registered. Handlers are added and removed by name only.
 */
using System.Collections.Generic;

/// <summary>
/// 消息通知的回调
/// </summary>
public delegate void ControllerHandler(Notification notify);

/// <summary>
/// 消息通知：名字、发送者和内容，Send 交给 MessageController 分发
/// </summary>
public class Notification
{
    public string Name;
    public object Sender;
    public object Content;

    public Notification(string name, object sender)
        : this(name, sender, null)
    {
    }

    public Notification(string name, object sender, object content)
    {
        Name = name;
        Sender = sender;
        Content = content;
    }

    public void Send()
    {
        MessageController.Instance.SendNotification(this);
    }

    // BaseUI 和 MessageError 带的参数不改变分发：一样立即发送
    public void Send(bool flag)
    {
        Send();
    }

    public void Send(bool flag1, bool flag2, object arg)
    {
        Send();
    }
}

/// <summary>
/// 按消息名管理观察者
/// </summary>
public class MessageController
{
    private static MessageController mInstance;
    public static MessageController Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MessageController();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Holds one handler list per name; a list that removals have emptied stays in the dictionary.
    /// </summary>
    private Dictionary<string, List<ControllerHandler>> mObservers = new Dictionary<string, List<ControllerHandler>>();

    public void AddNotification(string name, ControllerHandler handler)
    {
        List<ControllerHandler> list;
        if (!mObservers.TryGetValue(name, out list))
        {
            list = new List<ControllerHandler>();
            mObservers[name] = list;
        }
        // A handler is kept once per name: delegates for the same method on the same object
        // compare equal, so registering it again is ignored.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveNotification(string name, ControllerHandler handler)
    {
        List<ControllerHandler> list;
        if (mObservers.TryGetValue(name, out list))
        {
            list.Remove(handler);
        }
    }

    public void SendNotification(Notification notify)
    {
        List<ControllerHandler> list;
        if (!mObservers.TryGetValue(notify.Name, out list))
        {
            return;
        }
        // 回调里可能增删观察者，先复制一份
        foreach (ControllerHandler handler in list.ToArray())
        {
            // The array is copied first, so a handler added during this send is first called on
            // the next send, and a handler removed now is still called this time.
            handler(notify);
        }
    }
}
