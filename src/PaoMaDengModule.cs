/*
 * Runs two scrolling-banner feeds. Chat banners arrive as network messages and wait in a system
 * queue and a player queue, and are shown one at a time through a "PMDPLAY" notification. The
 * system queue is checked first on every refresh, and each banner shown is also added to a capped
 * history that GetTextList returns. A second feed is fetched over HTTP as a JSON array into a
 * static list, pruned by close time and shown in rotation through "HLPLAY" and "HLOVER"; a
 * "HLSYSTEM" message marks that list stale so the next refresh fetches it again. OnLoad must run
 * before any message arrives, since it resolves the sibling modules and registers every handler.
 */
using Net;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ProtoBuf;
using SolnoVia;

using Facebook.MiniJSON;
using System.Security.Cryptography;

public class PaoMaDengModule : BaseObject
{
    public PaoMaDengModule()
    {
        AutoRegisterToModuleManager = true;
    }

    private PlayerData mPlayerData;
    private SettingModule mSettingModule;
    private BackPackModule mBackPackModule;
    /// <summary>
    /// Pending player banners in arrival order; the head stays here while it is being shown and is
    /// removed only when "PMDOVER" arrives.
    /// </summary>
    List<CommonPaoMaDengData> mCommonPaoMaDengList = new List<CommonPaoMaDengData>();
    /// <summary>
    /// Pending system banners; while this list holds anything, no player banner is picked.
    /// </summary>
    List<SystemPaoMaDengData> mSystemPaoMaDengList = new List<SystemPaoMaDengData>();

    /// <summary>
    /// Banners already handed to the display, oldest first, kept no longer than the show count from
    /// GameConfig.
    /// </summary>
    List<PaoMaDengDate> mShowTextList = new List<PaoMaDengDate>();
    Dictionary<int, PaoMaDengQuickData> mQuickDiC = new Dictionary<int, PaoMaDengQuickData>();

    /// <summary>
    /// True while a chat banner is on screen, and new arrivals only start playback when it is
    /// false; NotificationPlayOver clears it and only SetIsPlay sets it.
    /// </summary>
    bool mIsPlay = false;
    /// <summary>
    /// Records which queue the current banner came from, so NotificationPlayOver removes the head
    /// of the right list.
    /// </summary>
    bool IsSystem = false;
    /// <summary>
    /// Mirrors the SettingModule banner setting; it starts false, so other players' banners are
    /// dropped until a "PMDSC" notification copies the setting in.
    /// </summary>
    bool mPaoMaDengState = false;
    public void SetIsSystem(bool isplay)
    {
        IsSystem = isplay;
    }

    public void SetIsPlay(bool isplay)
    {
        mIsPlay = isplay;
    }

    public void SetPaoMaDengState(bool state)
    {
        mPaoMaDengState = state;
    }

    /// <summary>
    /// Sibling modules are resolved before the handlers are registered, because RecvCommonPaoMaDeng
    /// reads mPlayerData.PID as soon as a "CPMD" message arrives.
    /// </summary>
    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
        mBackPackModule = ModuleManager.Instance.GetModule<BackPackModule>();

        NetManager.GetInstance().AddCallback("CPMD", RecvCommonPaoMaDeng);
        NetManager.GetInstance().AddCallback("CHAT", RecvSystemPaoMaDeng);
        NetManager.GetInstance().AddCallback("HLSYSTEM", RecvSystemHorceLamp);
        MessageController.Instance.AddNotification("PMDOVER", NotificationPlayOver);
        MessageController.Instance.AddNotification("PMDSC", NotificationRefreshState);
        MessageController.Instance.AddNotification("HLOVER", NotificationHorceLampPlayOver);
        InitQuick();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("PMDOVER", NotificationPlayOver);
        MessageController.Instance.RemoveNotification("PMDSC", NotificationRefreshState);
        MessageController.Instance.RemoveNotification("HLOVER", NotificationHorceLampPlayOver);
        base.OnRelease();

    }

    /// <summary>
    /// Peeks at the head of the system queue, or of the player queue when no system banner waits,
    /// without removing it. Example with a show count of 5: when the history already holds 5, the
    /// oldest is dropped before the new one is added, so it stays at 5.
    /// </summary>
    public void NotificationRefreshPaoMaDeng()
    {
        if (mSystemPaoMaDengList.Count > 0)
        {
            SetIsSystem(true);
            SystemPaoMaDengData data = mSystemPaoMaDengList[0];
            if (mShowTextList.Count >= GameConfig.Instance.GetPaoMaDengShowData().count)
            {
                mShowTextList.RemoveAt(0);

            }
            mShowTextList.Add(data);

            NotifactionPaoMaDengPlay(data);

        }
        else if (mCommonPaoMaDengList.Count > 0)
        {
            SetIsSystem(false);
            CommonPaoMaDengData data = mCommonPaoMaDengList[0];
            if (mShowTextList.Count >= GameConfig.Instance.GetPaoMaDengShowData().count)
            {
                mShowTextList.RemoveAt(0);

            }
            mShowTextList.Add(data);
            NotifactionPaoMaDengPlay(data);
        }
    }

    //RPC start

    private void RecvCommonPaoMaDeng(Message msg)
    {

        // The body is a serialized MsgChat, decoded through Game.Serial.
        MemoryStream memStream = new MemoryStream(msg.ReadBytes());

        MsgChat msgInfo = Game.Serial.Deserialize(memStream, null, typeof(MsgChat)) as MsgChat;
        CommonPaoMaDengData data = new CommonPaoMaDengData();
        data.pid = msgInfo.pid;
        //跑马灯关闭不是自己不播
        if (!mPaoMaDengState && data.pid != mPlayerData.PID)
        {
            return;
        }
        // Line breaks are removed so the banner text reads as a single line.
        data.content = msgInfo.text.Replace("\n", string.Empty);
        data.isSystem = false;
        mCommonPaoMaDengList.Add(data);

        // A banner that arrives while another is playing just waits in the queue;
        // NotificationPlayOver starts it later.
        if (!mIsPlay)
        {
            NotificationRefreshPaoMaDeng();
        }

    }

    private void RecvSystemPaoMaDeng(Message msg)
    {

        MemoryStream memStream = new MemoryStream(msg.ReadBytes());

        MsgChat msgInfo = Game.Serial.Deserialize(memStream, null, typeof(MsgChat)) as MsgChat;
        SystemPaoMaDengData data = new SystemPaoMaDengData();
        data.pid = msgInfo.pid;
        data.isSystem = true;
        // System banners get the MessageConfig string at key 125 put in front of the text, and
        // they are never filtered by mPaoMaDengState.
        data.content = MessageConfig.Instance.GetString(125) + msgInfo.text.Replace("\n", string.Empty);
        mSystemPaoMaDengList.Add(data);
        if (!mIsPlay)
        {
            NotificationRefreshPaoMaDeng();
        }

    }

    public void Judgecheck(string info)
    {
    }

    /// <summary>
    /// Returns true when info contains any of the given substrings; an empty array gives false.
    /// </summary>
    private bool JudgeSensitivity(string[] sensitive, string info)
    {
        for (int i = 0; i < sensitive.Length; ++i)
        {
            if (info.Contains(sensitive[i]))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Sends the text under "CPMD", the same key whose incoming messages RecvCommonPaoMaDeng
    /// handles.
    /// </summary>
    public void SendMsgChatContent(string content)
    {
        MsgChat Msg = new MsgChat();
        Msg.text = content;
        NetManager.GetInstance().SendMsgToServer("CPMD", Msg);
    }
    //RPC end
    //Notifcation start


    private void NotifactionPaoMaDengPlay(PaoMaDengDate content)
    {
        // The banner object itself goes to the display as the notification content.
        Notification notify = new Notification("PMDPLAY", this, content);
        notify.Send();
    }

    /// <summary>
    /// Handles "PMDOVER" by removing the banner just shown and then showing the next one. If the
    /// queue chosen by IsSystem is already empty, it returns without a refresh, so nothing more
    /// plays until a new message arrives.
    /// </summary>
    private void NotificationPlayOver(Notification notify)
    {
        SetIsPlay(false);
        if (IsSystem)
        {

            if (mSystemPaoMaDengList.Count <= 0)
            {
                return;
            }
            mSystemPaoMaDengList.RemoveAt(0);
        }
        else
        {
            if (mCommonPaoMaDengList.Count <= 0)
            {
                return;
            }
            mCommonPaoMaDengList.RemoveAt(0);
        }
        NotificationRefreshPaoMaDeng();
    }

    private void NotificationRefreshState(Notification notify)
    {
        SetPaoMaDengState(mSettingModule.PaoMaDengSettingState);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, PaoMaDengQuickData> GetDicQuick()
    {
        return mQuickDiC;
    }

    /// <summary>
    /// When the config has no quick-word table, the empty dictionary created with the field is
    /// kept, so GetDicQuick never returns null.
    /// </summary>
    public void InitQuick()
    {
        if (ChatConfig.Instance.GetDictPaoMaDengWordsData() == null)
        {
            return;
        }
        mQuickDiC = ChatConfig.Instance.GetDictPaoMaDengWordsData();
    }

    /// <summary>
    /// Returns the live history list, so callers see later additions and removals.
    /// </summary>
    public List<PaoMaDengDate> GetTextList()
    {
        return mShowTextList;
    }
    //Notifcation end


    // 拉取跑马灯设置信息
    private bool mIsNeedRefreshHorceLampData = true;
    private WWWForm mHorceLampForm; // 最近一次请求的表单，重试时使用
    /// <summary>
    /// Because this list and the index below are static, every instance of this class shares them,
    /// and DeserializeHorceLampDataJSON can fill the list without an instance.
    /// </summary>
    private static List<HorceLampData> mHorceLampDataList = new List<HorceLampData>(); // 跑马灯数据列表
    private static int mHorceLampDataIndex = 0;  // 正在播放的跑马灯index

    // 请求跑马灯信息
    public void RequestHorceLampData()
    {
        GameDebug.Log(" Start RequestHorceLampData ");

        long mServerTime = Game.Instance.GetServerTime();
        string deviceId = PlatformTools.GetIns().GetAndroidID();
        string sid = Game.Instance.GetAPPName();


        string url = GameConfig.Instance.GetGameUrl().server_cfg_url;

        // sig is computed from deviceid, app_name and time concatenated in that order, the same
        // values that go alongside it in the form.
        string sigSrc = "" + deviceId + sid + mServerTime.ToString();
        string sig = Game.Instance.NanJingSIG(sigSrc);

        WWW www;
        WWWForm form = new WWWForm();
        form.AddField("cmd", "hl");
        form.AddField("deviceid", deviceId);
        form.AddField("app_name", sid);
        form.AddField("time", mServerTime.ToString());
        form.AddField("sig", sig);

        mHorceLampForm = form;
        www = new WWW(url, form);
        // nCount starts at 0 for the first attempt.
        Game.Instance.StartCoroutine(WaitForRequestHorceLampData(www, 0));
    }

    IEnumerator WaitForRequestHorceLampData(WWW www, int nCount)
    {
        yield return www;
        if (www.error != null)
        {
            // Once the last retry fails, nothing else happens: no HLFINISH is sent and
            // mIsNeedRefreshHorceLampData stays true, so the next refresh sends a new request.
            GameDebug.Log("fail to RequestHorceLampData" + www.error);
            // Gives up to three retries after the first failure. Each retry sends a new request
            // with the same url and form.
            if (nCount < 3)
            {
                Game.Instance.StartCoroutine(WaitForRequestHorceLampData(new WWW(www.url, mHorceLampForm), ++nCount));
            }
        }
        else
        {
            /*
            RequestHorceLampData 返回
            [
              {
                "text": "1231=1111",
                "view": "DenShi_Scene_GameListScene_prehab",
                "opentime": "0",
                "closetime": "1512381466",
                "waitime": "10"
               },
               {
                "text": "2222=2222=1111",
                "view": "DenShi_Scene_GameListScene_prehab",
                "opentime":"0",
                "closetime":"0",
                "waitime":"10"
               }
             ]
             */
            if (www.isDone)
            {
                try
                {
                    GameDebug.Log("进入解析跑马灯数据流程.");
                    // The list is cleared before parsing, so a response that fails to parse leaves
                    // no old entries behind and the rotation restarts at index 0.
                    ClearHorceLampData();

                    string response = System.Text.Encoding.UTF8.GetString(www.bytes);
                    response = response.Trim();

                    if (DeserializeHorceLampDataJSON(response) == true)
                    {
                        GameDebug.Log("DeserializeHorceLampDataJSON succeed.");
                        // From now on refreshes replay the cached list instead of requesting
                        // again, until HLSYSTEM marks it stale.
                        mIsNeedRefreshHorceLampData = false;
                        HorceLampPlay();
                    }
                    else
                    {
                        GameDebug.Log("DeserializeHorceLampDataJSON failed.");
                        HorceLampFinish();
                    }
                }
                catch (Exception e)
                {
                    // A cast or number-format failure inside the parser lands here: it is logged,
                    // the entries parsed before it stay in the list, and neither HLPLAY nor
                    // HLFINISH is sent.
                    GameDebug.LogR(" WaitForRequestHorceLampData ... " + e.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Parses a JSON array of objects with MiniJSON and appends one entry per usable object. It
    /// returns false only for empty text or a top-level value that is not an array, and elements
    /// that are not objects are skipped. opentime, closetime and waitime must be JSON strings
    /// holding integers: a JSON number fails the string cast and throws, while a missing key leaves
    /// 0. Example: {"text":"a","view":"v","closetime":"0"} adds an entry that never expires.
    /// </summary>
    public static bool DeserializeHorceLampDataJSON(string response)
    {
        if (string.IsNullOrEmpty(response) == true)
        {
            return false;
        }

        var list = Json.Deserialize(response) as List<object>;
        if (list == null)
            return false;

        for (int i = 0; i < list.Count; i++)
        {
            var table = list[i] as Dictionary<string, object>;
            if (table != null)
            {
                string strContent = null;
                string strView = null;
                long nOpenTime = 0;
                long nCloseTime = 0;
                long nWaitTime = 0;

                object obj;
                if (table.TryGetValue("text", out obj))
                {
                    strContent = (string)obj;
                }
                if (table.TryGetValue("view", out obj))
                {
                    strView = (string)obj;
                }
                if (table.TryGetValue("opentime", out obj))
                {
                    nOpenTime = Int64.Parse((string)obj);
                }
                if (table.TryGetValue("closetime", out obj))
                {
                    nCloseTime = Int64.Parse((string)obj);
                }
                if (table.TryGetValue("waitime", out obj))
                {
                    nWaitTime = Int64.Parse((string)obj);
                }

                AddHorceLampData(strContent, strView, nOpenTime, nCloseTime, nWaitTime);
            }
        }
        return true;
    }

    /// <summary>
    /// Entries whose text or view is null or empty are dropped.
    /// </summary>
    static void AddHorceLampData(string strContent, string strView, long nOpenTime, long nCloseTime, long nWaitTime)
    {
        if (string.IsNullOrEmpty(strContent) == true || string.IsNullOrEmpty(strView) == true)
        {
            return;
        }

        HorceLampData horceLampData = new HorceLampData();
        horceLampData.Content = strContent;
        horceLampData.View = strView;
        horceLampData.OpenTime = nOpenTime;
        horceLampData.CloseTime = nCloseTime;
        horceLampData.WaitTime = nWaitTime;

        mHorceLampDataList.Add(horceLampData);
    }

    /// <summary>
    /// The rotation index is reset along with the list, so GetCurrentHorceLampData starts from the
    /// first new entry.
    /// </summary>
    static void ClearHorceLampData()
    {
        mHorceLampDataIndex = 0;
        mHorceLampDataList.Clear();
    }

    /// <summary>
    /// Fetches over HTTP while the cached list is marked stale; otherwise it plays the current
    /// cached entry.
    /// </summary>
    public void NotificationRefreshHorceLamp()
    {
        if (mIsNeedRefreshHorceLampData == true)
        {
            RequestHorceLampData();
        }
        else
        {
            HorceLampPlay();
        }
    }

    /// <summary>
    /// Expired entries are removed before one is picked, so the entry shown is never past its close
    /// time. When nothing is left, HLFINISH is sent instead of HLPLAY.
    /// </summary>
    void HorceLampPlay()
    {
        CheckInvalidHorceLampData();// 检测无效的跑马灯数据，并删除
        HorceLampData horceLampData = GetCurrentHorceLampData();
        if (horceLampData == null)
        {
            mIsHorceLampPlaying = false;
            HorceLampFinish();
            return;
        }
        mIsHorceLampPlaying = true;
        NotifactionHorceLampPlay(horceLampData);
    }

    void HorceLampFinish()
    {
        Notification notify = new Notification("HLFINISH", this, null);
        notify.Send();
    }

    /// <summary>
    /// Returns null for an empty list and wraps the index back to 0 once it runs past the end.
    /// Example: with 3 entries, after the third HLOVER the index is 3, so the first entry plays
    /// again.
    /// </summary>
    public HorceLampData GetCurrentHorceLampData()
    {
        int nCount = mHorceLampDataList.Count;
        if (nCount <= 0)
        {
            return null;
        }
        if (mHorceLampDataIndex >= nCount)
        {
            mHorceLampDataIndex = 0;
        }
        return mHorceLampDataList[mHorceLampDataIndex];
    }

    /// <summary>
    /// Entries with CloseTime 0 never expire; the others are removed once server time reaches
    /// CloseTime. After a removal the index stays put, because the next entry has shifted into that
    /// slot.
    /// </summary>
    void CheckInvalidHorceLampData()
    {
        int nCount = mHorceLampDataList.Count;
        long mServerTime = Game.Instance.GetServerTime();
        int index = 0;
        while (index < nCount)
        {
            HorceLampData horceLampData = mHorceLampDataList[index];
            if (horceLampData.CloseTime != 0 && mServerTime >= horceLampData.CloseTime)
            {
                mHorceLampDataList.RemoveAt(index);
                nCount = mHorceLampDataList.Count;
                continue;
            }
            index++;
        }
    }

    void NotifactionHorceLampPlay(HorceLampData content)
    {
        Notification notify = new Notification("HLPLAY", this, content);
        notify.Send();
    }

    /// <summary>
    /// Handles HLOVER by advancing the rotation and then refreshing, which requests from the server
    /// again if a HLSYSTEM message marked the list stale during playback.
    /// </summary>
    void NotificationHorceLampPlayOver(Notification notify)
    {
        mHorceLampDataIndex++;
        NotificationRefreshHorceLamp();
    }

    /// <summary>
    /// The message body is not read; it only marks the list stale. A running rotation picks up the
    /// new data at its next HLOVER.
    /// </summary>
    void RecvSystemHorceLamp(Message msg)
    {
        mIsNeedRefreshHorceLampData = true;
        if (mIsHorceLampPlaying == false)
        {
            NotificationRefreshHorceLamp();
        }
    }

    /// <summary>
    /// Set true when an entry is sent for display, and false only when nothing is left to play or
    /// on restart; while it is true, HLSYSTEM leaves the refresh to the next HLOVER.
    /// </summary>
    bool mIsHorceLampPlaying = false;
    /// <summary>
    /// Starts the rotation again from the first entry, requesting from the server first only if the
    /// list is marked stale.
    /// </summary>
    public void RestartHorceLamp()
    {
        mIsHorceLampPlaying = false;
        mHorceLampDataIndex = 0;
        NotificationRefreshHorceLamp();
    }
}
