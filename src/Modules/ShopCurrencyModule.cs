using System.Collections.Generic;

/// <summary>
/// 商店购买：商品格子记下要买的商品（ShopData.des），支付时按它找到商品 id
/// </summary>
public class ShopCurrencyModule : BaseObject
{
    public ShopCurrencyModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 要买的商品（ShopConfig 里 item 的 description）
    /// </summary>
    public string currentId;

    /// <summary>
    /// 要买的商品 id（ShopConfig 里 item 的 id），没有这个商品时为 0
    /// </summary>
    public uint PurchaseID
    {
        get
        {
            List<ShopData> list = ShopConfig.Instance.GetShopDataList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].des == currentId)
                {
                    return list[i].id;
                }
            }
            return 0;
        }
    }
}
