/// <summary>
/// 大厅的手机验证界面：输入手机号取验证码，再输入验证码绑定
/// </summary>
public class BindingPhoneGUI : BaseUI
{
    public UIButton mButtonClose;
    public UIInput mInputPhone;
    public UIInput mInputCode;
    public UIButton mButtonGetCode;
    public UILabel mLabelGetCode;
    public UIButton mButtonBind;

    /// <summary>
    /// Fetched in OnLoad; OnUpdate reads it every frame, so it has to be set before the first
    /// update.
    /// </summary>
    private SMSModule mSMSModule;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BindingPhoneGUI;
    }

    protected override void OnLoad()
    {
        mSMSModule = ModuleManager.Instance.GetModule<SMSModule>();
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonGetCode.gameObject, EnumButtonEvent.OnClick, EventGetCode, 0, 0);
        UIManager.SetButtonEventHandler(mButtonBind.gameObject, EnumButtonEvent.OnClick, EventBind, 0, 0);
        base.OnLoad();
    }

    protected override void OnUpdate(float deltaTime)
    {
        // 发过验证码后倒数，数完才能再发
        int waitTime = mSMSModule.GetWaitTime();
        // Rewritten every frame from SMSModule's remaining wait; for example, 45 shows 45 with the
        // seconds suffix, and at 0 or below it shows the get-code text again.
        mLabelGetCode.text = waitTime > 0 ? waitTime + "秒" : "获取验证码";
        base.OnUpdate(deltaTime);
    }

    private void EventGetCode(ButtonScript obj, object args, int param1, int param2)
    {
        // Only an empty phone field is rejected here; any other text is passed to SMSModule
        // unchanged.
        if (string.IsNullOrEmpty(mInputPhone.value))
        {
            GameMessage.ShowMessage("请输入手机号");
            return;
        }
        mSMSModule.SendSMSCode(mInputPhone.value);
    }

    private void EventBind(ButtonScript obj, object args, int param1, int param2)
    {
        // Both fields must be non-empty before the bind request is sent; the client checks nothing
        // else about their format.
        if (string.IsNullOrEmpty(mInputPhone.value) || string.IsNullOrEmpty(mInputCode.value))
        {
            GameMessage.ShowMessage("请输入手机号和验证码");
            return;
        }
        mSMSModule.SendBindPhone(mInputPhone.value, mInputCode.value);
    }

    private void EventCloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BindingPhoneGUI);
    }
}
