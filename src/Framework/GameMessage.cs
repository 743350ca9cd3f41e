/*
 * Logs the text, then broadcasts it as BOARD_MESSAGE with no sender; if nothing observes that
 * name, only the log remains.
 */
using UnityEngine;

/// <summary>
/// 提示消息：交给顶部的小喇叭（BoradMessageUI 监听 board_message）显示
/// </summary>
public class GameMessage
{
    public static void ShowMessage(string message)
    {
        Debug.Log("GameMessage: " + message);
        Notification notify = new Notification(NotificationNames.BOARD_MESSAGE, null, message);
        notify.Send();
    }
}
