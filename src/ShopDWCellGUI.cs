/*
 * One shop cell: RefreshInfo fills its icon, price and amount sprites from a ShopData, and the buy
 * button starts an Apple payment for that item. Awake caches modules and registers the buy
 * handler; RefreshInfo must run before a click, since EventButtonBuy reads mShopData.
 */
using UnityEngine;


public class ShopDWCellGUI : MonoBehaviour {

    #region variable
    public UISprite mSpriteIcon;
    public UISprite mSpritePrice;
    public UISprite mSpriteCount;
    public UIButton mButtonBuy;

    private int mItemID;
    private PayModule mPayModule;
    private PlayerData mPlayerData;
    private ShopData mShopData;
    private ShopCurrencyModule mShopCurrencyModule;
    private ShopItemModule mShopItemModule;
    #endregion

    void Awake()
    {
        mPayModule = ModuleManager.Instance.GetModule<PayModule>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mShopItemModule = ModuleManager.Instance.GetModule<ShopItemModule>();
        mShopCurrencyModule = ModuleManager.Instance.GetModule<ShopCurrencyModule>();
        UIManager.SetButtonEventHandler(mButtonBuy.gameObject, EnumButtonEvent.OnClick, EventButtonBuy);
    }




    ///刷新信息
    public void RefreshInfo(ShopData data)
    {
        mShopData = data;
        mItemID = (int)data.id;
        mSpriteIcon.spriteName = data.icon;
        mSpriteIcon.MakePixelPerfect();
        // Sprite names are built from data: price 6 gives "rmb6", and with vipExp 10 a diamond
        // item gives "card10" and a money item "coin10".
        mSpritePrice.spriteName = "rmb" + data.price;
        mSpritePrice.MakePixelPerfect();
        // An item that is neither keeps its previous count sprite name.
        if (mShopData.IsShopDiamond())
        {
            mSpriteCount.spriteName = "card" + data.vipExp;
        }
        else if (mShopData.IsShopMoney())
        {
            mSpriteCount.spriteName = "coin" + data.vipExp;
        }
        mSpriteCount.MakePixelPerfect();
    }



    public void EventButtonBuy(ButtonScript obj, object args, int param1, int param2)
    {
        // The pay module receives des, not id; ZHUAN_JU_HUA is then sent with content 20.
        mShopCurrencyModule.currentId = mShopData.des;
        mPayModule.ApplePay();
        Notification notify = new Notification("ZHUAN_JU_HUA", this, 20);
        notify.Send();
    }

}
