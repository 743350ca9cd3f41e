/*
 * Login screen with two actions. Login sends "GAME_START_NOTIFICATION" for listeners elsewhere to
 * act on, and Register opens RegisterGUI through UIManager. Both handlers are registered in OnLoad
 * before the base load runs.
 */
using UnityEngine;
using Common_DS.UI_DS;

/// <summary>
/// 登录界面
/// </summary>
public class LoginGUI : BaseUI {
    public UIButton mButtonLogin;
    public UIButton mButtonRegister;
    public UILabel mLabelInputUser;
    public UILabel mLabelInputPassword;
    public UILabel mLabelVersion;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.LoginGUI;
    }

    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mButtonLogin.gameObject, EnumButtonEvent.OnClick, EventButtonLogin, 0, 0);
        UIManager.SetButtonEventHandler(mButtonRegister.gameObject, EnumButtonEvent.OnClick, EventButtonRegister, 0, 0);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    private void OnRefreshVersion()
    {
    }

    // 按下 登录按钮
    private void EventButtonLogin(ButtonScript obj, object args, int param1, int param2)
    {
        // The notification is sent with this window as sender and null content. Nothing from the
        // input labels goes with it.
        Notification notify = new Notification("GAME_START_NOTIFICATION", this, null);
        notify.Send();
    }
    // 按下 注册按钮
    private void EventButtonRegister(ButtonScript obj, object args, int param1, int param2)
    {
        // RegisterGUI opens while the login window stays open, since nothing here closes it.
        UIManager.GetInstance().OpenUI(EnumUIType.RegisterGUI);
    }
}
