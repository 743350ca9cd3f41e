/// <summary>
/// 商店：记住当前页签
/// </summary>
public class ShopModule : BaseObject
{
    public ShopModule()
    {
        AutoRegisterToModuleManager = true;
    }

    /// <summary>
    /// 商店当前页签
    /// </summary>
    public EnumShopTab TABTPYE;
}
