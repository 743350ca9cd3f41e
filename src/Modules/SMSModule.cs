/*
 * Talks to the SMS web endpoints through one Post coroutine. Post sends a form carrying pid and
 * app_name and passes the response text to an optional callback, which it skips on an HTTP error.
 * Sending a code is throttled locally by mLastSendTime. Binding and the bind check both end in
 * SetBind on a positive answer, and SMS_BIND_CHECK notifications start the check while the module
 * is loaded.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 手机绑定：向网站要短信验证码、用验证码绑定、查询是否已绑定。
/// 绑定后本地登录表 BindType 记为 1，大厅隐藏验证按钮（SMS_BIND_REFRESH）。
/// </summary>
public class SMSModule : BaseObject
{
    private PlayerData mPlayerData;
    /// <summary>
    /// -1 means no code has been sent yet in this run. Otherwise it holds the Time.time of the last
    /// send.
    /// </summary>
    private float mLastSendTime = -1;

    public SMSModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        MessageController.Instance.AddNotification("SMS_BIND_CHECK", NotifyBindCheck);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("SMS_BIND_CHECK", NotifyBindCheck);
        base.OnRelease();
    }

    /// <summary>
    /// 再次发送验证码前还要等的秒数
    /// </summary>
    public int GetWaitTime()
    {
        if (mLastSendTime < 0)
        {
            return 0;
        }
        // The seconds left, rounded up and never below 0. For example, an interval of 60, a send
        // at 10.0 and a current time of 35.5 give ceil(60 - 25.5) = 35.
        return System.Math.Max(0, Mathf.CeilToInt(GameConfig.Instance.GetSMSData().SMS_NtervalTime - (Time.time - mLastSendTime)));
    }

    /// <summary>
    /// 给手机发验证码
    /// </summary>
    public void SendSMSCode(string phone)
    {
        if (GetWaitTime() > 0)
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(129));
            return;
        }
        // The timer starts when the request is made, not when it succeeds, so a failed post still
        // blocks a resend for the whole interval.
        mLastSendTime = Time.time;
        WWWForm form = NewForm();
        form.AddField("phone", phone);
        // The callback is null, so the response to a code request is ignored.
        Game.Instance.StartCoroutine(Post(GameConfig.Instance.GetSMSData().url, form, null));
    }

    /// <summary>
    /// 用验证码绑定手机
    /// </summary>
    public void SendBindPhone(string phone, string code)
    {
        WWWForm form = NewForm();
        form.AddField("phone", phone);
        form.AddField("code", code);
        Game.Instance.StartCoroutine(Post(GameConfig.Instance.GetGameUrl().sms_bind_url, form, RevcBindPhone));
    }

    //进大厅时查一次是否已绑定
    private void NotifyBindCheck(Notification notify)
    {
        Game.Instance.StartCoroutine(Post(GameConfig.Instance.GetGameUrl().sms_bind_check, NewForm(), RevcBindCheck));
    }

    //sms_bind："success" 或 "fail"
    private void RevcBindPhone(string text)
    {
        // Any text other than exactly success, including empty or padded text, counts as failure.
        if (text != "success")
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(43));
            return;
        }
        SetBind();
        UIManager.GetInstance().CloseUI(EnumUIType.BindingPhoneGUI);
    }

    //sms_bind_check："1" 已绑定
    private void RevcBindCheck(string text)
    {
        if (text == "1")
        {
            SetBind();
        }
    }

    private void SetBind()
    {
        db.UnityDBCS.GetInstance().GetLoginTable().BindType = 1;
        db.UnityDBCS.GetInstance().OnSaveLoginTable();
        Notification notify = new Notification("SMS_BIND_REFRESH", this, null);
        notify.Send();
    }

    private WWWForm NewForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("pid", mPlayerData.PID.ToString());
        form.AddField("app_name", Game.Instance.GetAPPName());
        return form;
    }

    IEnumerator Post(string url, WWWForm form, System.Action<string> callback)
    {
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            GameDebug.Log(" sms faile: " + www.error);
            yield break;
        }
        if (callback != null)
        {
            callback(www.text);
        }
    }
}
