/*
 * Fills one gift cell for a store ID. It sets the icon first, then shows either the owned count
 * with the coin icon hidden, or a currency icon and the sale price.
 */
using UnityEngine;


public class InteractionItemCell : MonoBehaviour{

    public UILabel mLabelNumber;
    public UISprite mSpriteItem;
    public UISprite mSpriteCoin;

    private int ID;
    ItemSpend mItemSpend = new ItemSpend();
    public void InitCell(int id)
    {
        ID = id;
        ShopItemModule tShopItemModule = ModuleManager.Instance.GetModule<ShopItemModule>();
        BackPackModule tBackPackModule=ModuleManager.Instance.GetModule<BackPackModule>();

        string mItemName = tShopItemModule.GetIcon(id);

        // With no icon name it returns here, so the label and coin sprite keep their prefab
        // values.
        if (string.IsNullOrEmpty(mItemName))
            return;
        mSpriteItem.spriteName = mItemName;
        int itemPrototypeId = tShopItemModule.GetItemPrototypeIDByStoreItemPrototypeID(id);
        int HaveItemCount = tBackPackModule.GetItemCount(itemPrototypeId);
        // Owning stock takes priority over the price. For example, with 3 owned the label shows
        // "3", the coin is hidden and no price is looked up.
        if (HaveItemCount>0)
        {
            mSpriteCoin.alpha = 0;
            mLabelNumber.text = HaveItemCount.ToString();
            return;
        }

        int tIntSale = tShopItemModule.GetBuyCurrencyType(id);

        // A currency type of 1 picks config name 0, and any other type picks name 1.
        if (tIntSale == 1)
        {
            mSpriteCoin.spriteName = ClientConfig.Instance.GetNameString(0);
        }
        else
        {
            mSpriteCoin.spriteName = ClientConfig.Instance.GetNameString(1);
        }


        string mSalePrice = tShopItemModule.GetSalePrice(id);

        if (string.IsNullOrEmpty(mSalePrice))
            return;
        mLabelNumber.text = mSalePrice;
    }
}
