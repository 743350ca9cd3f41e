/*
 * Static helpers that find or add a ButtonScript on a button object, and then set or clear its
 * callbacks.
 */
using UnityEngine;

/// <summary>
/// UIManager：按钮事件的注册
/// </summary>
public partial class UIManager
{
    /// <summary>
    /// 给按钮物体注册事件回调；物体上没有 ButtonScript 时加上
    /// </summary>
    public static void SetButtonEventHandler(GameObject obj, EnumButtonEvent buttonEvent, OnTouchButtonHandler handler, int param1 = 0, int param2 = 0)
    {
        ButtonScript bs = obj.GetComponent<ButtonScript>();
        if (bs == null)
        {
            bs = obj.AddComponent<ButtonScript>();
        }
        // Registering the same event again replaces the earlier callback and its two parameters.
        bs.SetEventHandler(buttonEvent, handler, param1, param2);
    }

    /// <summary>
    /// 清掉按钮物体上的全部回调
    /// </summary>
    public static void RemoveButtonAllEventHandler(GameObject obj)
    {
        ButtonScript bs = obj.GetComponent<ButtonScript>();
        // Clearing leaves the component in place; an object without one is left as it is.
        if (bs != null)
        {
            bs.RemoveAllEventHandler();
        }
    }
}
