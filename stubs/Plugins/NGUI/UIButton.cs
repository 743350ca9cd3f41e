// Stand-in for NGUI's input widgets and events (UIButton, UIToggle, UIInput, UISlider, UICamera, EventDelegate): a click is SendMessage("OnClick").
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback list entry: a delegate, or a method named on a behaviour.</summary>
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;
    readonly MonoBehaviour mTarget;
    readonly string mMethodName;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (mTarget == null) return;
        MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) m.Invoke(mTarget, null);
    }

    /// <summary>Runs every entry of the list; an entry may change the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
            if (del.mCallback != null && del.mCallback.Equals(callback)) return del;
        EventDelegate d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    /// <summary>Makes the delegate the list's only entry.</summary>
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] GameObject mTweenTarget;

    /// <summary>The object that shows the button's state: the button's own object unless set.</summary>
    public GameObject tweenTarget
    {
        get { return mTweenTarget != null ? mTweenTarget : gameObject; }
        set { mTweenTarget = value; }
    }

    /// <summary>Active, enabled, and its collider (if any) enabled.</summary>
    public bool isEnabled
    {
        get
        {
            BoxCollider col = GetComponent<BoxCollider>();
            return isActiveAndEnabled && (col == null || col.enabled);
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    /// <summary>The active toggles, for groups.</summary>
    static readonly List<UIToggle> mList = new List<UIToggle>();

    /// <summary>Toggles of one non-zero group are radio buttons: turning one on turns the others off.</summary>
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mIsActive;

    /// <summary>A toggle of a group is turned off only by another one of its group being turned on.</summary>
    public bool value
    {
        get { return mIsActive; }
        set { if (group == 0 || value) Set(value); }
    }

    public void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle t in mList.ToArray())
                if (t != this && t.group == group) t.Set(false);
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }

    void OnEnable() { mList.Add(this); }
    void OnDisable() { mList.Remove(this); }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] string mValue = "";
    /// <summary>The typed text, shown on the input's label (a UILabel on the same object).</summary>
    public string value { get { return mValue; } set { mValue = value ?? ""; UILabel label = GetComponent<UILabel>(); if (label != null) label.text = mValue; } }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>NGUI's event camera: finds the collider under a screen point.</summary>
public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    /// <summary>Camera.main, else the first camera of the scene.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (Camera.main != null) return Camera.main;
            foreach (GameObject root in Engine.RootObjects)
            {
                Camera cam = root.GetComponentInChildren<Camera>();
                if (cam != null) return cam;
            }
            return null;
        }
    }

    /// <summary>
    /// Hits the enabled BoxCollider of an active object whose box holds the screen point (the later one in
    /// the hierarchy, drawn on top, wins); lastHit keeps it. With no camera nothing is hit.
    /// </summary>
    public static bool Raycast(Vector3 inPos)
    {
        Camera cam = currentCamera;
        BoxCollider hit = null;
        lastHit = new RaycastHit();
        if (cam == null) return false;
        Vector3 p = cam.ScreenToWorldPoint(inPos);
        foreach (GameObject root in Engine.RootObjects)
            foreach (BoxCollider c in root.GetComponentsInChildren<BoxCollider>())
            {
                if (!c.enabled) continue;
                Vector3 s = c.transform.lossyScale;
                Vector3 centre = c.transform.position + new Vector3(c.center.x * s.x, c.center.y * s.y, 0);
                if (Mathf.Abs(p.x - centre.x) <= Mathf.Abs(c.size.x * s.x) / 2 && Mathf.Abs(p.y - centre.y) <= Mathf.Abs(c.size.y * s.y) / 2) hit = c;
            }
        lastHit = new RaycastHit { mCollider = hit };
        return hit != null;
    }
}
