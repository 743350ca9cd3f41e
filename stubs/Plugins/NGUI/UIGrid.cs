// Stand-in for NGUI's layout and list helpers (UIGrid, UIScrollView, UICenterOnChild, UICenterOnClick, UIStretch, UITextList, UISpriteAnimation, NGUITools).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out in rows of cells, left to right, then downwards.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 is one row.</summary>
    public int maxPerLine;
    /// <summary>Set to lay the grid out again on its next Update.</summary>
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

/// <summary>Nothing is dragged or scrolled headless: the view always rests at its start.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public OnDragNotification onDragFinished;

    public bool isDragging { get { return false; } }

    public void ResetPosition() { }
}

/// <summary>Keeps the child that the list is centred on.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }
}

/// <summary>Centres the list (the UICenterOnChild above it) on this object when clicked.</summary>
public class UICenterOnClick : MonoBehaviour
{
    public void OnClick()
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            UICenterOnChild center = t.GetComponent<UICenterOnChild>();
            if (center == null) continue;
            if (center.enabled) center.CenterOn(transform);
            return;
        }
    }
}

public class UIStretch : MonoBehaviour { }

/// <summary>A list of text lines, shown one a line in its textLabel.</summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    readonly List<string> mParagraphs = new List<string>();

    public void Clear() { mParagraphs.Clear(); Rebuild(); }
    public void Add(string text) { mParagraphs.Add(text); Rebuild(); }

    void Rebuild() { if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs); }
}

/// <summary>Plays the atlas sprites named namePrefix...; the placeholder atlas has none, so the sprite stays as it is.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public bool loop = true;
    public string namePrefix = "";
    public int framesPerSecond = 30;
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under the parent, with a reset local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
}
