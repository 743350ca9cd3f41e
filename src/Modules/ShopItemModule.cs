/*
 * Looks up StoreItemPrototype entries by store id through PrototypeManager and reads single
 * attributes: item id, icon, currency type and price. A missing entry gives 0 or an empty string.
 */
using ATTRIB_TYPE;

/// <summary>
/// 商店道具（StoreItemPrototype 表）：按商店 ID 查道具、图标、货币和价格
/// </summary>
public class ShopItemModule : BaseObject
{
    public ShopItemModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 商店道具对应的道具原型 ID，没有这个商店道具时为 0
    /// </summary>
    public int GetItemPrototypeIDByStoreItemPrototypeID(int storeID)
    {
        StoreItemPrototype data = GetStoreItem(storeID);
        return data == null ? 0 : data.GetPrototypeValue<int>(TAttribType.TATTRIB_TYPE_ITEM_ID);
    }

    /// <summary>
    /// 背包里有这个道具时送背包里的（道具 ID），没有时为 0：按商店价格买了送
    /// </summary>
    public ulong GetItemIDByStoreID(int storeID)
    {
        int itemID = GetItemPrototypeIDByStoreItemPrototypeID(storeID);
        // Returns the item prototype id itself, widened to ulong, when the backpack holds at least
        // one of that item. A store item with no item id, or with none in the backpack, gives 0.
        if (itemID == 0 || ModuleManager.Instance.GetModule<BackPackModule>().GetItemCount(itemID) <= 0)
        {
            return 0;
        }
        return (ulong)itemID;
    }

    public string GetIcon(int storeID)
    {
        StoreItemPrototype data = GetStoreItem(storeID);
        return data == null ? string.Empty : data.GetPrototypeValue<string>(TAttribType.TATTRIB_TYPE_ICON);
    }

    /// <summary>
    /// 货币类型：1 金币，其他 房卡
    /// </summary>
    public int GetBuyCurrencyType(int storeID)
    {
        StoreItemPrototype data = GetStoreItem(storeID);
        return data == null ? 0 : data.GetPrototypeValue<int>(TAttribType.TATTRIB_TYPE_CURRENCY_TYPE);
    }

    public string GetSalePrice(int storeID)
    {
        StoreItemPrototype data = GetStoreItem(storeID);
        // The int price is returned as text for display; for example, 300 becomes "300".
        return data == null ? string.Empty : data.GetPrototypeValue<int>(TAttribType.TATTRIB_TYPE_PRICE).ToString();
    }

    private StoreItemPrototype GetStoreItem(int storeID)
    {
        return PrototypeManager.GetInstance().GetPrototype<StoreItemPrototype>(storeID);
    }
}
