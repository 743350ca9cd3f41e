/*
 * Wires the QiangZhuang and BuQiang choice sprites of the BiJi table. OnLoad binds each sprite to
 * EventQiangZhuang or EventBuQiang, passing the multiple as param1, then looks up the current
 * BiJiGameScene and BiJiModule and calls InitGUI.
 */
using UnityEngine;
using SolnoVia;
using BiJi;
public class BiJiGrabBankerGUI : BaseUI
{
    public GameObject mObj0bei;
    public GameObject mObj1bei;
    public GameObject mObj2bei;
    public GameObject mObj3bei;
    public GameObject mObj4bei;
    public UISprite mSpriteQiangZhuang;
    public UISprite mSpriteBuQiang;
    public UISprite mSpriteBuQiang1;
    public UISprite mSprite1beiqiang;
    public UISprite mSpriteBuQiang2;
    public UISprite mSprite2beiqiang1;
    public UISprite mSprite2beiqiang2;
    public UISprite mSpriteBuQiang3;
    public UISprite mSprite3beiqiang1;
    public UISprite mSprite3beiqiang2;
    public UISprite mSprite3beiqiang3;
    public UISprite mSpriteBuQiang4;
    public UISprite mSprite4beiqiang1;
    public UISprite mSprite4beiqiang2;
    public UISprite mSprite4beiqiang3;
    public UISprite mSprite4beiqiang4;
    private BiJiModule mNiuNiuModule;
    private BiJiGameScene mNiuNiuGameScene;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiGrabBankerGUI;
    }
    protected override void OnLoad()
    {
        // The sprites form five groups. One is a plain QiangZhuang/BuQiang pair with param1 0.
        // Then, for N from 1 to 4, a BuQiangN sprite with param1 0 sits beside N beiqiang sprites
        // that pass 1 through N. Example: mSprite3beiqiang2 sends param1 2.
        UIManager.SetButtonEventHandler(this.mSpriteQiangZhuang.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSpriteBuQiang.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventBuQiang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSpriteBuQiang1.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventBuQiang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSprite1beiqiang.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 1, 0);
        UIManager.SetButtonEventHandler(this.mSpriteBuQiang2.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventBuQiang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSprite2beiqiang1.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 1, 0);
        UIManager.SetButtonEventHandler(this.mSprite2beiqiang2.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 2, 0);
        UIManager.SetButtonEventHandler(this.mSpriteBuQiang3.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventBuQiang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSprite3beiqiang1.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 1, 0);
        UIManager.SetButtonEventHandler(this.mSprite3beiqiang2.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 2, 0);
        UIManager.SetButtonEventHandler(this.mSprite3beiqiang3.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 3, 0);
        UIManager.SetButtonEventHandler(this.mSpriteBuQiang4.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventBuQiang), 0, 0);
        UIManager.SetButtonEventHandler(this.mSprite4beiqiang1.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 1, 0);
        UIManager.SetButtonEventHandler(this.mSprite4beiqiang2.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 2, 0);
        UIManager.SetButtonEventHandler(this.mSprite4beiqiang3.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 3, 0);
        UIManager.SetButtonEventHandler(this.mSprite4beiqiang4.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventQiangZhuang), 4, 0);
        // The scene and module are fetched after the handlers are wired and before InitGUI, which
        // reads the scene.
        this.mNiuNiuGameScene = (Game.Instance.CurScene as BiJiGameScene);
        this.mNiuNiuModule = ModuleManager.Instance.GetModule<BiJiModule>();
        this.InitGUI();
    }
    protected override void OnRelease()
    {
        base.OnRelease();
    }
    private void InitGUI()
    {
        // Returns early when the current scene is not a BiJi scene or has no private room message
        // yet.
        if (this.mNiuNiuGameScene == null)
        {
            return;
        }
        if (this.mNiuNiuGameScene.CurrMsgPrivateRoom == null)
        {
            return;
        }
    }
    private void EventQiangZhuang(ButtonScript obj, object args, int param1, int param2)
    {
    }
    private void EventBuQiang(ButtonScript obj, object args, int param1, int param2)
    {
    }
}
