using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SolnoVia;

public class WeChatData
{
    public string HeadUrl;
    public string Name;
    public ulong RoleID;
    public string OpenID;
    /// <summary>
    /// This default of 1 stays when the reply has no "sex" field.
    /// </summary>
    public int Sex = 1;
}

public class HeadPoolModule : BaseObject
{
    PlayerData mPlayerData;
    PlayerModule mPlayerModule;
    string mToken;

    /// <summary>
    /// Both pools are keyed by RoleID, not by OpenID. Entries are overwritten on reload and are not
    /// removed anywhere in this class.
    /// </summary>
    Dictionary<ulong, WeChatData> mHeadNamePool = new Dictionary<ulong, WeChatData>();
    Dictionary<ulong, Texture2D> mHeadTextPool = new Dictionary<ulong, Texture2D>();

    public HeadPoolModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public void SavaHead(ulong id, Texture2D texture)
    {
    }

    public Texture2D LoadHead(ulong openID, uint ID)
    {
        return null;
    }

    public WeChatData GetWeChatBaseData(string OpenID, ulong RoleID)
    {
        if (mHeadNamePool.ContainsKey(RoleID))
        {
            return mHeadNamePool[RoleID];
        }
        else
        {
            return LoadWeChatData(OpenID, RoleID);
        }
    }

    public Texture2D GetWeChatTextData(string OpenID, ulong RoleID)
    {
        if (mHeadTextPool.ContainsKey(RoleID))
        {
            return mHeadTextPool[RoleID];
        }
        else
        {
            // If the name data is not cached yet, this returns null. The load started inside that
            // call later downloads the texture by itself.
            WeChatData webdata = GetWeChatBaseData(OpenID, RoleID);
            if (webdata == null)
            {
                return null;
            }

            // With cached name data the texture download starts now; this call still returns null,
            // and the texture shows up in the pool later.
            WWW www = new WWW(webdata.HeadUrl);
            Game.Instance.StartCoroutine(WaitLoadWeChatHeadTex(www, webdata));
        }

        return null;
    }

    public WeChatData LoadWeChatData(string OpenID, ulong RoleID)
    {
        // Repeated here because LoadWeChatData is public and can be called without going through
        // GetWeChatBaseData.
        if (mHeadNamePool.ContainsKey(RoleID))
        {
            return mHeadNamePool[RoleID];
        }

        string AppName = Game.Instance.GetAPPName();
        string time = Game.Instance.GetServerTime().ToString();
        // The signature input is the plain concatenation: open id "abc", app "X" and time "100"
        // give "abcX100", which NanJingSIG then transforms.
        string sig = OpenID + AppName + time;
        sig = Game.Instance.NanJingSIG(sig);
        WWW www;
        WWWForm form = new WWWForm();
        form.AddField("openid", OpenID);
        form.AddField("app_name", AppName);
        form.AddField("time", time);
        form.AddField("sig", sig);
        www = new WWW(GameConfig.Instance.GetGameUrl().wechat_info,form);

        Game.Instance.StartCoroutine(WaitLoadWeChatData(www, OpenID, RoleID));

        return null;
    }

    IEnumerator WaitLoadWeChatData(WWW www, string openID, ulong RoleID)
    {
        yield return www;
        // A failed request is only logged. Nothing is cached or retried, so a later Get call
        // starts a new request.
        if (www.error != null)
        {
            GameDebug.Log(" WebChatLoadData Faile: " + www.error);
        }
        else if (www.isDone)
        {
            try
            {
                string test = www.text.Trim();
                Hashtable res = (Hashtable)MiniJSON.jsonDecode(test);
                WeChatData Data = new WeChatData();
                Data.RoleID = RoleID;
                Data.OpenID = openID;
                // This line indexes "nickname" before the ContainsKey check, so a reply without
                // that field throws, lands in the catch below, and caches nothing.
                GameDebug.Log(string.Format(" ============== nickname : {0}", res["nickname"].ToString()));
                if (res.ContainsKey("nickname"))
                {
                    // Keeps only runs of CJK ideographs U+4E00 to U+9FA5, underscores, ASCII
                    // letters and digits, and joins them; for example "Ann ☆ 01" becomes "Ann01".
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[\u4e00-\u9fa5_a-zA-Z0-9]+");
                    System.Text.RegularExpressions.MatchCollection mc = reg.Matches(res["nickname"].ToString());
                    System.Collections.IEnumerator m = mc.GetEnumerator();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
                    while (m.MoveNext())
                    {
                        sb.Append(m.Current.ToString());
                    }

                    Data.Name = sb.ToString();
                }
                if (res.ContainsKey("sex"))
                {
                    // A non-numeric "sex" value makes int.Parse throw, which the catch below logs,
                    // and this entry is then not cached.
                    Data.Sex = int.Parse(res["sex"].ToString());                    
                }
                if (res.ContainsKey("headimgurl"))
                {
                    Data.HeadUrl = res["headimgurl"].ToString();
                }

                if (mHeadNamePool.ContainsKey(RoleID))
                {
                    mHeadNamePool[RoleID] = Data;
                }
                else
                {
                    mHeadNamePool.Add(RoleID, Data);
                }

                NotificationRefreshName(Data);

                // The image download starts right after the name notification, using whatever
                // headimgurl the reply gave.
                WWW wwww = new WWW(Data.HeadUrl);
                Game.Instance.StartCoroutine(WaitLoadWeChatHeadTex(wwww, Data));
            }
            catch (System.Exception e)
            {
                GameDebug.Log("error + =========== " + e.ToString());
            }
        }
    }

    IEnumerator WaitLoadWeChatHeadTex(WWW www, WeChatData Data)
    {
         yield return www;
         if (www.error != null)
         {
             // Both callers of this coroutine start it only after RoleID is already in
             // mHeadNamePool, so this call just returns the cached entry and the image download is
             // not repeated.
             LoadWeChatData(Data.OpenID, Data.RoleID);
         }
         else if (www.isDone && www.bytes.Length > 0)
         {
            Texture2D tex2d = www.texture;

            if (mHeadTextPool.ContainsKey(Data.RoleID))
            {
                mHeadTextPool[Data.RoleID] = tex2d;
            }
            else
            {
                mHeadTextPool.Add(Data.RoleID, tex2d);
            }
             NotificationRefreshHead(Data);
         }
    }

    public void NotificationRefreshHead(WeChatData Data)
    {
        Notification notification = new Notification("REF_HEAD", this, Data);
        notification.Send();
    }
    public void NotificationRefreshName(WeChatData Data)
    {
        Notification notification = new Notification("REF_NICKNAME", this, Data);
        notification.Send();
    }

    public Texture2D GetTexureHead(ulong id)
    {
        return null;
    }
}
