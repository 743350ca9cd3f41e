/*
 * Lists the attribute columns of prototype tables. XML tables are matched to these by exact member
 * name, case included, through Enum.TryParse in PrototypeData, so renaming a member changes which
 * XML attribute it reads.
 */
namespace ATTRIB_TYPE
{
    /// <summary>
    /// 原型表的属性（DataTable 表头的列名）
    /// </summary>
    public enum TAttribType
    {
        TATTRIB_TYPE_ID,
        TATTRIB_TYPE_SIT_DOWN_SPECIAL_INTERACTION,
        TATTRIB_TYPE_SHARE_MODE,
        TATTRIB_TYPE_SHARE_PICTURE,
        TATTRIB_TYPE_SHARE_MESSAGE_RETAIN_IMAGE,
        TATTRIB_TYPE_SHARE_TITLE,
        TATTRIB_TYPE_SHARE_TEXT,
        TATTRIB_TYPE_SHARE_URL,
        // 商店道具表（StoreItemPrototype）的列
        TATTRIB_TYPE_ITEM_ID,
        TATTRIB_TYPE_PRICE,
        TATTRIB_TYPE_CURRENCY_TYPE,
        TATTRIB_TYPE_ICON,
        // 七日签到表（SignInSevenProtoType）的奖励
        TATTRIB_TYPE_MONEY,
    }
}
