/*
 * Shows a fixed about text in a popup that both the backdrop sprite and the return button close.
 * The text comes from ClientConfig document string 3.
 */
using System;
using UnityEngine;


public class AboutUsGUI : BaseUI {

    #region variable
    public UISprite mSpriteBackGround;
    public UIButton mButtonReturn;
    public UILabel mLabelAboutUs;
    #endregion


    public override EnumUIType GetUIType()
    {
        return EnumUIType.AboutUsGUI;
    }


    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, CloseUI);
        ShowText();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    private void ShowText()
    {
        // The stored text holds a backslash followed by n as two characters; replacing them turns
        // "a\nb" into two lines on the label.
        mLabelAboutUs.text = ClientConfig.Instance.GetDocString(3).Replace(@"\n", "\n");
    }

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.AboutUsGUI);
    }



}
