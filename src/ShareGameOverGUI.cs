/*
 * Preview and share popup for a captured game-over image. OnLoad shows PrintscreenMoudle's
 * texture, and the two share buttons send an image notification tagged EnumShare.GameOver, for
 * friends or for Moments, before closing the popup.
 */
using UnityEngine;

public class ShareGameOverGUI : BaseUI {

    #region variable
    public UISprite mSpriteClose;
    public UISprite mSpriteBackGround;
    public UITexture mTexture ;
    public UIButton mButtonWechat;
    public UIButton mButtonWechatMomonts;
    private ShareModule mShareModule;
    private PrintscreenMoudle mPrintscreenMoudle;
    #endregion


    public override EnumUIType GetUIType()
    {
        return EnumUIType.ShareGameOverGUI;
    }


    protected override void OnLoad()
    {
        mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        mPrintscreenMoudle = ModuleManager.Instance.GetModule<PrintscreenMoudle>();
        // The close sprite and the backdrop share one handler.
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, EventCloseUI);
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, EventCloseUI);
        UIManager.SetButtonEventHandler(mButtonWechat.gameObject, EnumButtonEvent.OnClick, EventShareWechat);
        UIManager.SetButtonEventHandler(mButtonWechatMomonts.gameObject, EnumButtonEvent.OnClick, EventShareWechatMomonts);
        // Displays the texture the screenshot module holds when the popup opens; a later capture
        // does not update this preview.
        mTexture.mainTexture = mPrintscreenMoudle.GetTexture();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public void EventCloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.ShareGameOverGUI);
    }



    public void EventShareWechat(ButtonScript obj, object args, int param1, int param2)
    {

        // Sent before closing, so listeners get the request while the popup is still open. Unlike
        // ShareGUI, this always shares an image alone and always tags it GameOver.
        Notification notify = new Notification("SHARE_WECHAT_IMAGE", this, EnumShare.GameOver);
        notify.Send();
        UIManager.GetInstance().CloseUI(EnumUIType.ShareGameOverGUI);
    }

    public void EventShareWechatMomonts(ButtonScript obj, object args, int param1, int param2)
    {

        // Moments variant of the same notification.
        Notification notify = new Notification("SHARE_WECHATMOMENTS_IMAGE", this, EnumShare.GameOver);
        notify.Send();
        UIManager.GetInstance().CloseUI(EnumUIType.ShareGameOverGUI);
    }
}
