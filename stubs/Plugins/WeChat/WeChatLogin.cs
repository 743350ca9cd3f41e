// Stand-in for the WeChat sign-in (OAuth through the phone's WeChat app): Login() answers the device's account id (openid, one for each UNITY_PERSISTENT_PATH) through loginHandler.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class WeChatLogin
{
    public static readonly WeChatLogin instance = new WeChatLogin();

    /// <summary>授权成功：收到账号（openid）</summary>
    public Action<string> loginHandler;

    /// <summary>清除了登录信息</summary>
    public Action clearHandler;

    /// <summary>这次是用微信登录的</summary>
    public bool UserWeChat;

    /// <summary>微信授权，马上回答这台设备（数据目录）的账号</summary>
    public void Login()
    {
        string openid = "o" + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath))).ToLowerInvariant();
        Debug.Log("WeChatLogin: authorized " + openid);
        UserWeChat = true;
        if (loginHandler != null)
        {
            loginHandler(openid);
        }
    }

    /// <summary>取消授权，清除保存的账号</summary>
    public void ClearLoginInfo()
    {
        Debug.Log("WeChatLogin: cleared");
        UserWeChat = false;
        if (clearHandler != null)
        {
            clearHandler();
        }
    }
}
