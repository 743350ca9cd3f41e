/*
 * Keeps one callback and two stored integers per button event, and runs the callback when NGUI
 * sends the matching message to this object. UIManager.SetButtonEventHandler adds the component
 * and fills it in. A click runs both the OnClick and OnClick4Tab entries, and a press passes its
 * pressed flag as the args object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂在按钮物体上，接收 NGUI 的 OnClick/OnPress/OnDoubleClick 消息，
/// 调用 UIManager.SetButtonEventHandler 为该事件注册的回调和它的两个参数
/// </summary>
public class ButtonScript : MonoBehaviour
{
    private class ButtonEvent
    {
        public OnTouchButtonHandler mHandler;
        public int mParam1;
        public int mParam2;
    }

    /// <summary>
    /// 每种事件一个回调，再次注册时替换
    /// </summary>
    private Dictionary<EnumButtonEvent, ButtonEvent> mEvents = new Dictionary<EnumButtonEvent, ButtonEvent>();

    public void SetEventHandler(EnumButtonEvent buttonEvent, OnTouchButtonHandler handler, int param1, int param2)
    {
        ButtonEvent e = new ButtonEvent();
        e.mHandler = handler;
        e.mParam1 = param1;
        e.mParam2 = param2;
        mEvents[buttonEvent] = e;
    }

    public void RemoveAllEventHandler()
    {
        mEvents.Clear();
    }

    private void OnClick()
    {
        // Both click kinds fire on every click, OnClick first; an event with no entry or with a
        // null handler does nothing.
        DoEvent(EnumButtonEvent.OnClick, null);
        DoEvent(EnumButtonEvent.OnClick4Tab, null);
    }

    private void OnDoubleClick()
    {
        DoEvent(EnumButtonEvent.OnDoubleClick, null);
    }

    /// <summary>
    /// 按下时 args 为 true，抬起时为 false
    /// </summary>
    private void OnPress(bool isPressed)
    {
        DoEvent(EnumButtonEvent.OnPress, isPressed);
    }

    private void DoEvent(EnumButtonEvent buttonEvent, object args)
    {
        ButtonEvent e;
        if (mEvents.TryGetValue(buttonEvent, out e) && e.mHandler != null)
        {
            e.mHandler(this, args, e.mParam1, e.mParam2);
        }
    }
}
