/*
 * Collects debug text lines through notifications. SendLogMessage wraps one string in a list and
 * sends it as "DEBUG_LOG". showDebug is subscribed to that name from OnLoad until OnRelease, and
 * it appends every received line to DebugStringList in arrival order.
 */
using System.Collections.Generic;

public class DebugModule : BaseObject
{
    private List<string> m_DebugStringList = new List<string>();

    public DebugModule()
    {
        AutoRegisterToModuleManager = true;
    }

    public List<string> DebugStringList
    {
        get { return m_DebugStringList; }
        set { m_DebugStringList = value; }
    }

    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("DEBUG_LOG", showDebug);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("DEBUG_LOG", showDebug);
        base.OnRelease();
    }

    public void showDebug(Notification notify)
    {
        if (notify.Content == null)
        {
            return;
        }

        List<string> tempStrList = new List<string>();
        // The cast expects Content to be a List<string>, which is how SendLogMessage builds it.
        tempStrList = (List<string>)notify.Content;
        if (tempStrList == null)
        {
            return;
        }

        for (int i = 0; i < tempStrList.Count; i++)
        {
            // Lines are appended without removing older ones, so entries keep accumulating in the
            // current list until the setter swaps it out.
            DebugStringList.Add(tempStrList[i]);
        }
    }

    public static void SendLogMessage(string msg)
    {
        List<string> tempList = new List<string>();
        tempList.Add(msg);

        Notification reloginNotify = new Notification(
                "DEBUG_LOG", Game.Instance, tempList);
        reloginNotify.Send();
    }
}
