/*
 * Loading screen shown before login. Each "LOGIN_REFRESH_LOADING_TEXT" notification with a new
 * text moves the progress bar one step. "LOGIN_REFRESH_WECHATLOGIN" shows or hides the WeChat
 * login button, closes ChrysanthemumGUI when the button is shown, and hides the bar either way.
 * The version label comes from Application.version, and the button calls
 * WeChatLogin.instance.Login.
 */
using System.Collections.Generic;
using UnityEngine;
using Common_DS.UI_DS;

public class UpdateGUI : BaseUI
{
    public UISlider mSlider;
    public UILabel mLabInfo;
    public UILabel mLabelVersion;
    public UISprite mWeChatLoginButton;
    public UITexture mSliderBg;
    /// <summary>
    /// Step texts already counted. Repeats are ignored so they do not move the bar.
    /// </summary>
    private List<string> mCountList = new List<string>();

    public override EnumUIType GetUIType()
    {
        return EnumUIType.UpdateGUI;
    }

    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mWeChatLoginButton.gameObject, EnumButtonEvent.OnClick, EventWeChatLogin, 0, 0);

        MessageController.Instance.AddNotification("LOGIN_REFRESH_LOADING_TEXT", RefreshLoadingText);
        MessageController.Instance.AddNotification("LOGIN_REFRESH_WECHATLOGIN", RefreshWeChatButton);
        RefreshVersion();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("LOGIN_REFRESH_LOADING_TEXT", RefreshLoadingText);
        MessageController.Instance.RemoveNotification("LOGIN_REFRESH_WECHATLOGIN", RefreshWeChatButton);
        base.OnRelease();
    }
    /// <summary>
    /// 每通知一次(刷新一次进度)
    /// </summary>
    /// <param name="notify"></param>
    private void RefreshLoadingText(Notification notify)
    {
        if (notify == null) return;
        if (notify.Content == null) return;

        string _infoTips = notify.Content.ToString();

        if (mCountList.Contains(_infoTips)) return;

        mSlider.gameObject.SetActive(true);
        mSliderBg.gameObject.SetActive(true);
        mCountList.Add(_infoTips);

        // The bar fills in steps of one fifteenth, while the label counts against 13. After 3
        // distinct steps the bar is at 0.2 and the label reads "[ 3 / 13 ]".
        mSlider.value = mCountList.Count / 15f;
        mLabInfo.gameObject.SetActive(false);
        string _tips = "[ " + mCountList.Count.ToString() + " / 13 ]";
        // Progress is put in front of the existing text, so after two steps the text starts "[ 2 /
        // 13 ][ 1 / 13 ]". The label itself is inactive.
        mLabInfo.text = _tips + mLabInfo.text;


    }

    private void RefreshWeChatButton(Notification notify)
    {
        if (notify == null) return;
        if (notify.Content == null) return;

        // Content must be a boxed bool, because any other type throws InvalidCastException when
        // unboxed. The button is shown at alpha 1 and hidden at alpha 0.
        bool state = (bool)notify.Content;
        // 刷新 GUI 状态
        mWeChatLoginButton.alpha = state ? 1 : 0;

        // 关闭加载页面
        if (state)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);

        }
        // The bar and its background are hidden whether the button was shown or hidden.
        mSlider.gameObject.SetActive(false);
        mSliderBg.gameObject.SetActive(false);
    }
    private void RefreshVersion()
    {
        mLabelVersion.text = Application.version;
    }

    private void EventWeChatLogin(ButtonScript obj, object args, int param1, int param2)
    {
        WeChatLogin.instance.Login();
    }
}
