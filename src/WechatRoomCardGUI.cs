/*
 * A purchase-info panel: OnLoad binds the close sprite to close this UI and fills the advice and
 * buy labels from MessageConfig.
 */
using UnityEngine;

//微信房卡支付界面
public class WechatRoomCardGUI : BaseUI {

    //关闭UI按钮
    public UISprite mSpriteCloseUI;
    //充值建议
    public UILabel mLabelAdvice;
    //充值go
    public UILabel mLabelBuy;
    public override EnumUIType GetUIType() {
        return EnumUIType.WechatRoomCardGUI;
    }
    protected override void OnLoad() {
        //关闭
        UIManager.SetButtonEventHandler(mSpriteCloseUI.gameObject,EnumButtonEvent.OnClick, CloseUI,0,0);
        InitLabel();
        base.OnLoad();
    }
    protected override void OnRelease() {        
       
        base.OnRelease();
    }
    private void CloseUI(ButtonScript obj, object args, int param1, int param2) {
        UIManager.GetInstance().CloseUI(EnumUIType.WechatRoomCardGUI);
    }
    //获取文本字符串
    private void InitLabel()
    {

        string labelAdvice = MessageConfig.Instance.GetString((int)NormalMessage.LABELADVICE);
        string labelBuy = MessageConfig.Instance.GetString((int)NormalMessage.LABELBUY);
        // If either string is null or empty, neither label is changed, so both keep their prefab
        // text.
        if (string.IsNullOrEmpty(labelAdvice) || string.IsNullOrEmpty(labelBuy))
        {
            return;
        }
        mLabelAdvice.text = labelAdvice;
        mLabelBuy.text = labelBuy;
    }
}
