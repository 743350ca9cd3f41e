// Stand-in for ShareSDK (cn.sharesdk.unity3d): logs each share and answers Success through shareHandler.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { QZone = 6, WeChat = 22, WeChatMoments = 23, QQ = 24 }

    public class ContentType
    {
        public const int Image = 2;
        public const int Webpage = 4;
    }

    public enum ResponseState { Success = 1, Fail = 2, Cancel = 3 }

    public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

    public class ShareSDK
    {
        static ShareSDK mInstance;
        public static ShareSDK Instance { get { return mInstance ?? (mInstance = new ShareSDK()); } }

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        int mReqID;

        /// <summary>Shares the content on the platform; the answer comes at once through shareHandler.</summary>
        public int ShareContent(PlatformType platform, ShareContent content)
        {
            // The answer is always Success, with an empty Hashtable, and it comes before
            // ShareContent returns. Real ShareSDK passes the share to the native SDK and calls
            // shareHandler later, when the platform replies, and that reply may also be Fail or
            // Cancel.
            int reqID = ++mReqID;
            Debug.Log("ShareSDK.ShareContent " + platform + " " + content);
            if (shareHandler != null) shareHandler(reqID, ResponseState.Success, platform, new Hashtable());
            return reqID;
        }
    }

    /// <summary>What to share, field by field.</summary>
    public class ShareContent
    {
        readonly Hashtable mContent = new Hashtable();

        public void SetText(string text) { mContent["text"] = text; }
        public void SetImagePath(string imagePath) { mContent["imagePath"] = imagePath; }
        public void SetImageUrl(string imageUrl) { mContent["imageUrl"] = imageUrl; }
        public void SetTitle(string title) { mContent["title"] = title; }
        public void SetTitleUrl(string titleUrl) { mContent["titleUrl"] = titleUrl; }
        public void SetSite(string site) { mContent["site"] = site; }
        public void SetSiteUrl(string siteUrl) { mContent["siteUrl"] = siteUrl; }
        public void SetUrl(string url) { mContent["url"] = url; }
        public void SetShareType(int shareType) { mContent["type"] = shareType; }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DictionaryEntry e in mContent) sb.Append(e.Key).Append('=').Append(e.Value).Append(' ');
            return sb.ToString().TrimEnd();
        }
    }
}
