/*
 * Gives short names to the share table's attributes, so reading code can ask for Key.Picture or
 * Key.ShareUrl instead of the full TAttribType member.
 */
using ATTRIB_TYPE;

/// <summary>
/// 分享的定义
/// </summary>
public class ShareDef
{
    /// <summary>
    /// SharePrototype 的属性
    /// </summary>
    public class Key
    {
        /// <summary>
        /// The common ID column, which PrototypeData also reads into mPrototypeID.
        /// </summary>
        public const TAttribType ID = TAttribType.TATTRIB_TYPE_ID;
        public const TAttribType Mode = TAttribType.TATTRIB_TYPE_SHARE_MODE;
        public const TAttribType Picture = TAttribType.TATTRIB_TYPE_SHARE_PICTURE;
        public const TAttribType MessageRetainImage = TAttribType.TATTRIB_TYPE_SHARE_MESSAGE_RETAIN_IMAGE;
        public const TAttribType ShareTitle = TAttribType.TATTRIB_TYPE_SHARE_TITLE;
        public const TAttribType ShareText = TAttribType.TATTRIB_TYPE_SHARE_TEXT;
        public const TAttribType ShareUrl = TAttribType.TATTRIB_TYPE_SHARE_URL;
    }
}
