// Stand-in for the Unity player: makes the objects of the GameStart and BeginGame scenes, runs frames, and reads console lines that stand for a person's touches.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    static readonly BlockingCollection<string> mLines = new BlockingCollection<string>();

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) mLines.Add(line);
            mLines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        // The first scene holds GameStart: it fades the splash (bg) and loads BeginGame.
        Console.WriteLine("scene GameStart");
        GameObject start = new GameObject("GameStart");
        start.SetActive(false);
        GameObject splash = new GameObject("bg");
        splash.transform.parent = start.transform;
        splash.AddComponent<UITexture>();
        start.AddComponent<GameStart>().bg = splash;
        start.SetActive(true);
        Engine.LevelLoaded += level => { if (level == "BeginGame") BeginGame(); };

        int wait = 0;
        while (!Application.isQuitting)
        {
            string line;
            if (wait > 0) wait--;
            else if (mLines.TryTake(out line)) wait = Run(line.Trim());
            else if (mLines.IsCompleted) break;
            Engine.Step();
            Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
        }
        Engine.Broadcast("OnApplicationQuit");
        Engine.Reset();
    }

    /// <summary>
    /// The BeginGame scene holds the Game object, with the marquee prefab and the UI camera (NGUI finds the widget under a
    /// touch through it) set in the editor.
    /// </summary>
    static void BeginGame()
    {
        Console.WriteLine("scene BeginGame");
        GameObject go = new GameObject("Game");
        go.SetActive(false);
        Game game = go.AddComponent<Game>();
        game.mBoradMessageGUI = Resources.Load("Prefab/GUI/BoradMessageUI") as GameObject;
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = go.transform;
        game.mCamrea = camera.AddComponent<Camera>();
        go.SetActive(true);
    }

    /// <summary>Runs one command; returns the frames to wait before the next.</summary>
    static int Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return 0;
        try
        {
            switch (parts[0])
            {
                case "show": Show(); break;
                case "click": Click(Find(parts[1])); break;
                case "type": Find(parts[1]).GetComponent<UIInput>().value = parts.Length > 2 ? parts[2] : ""; break;
                case "open": UIManager.GetInstance().OpenUI((EnumUIType)Enum.Parse(typeof(EnumUIType), parts[1])); break;
                case "wait": return int.Parse(parts[1]);
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("? show | click PATH | type PATH TEXT | open NAME | wait N | quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("! " + line + ": " + (e.InnerException ?? e).Message);
        }
        return 0;
    }

    /// <summary>A tap on the widget, as on a phone: EasyTouch's touch at its screen point, then NGUI's click, which a
    /// widget whose own collider is off does not get.</summary>
    static void Click(GameObject go)
    {
        Vector3 p = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
        HedgehogTeam.EasyTouch.EasyTouch.Tap(new Vector2(p.x, p.y));
        // NGUI finds a widget under the touch only through an enabled collider
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null && !box.enabled) throw new Exception("its collider is disabled: the touch reaches no widget");
        go.SendMessage("OnClick");
    }

    /// <summary>The active screens, each with the widgets a person sees.</summary>
    static void Show()
    {
        foreach (GameObject root in Engine.RootObjects)
        {
            foreach (BaseUI ui in root.GetComponentsInChildren<BaseUI>())
            {
                Console.WriteLine("== " + ui.GetType().Name + " (" + ui.GetUIType() + ")");
                ShowTree(ui.gameObject, ui.GetType().Name);
            }
            // the message banner, while its text is slid down from the top (y 259) into view
            foreach (BoradMessageUI banner in root.GetComponentsInChildren<BoradMessageUI>())
                if (banner.mLabelShowText.transform.localPosition.y < 259)
                {
                    Console.WriteLine("== BoradMessageUI");
                    ShowTree(banner.gameObject, "BoradMessageUI");
                }
            // a Spine animation of its own (a gift flying to a head, its effect there) and where it is
            if (root.activeSelf && root.GetComponent<SkeletonAnimation>() != null)
                Console.WriteLine("== " + root.name + " (Spine) at " + root.transform.position);
        }
        Console.WriteLine("==");
    }

    static void ShowTree(GameObject go, string path)
    {
        List<string> what = new List<string>();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text)) what.Add("label \"" + label.text.Replace("\n", "\\n") + "\"");
        UIInput input = go.GetComponent<UIInput>();
        if (input != null) what.Add("input \"" + input.value + "\"");
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) what.Add("toggle " + (toggle.value ? "on" : "off"));
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) what.Add("sprite " + sprite.spriteName);
        if (go.GetComponent<UIButton>() != null || go.GetComponent<ButtonScript>() != null) what.Add("button");
        if (what.Count > 0) Console.WriteLine(path + "  " + string.Join(", ", what));
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in go.transform)
        {
            if (!child.gameObject.activeSelf || child.GetComponent<BaseUI>() != null) continue;
            string name = child.gameObject.name;
            int n;
            seen.TryGetValue(name, out n);
            seen[name] = n + 1;
            ShowTree(child.gameObject, path + "/" + name + (n > 0 ? "[" + n + "]" : ""));
        }
    }

    /// <summary>A widget by the path that 'show' prints: screen class, then child names; name[i] is the i-th of that name.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject go = null;
        foreach (GameObject root in Engine.RootObjects)
            foreach (BaseUI ui in root.GetComponentsInChildren<BaseUI>())
                if (ui.GetType().Name == parts[0]) go = ui.gameObject;
        if (go == null) throw new Exception("no screen " + parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            string name = parts[i];
            int index = 0, b = name.IndexOf('[');
            if (b > 0) { index = int.Parse(name.Substring(b + 1, name.Length - b - 2)); name = name.Substring(0, b); }
            GameObject next = null;
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf && child.gameObject.name == name && index-- == 0) { next = child.gameObject; break; }
            if (next == null) throw new Exception("no " + parts[i] + " under " + go.name);
            go = next;
        }
        return go;
    }
}
