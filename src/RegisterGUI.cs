/*
 * Registration popup whose handlers are wired in OnLoad. A click on the background sprite or on
 * Cancel closes it through UIManager by its UI type. OK has its own handler.
 */
using UnityEngine;
using Common_DS.UI_DS;

/// <summary>
/// 注册界面
/// </summary>
public class RegisterGUI : BaseUI
{
    public UIButton mButtonOK;
    public UIButton mButtonCancel;
    public UISprite mSpriteBackGround;
    public UILabel mLabelInputUser;
    public UILabel mLabelInputPassword;
    public UILabel mLabelInputPhone;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.RegisterGUI;
    }

    protected override void OnLoad()
    {
        // A click on the background sprite closes the window the same way Cancel does.
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonCancel.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonOK.gameObject, EnumButtonEvent.OnClick, EventButtonOK, 0, 0);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        // The window is closed by type, so UIManager closes whichever RegisterGUI it is tracking.
        UIManager.GetInstance().CloseUI(EnumUIType.RegisterGUI);
    }
    private void EventButtonOK(ButtonScript obj, object args, int param1, int param2)
    {
    }
}
