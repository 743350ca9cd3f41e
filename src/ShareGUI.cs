/*
 * Share chooser offering WeChat friend or Moments sharing. Each share button checks whether any of
 * four showdown result UIs is open, closes this chooser, then either asks ShareModule to take a
 * screenshot and open its share flow or sends a notification carrying ShareModule's current share
 * content.
 */
using UnityEngine;

public class ShareGUI : BaseUI {

    #region variable

    public UIButton mButtonWechat;
    public UIButton mButtonWechatMoment;
    public UISprite mSpriteBackGrount;
    private ShareModule mShareModule;
    #endregion

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ShareGUI;
    }


    protected override void OnLoad()
    {
        mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        UIManager.SetButtonEventHandler(mButtonWechat.gameObject, EnumButtonEvent.OnClick, EventShareWechat);
        UIManager.SetButtonEventHandler(mButtonWechatMoment.gameObject, EnumButtonEvent.OnClick, EventShareWechatMoment);
        UIManager.SetButtonEventHandler(mSpriteBackGrount.gameObject, EnumButtonEvent.OnClick, EventCloseUI);
        base.OnLoad();
    }


    protected override void OnRelease()
    {
        base.OnRelease();
    }

    //微信好友图文分享
    private void EventShareWechat(ButtonScript obj, object args, int param1, int param2)
    {
        // The result screens are checked before this chooser closes; any one of them being open
        // selects the screenshot route.
        bool bMark = UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI) ||
            UIManager.GetInstance().IsOPenState(EnumUIType.PrivateShowDownGUI) ||
                     UIManager.GetInstance().IsOPenState(EnumUIType.BiJiPrivateShowDownGUI) ||
                     UIManager.GetInstance().IsOPenState(EnumUIType.BiJiShowDownGUI);
        CloseUI();

        if (bMark)
        {
            // Friend sharing passes 1 to the screenshot route; the Moments handler passes 2.
            mShareModule.PrintscreenAndOpenShareGUI(1);
        }
        else
        {
            // Without a result screen open, the image-and-text share for the current share content
            // is left to whatever listens for this notification name.
            Notification notify = new Notification("SHARE_WECHAT_IMAGEANDTEXT", this, mShareModule.GetCurrentShare());
            notify.Send();
        }
        
    }
    //微信朋友圈图文分享

    private void EventShareWechatMoment(ButtonScript obj, object args, int param1, int param2)
    {
        bool bMark = UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI) ||
            UIManager.GetInstance().IsOPenState(EnumUIType.PrivateShowDownGUI) ||
                     UIManager.GetInstance().IsOPenState(EnumUIType.BiJiPrivateShowDownGUI) ||
                     UIManager.GetInstance().IsOPenState(EnumUIType.BiJiShowDownGUI);
         CloseUI();


        if (bMark)
        {
            mShareModule.PrintscreenAndOpenShareGUI(2);
        }
        else
        {
            // The notification name differs from the friend variant; the content is the same
            // current share.
            Notification notify = new Notification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", this, mShareModule.GetCurrentShare());
            notify.Send();
            
        }
        
    }

    private void EventCloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        CloseUI();
    }

    /// <summary>
    /// Single close path used by the backdrop and both share handlers.
    /// </summary>
    private void CloseUI()
    {
        UIManager.GetInstance().CloseUI(EnumUIType.ShareGUI);
    }
}
