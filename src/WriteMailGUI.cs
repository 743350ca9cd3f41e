/*
 * Compose-mail window. OnLoad binds two close controls and the send button. SendMail reads the
 * title and content inputs; if either is null or empty it shows a prompt and stays open, and
 * otherwise it closes the window.
 */
using UnityEngine;

public class WriteMailGUI : BaseUI
{

    public UILabel LblReciver;
    public UIInput InputTitle;
    public UIInput InputContent;
    public UIButton BtnSend;
    public UIButton BtnClose;
    public ButtonScript BScriptClose;

    private MailModule m_MailModule;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.WriteMailGUI;
    }

    protected override void OnLoad()
    {
        m_MailModule = ModuleManager.Instance.GetModule<MailModule>();
        UIManager.SetButtonEventHandler(this.BtnClose.gameObject, EnumButtonEvent.OnClick, this.CloseWriteWindow, 0, 0);
        UIManager.SetButtonEventHandler(this.BScriptClose.gameObject, EnumButtonEvent.OnClick, this.CloseWriteWindow, 0, 0);
        UIManager.SetButtonEventHandler(this.BtnSend.gameObject, EnumButtonEvent.OnClick, this.SendMail, 0, 0);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public void SendMail(ButtonScript obj, object args, int param1, int param2)
    {
        string title = InputTitle.value;
        string content = InputContent.value;
        // The title is checked before the content, so with both empty only the title prompt
        // appears.
        if(string.IsNullOrEmpty(title))
        {
            GameMessage.ShowMessage("Please Input Your Title");
            return;
        }
        if(string.IsNullOrEmpty(content))
        {
            GameMessage.ShowMessage("Please Input Your Content");
            return;
        }
        // Reached only when both fields hold text.
        UIManager.GetInstance().CloseUI(EnumUIType.WriteMailGUI);
    }

    private void CloseWriteWindow(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.WriteMailGUI);
    }
}
