/*
 * Bridges the game to ShareSDK: it turns share requests into ShareContent objects for WeChat,
 * WeChat Moments, QQ and QZone and reports the outcome to the player. OnLoad subscribes to the
 * SDK's share, auth and user-info events and registers named notification handlers on
 * MessageController, and OnRelease removes those notifications. For invite shares, an Open* method
 * first records context in fields: share ID, room number, round count and player ID. A
 * notification carrying a boxed int share ID then reaches a handler, which looks up that
 * SharePrototype, fills title, text, link and image from its values and the stored fields, and
 * calls ShareSDK.ShareContent. Results come back asynchronously through OnShareResultHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MahJong;
using BiJi;
using cn.sharesdk.unity3d;

public class ShareModule : BaseObject
{
    /// <summary>
    /// Resolved in OnLoad; PrintscreenAndOpenShareGUI runs its capture coroutine, so that method
    /// needs the module to have loaded first.
    /// </summary>
    private PrintscreenMoudle mPrintscreenMoudle = null;
    /// <summary>
    /// Resolved in OnLoad and read by the Open* methods for the player's name and PID; those
    /// methods throw if it is still null.
    /// </summary>
    private PlayerData mPlayerData = null;
    /// <summary>
    /// Set only by OpenRenQiuAndHeJianShareGUI; NotificationCangZhouInvateWechatFriend reads its
    /// room flags and leaves the flag texts out while it is null.
    /// </summary>
    private MahJongGameScenes mGameScenes = null;
    /// <summary>
    /// Set by OpenNiuNiuShareGUI and dereferenced without a null check in GetNiuNiuString, so
    /// OpenNiuNiuShareGUI must run before a NiuNiu invite is shared.
    /// </summary>
    private BiJiGameScene mBiJiGameScene = null;
    //当前要分享的内容ID
    private int mCurrentShareID = 0;
    /// <summary>
    /// Reads and writes the same backing field as GetCurrentShare; the Open* methods also write
    /// that field directly.
    /// </summary>
    public int CurrentShareID
    {
        set { mCurrentShareID = value; }
        get { return mCurrentShareID; }
    }
    //存储房间号
    private int mRoomNumber = 0;
    //存储当前局信息
    private int mBureauNumber = 0;
    //存储玩家ID
    private ulong mPlayerID = 0;
    //存储房间牌数量
    private int mCardCount = 0;
    //存储分数
    private string mScore = string.Empty;
    //存储命数
    private string mMengNumber = string.Empty;
    //存储下注状态
    private string mIsXiaZhu = string.Empty;
    //是否必须关牌
    private string IsBiXuGuan = string.Empty;
    private string IsHeiSanXianChu = string.Empty;
    //牌型
    private string IsShowRoleCardCount = string.Empty;
    //存储玩家名字
    private string mNama = string.Empty;
    /// <summary>
    /// Computed once, when the instance is constructed, from the read directory and the configured
    /// image name. Every handler whose prototype has Picture set shares this local file instead of
    /// the fixed remote icon URL.
    /// </summary>
    public string mPath = FileTools.ReadFilePath() + "/" + ClientConfig.Instance.GetImageData().name;

    //分享ID
    List<int> mShareIDList = new List<int>();

    /// <summary>
    /// Room description text for the paid-on-behalf share; OpenDaiKai stores it and
    /// NotificationShareDaiKaiWechat prepends a fixed prefix to it in place.
    /// </summary>
    public string daikaiInfo = string.Empty;

    public ShareModule()
    {
        AutoRegisterToModuleManager = true;
    }


    //获取当前的分享ID
    public int GetCurrentShare()
    {
        return mCurrentShareID;
    }

    protected override void OnLoad()
    {
        // The three SDK events stay subscribed while the module lives; each callback fires when
        // the SDK reports back, not inside the call that started the share.
        ShareSDK.Instance.shareHandler += OnShareResultHandler;
        ShareSDK.Instance.authHandler += OnAuthResultHandler;
        ShareSDK.Instance.showUserHandler += OnGetUserInfoResultHandler;

        // These modules are resolved here rather than in the constructor, so they are null until
        // OnLoad has run; the Open* methods and PrintscreenAndOpenShareGUI depend on them.
        mPrintscreenMoudle = ModuleManager.Instance.GetModule<PrintscreenMoudle>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        // Each notification name maps to one handler below. A sender's name must match these
        // strings exactly, including their spelling, for the handler to run.
        MessageController.Instance.AddNotification("SHARE_QQ_IMAGE", NotificationShareQQImage);
        MessageController.Instance.AddNotification("SHARE_QZONE_SPEAK", NotificationShareQzoneSpeak);
        MessageController.Instance.AddNotification("SHARE_WECHAT_TEXT", NotificationShareWechatText);
        MessageController.Instance.AddNotification("SHARE_WECHAT_IMAGEANDTEXT", NotificationShareWechatImageAndText);
        MessageController.Instance.AddNotification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", NotificationShareWeChatMomentsImageAndText);
        MessageController.Instance.AddNotification("SHARE_WECHAT_IMAGE", NotificationShareWechatImage);
        MessageController.Instance.AddNotification("SAHRE_BIJI_INVETE_WECHAT", NotificationNiuNiuInvateWechatFriend);
        MessageController.Instance.AddNotification("SHARE_WECHATMOMENTS_WECHATTEXTURE", NotificationShareWeChatMomentsTexture);
        MessageController.Instance.AddNotification("SHARE_DAIKAI_WECHAT", NotificationShareDaiKaiWechat);
        LoadSharelist();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        // Mirrors the nine registrations in OnLoad; a notification added there needs a matching
        // removal here.
        MessageController.Instance.RemoveNotification("SHARE_QQ_IMAGE", NotificationShareQQImage);
        MessageController.Instance.RemoveNotification("SHARE_QZONE_SPEAK", NotificationShareQzoneSpeak);
        MessageController.Instance.RemoveNotification("SHARE_WECHAT_TEXT", NotificationShareWechatText);
        MessageController.Instance.RemoveNotification("SHARE_WECHAT_IMAGEANDTEXT", NotificationShareWechatImageAndText);
        MessageController.Instance.RemoveNotification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", NotificationShareWeChatMomentsImageAndText);
        MessageController.Instance.RemoveNotification("SHARE_WECHAT_IMAGE", NotificationShareWechatImage);
        MessageController.Instance.RemoveNotification("SAHRE_BIJI_INVETE_WECHAT", NotificationNiuNiuInvateWechatFriend);
        MessageController.Instance.RemoveNotification("SHARE_WECHATMOMENTS_WECHATTEXTURE", NotificationShareWeChatMomentsTexture);
        MessageController.Instance.RemoveNotification("SHARE_DAIKAI_WECHAT", NotificationShareDaiKaiWechat);
        base.OnRelease();
    }

    //微信朋友圈分享
    public void NotificationShareWeChatMomentsTexture(Notification notify)
    {
        // notify is not read. The four checks only decide whether NoticeModule knows of a share
        // texture: the module exists, its list is non-null and non-empty, and the first entry has
        // an MD5. Any failed check returns silently.
        NoticeModule noticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        if (noticeModule == null)
        {
            return;
        }

        if (noticeModule.GetShareTextureInfoList() == null)
        {
            return;
        }

        if (noticeModule.GetShareTextureInfoList().Count <= 0)
        {
            return;
        }

        if (noticeModule.GetShareTextureInfoList()[0].MD5 == null)
        {
            return;
        }

        ShareContent content = new ShareContent();
        // The image comes from the fixed file name shareImg under FileTools.SaveFilePath(), not
        // from the list entry, so that file must already hold the picture when this runs.
        content.SetImagePath(FileTools.SaveFilePath() + "/shareImg");
        content.SetShareType(ContentType.Image);
        ShareSDK.Instance.ShareContent(PlatformType.WeChatMoments, content);
    }
    /// <summary>
    /// Shares a bare image to a WeChat chat. There is no try/catch here, so a Content that is not a
    /// boxed int makes the unboxing cast throw to the sender, whereas the other handlers catch and
    /// log it.
    /// </summary>
    public void NotificationShareWechatImage(Notification notify)
    {
        if (notify == null)
        {
            return;
        }

        if (notify.Content == null)
        {
            return;
        }

        // Unboxing needs a boxed int exactly; a boxed long or short throws InvalidCastException.
        int shareId = (int)notify.Content;

        // A null prototype ends the method without sharing anything.
        SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

        if (mshareProTotype != null)
        {

            ShareContent content = new ShareContent();

            // Picture true shares the local file at mPath; false falls back to the fixed remote
            // icon URL. Every handler below makes the same choice.
            bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
            if (hasPicture == true)
            {
                content.SetImagePath(mPath);
            }
            else
            {
                content.SetImageUrl("http://share.example/log/icon.png");

            }

            // The content type is forced to Image here. The other handlers take it from the
            // prototype's MessageRetainImage through GetShareType.
            content.SetShareType(ContentType.Image);
            ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);
        }
    }
    public void NotificationShareQQImage(Notification notify)
    {
        // Any exception while building or sending is logged and swallowed, including a bad cast of
        // Content, so the sender sees no failure.
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {

                ShareContent content = new ShareContent();

                // GetShareType maps MessageRetainImage 1 to a webpage share and any other value to
                // an image share, e.g. 1 gives Webpage and 0 gives Image.
                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));

                content.SetTitle(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle));
                content.SetText(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText));//分享的图片和链接中显示多文字
                // QQ takes its link through SetTitleUrl, with the prototype's title and text shown
                // alongside it.
                content.SetTitleUrl(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl));//跳转链接
                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }
                else
                {

                    content.SetImageUrl("http://share.example/log/icon.png");
                }

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.QQ, content);
            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }



    }
    public void NotificationShareQzoneSpeak(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }
            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {

                ShareContent content = new ShareContent();
                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                content.SetText(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText));//分享的图片和链接中显示多文字

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }
                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");

                }
                // QZone gets the prototype's title and URL as site name and site link; no title or
                // plain URL is set on the content.
                content.SetSite(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle));
                content.SetSiteUrl(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl));

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.QZone, content);

            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }
    }
    public void NotificationShareWechatText(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {

                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                content.SetText(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText));//分享的图片和链接中显示多文字

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }
                // The link is the prototype's URL used as is; no room or player data goes into
                // this share.
                content.SetUrl(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl));

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);
            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }



    }
    public void NotificationShareWechatImageAndText(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {

                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                // Builds the same content as NotificationShareWechatText: text, image and the
                // unformatted URL, with no title.
                content.SetText(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText));//分享的图片和链接中显示多文字

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }
                content.SetUrl(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl));

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);


            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }





    }
    public void NotificationShareWeChatMomentsImageAndText(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {

                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                // The player prefix from PlayerNameAndPID, e.g. "Player(ID:1001)" or two spaces
                // when no WeChat data is found, is joined in front of the prototype's ShareText
                // and set as the title; no text body is set.
                content.SetTitle(PlayerNameAndPID() + mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText));//分享的图片和链接中显示多文字

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }

                content.SetUrl(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl));

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChatMoments, content);

            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log("exception" + ex.ToString());
        }
    }
    public void NotificationXuZhouInvateWechatFriend(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }
            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            // If CurScene is not a mahjong scene the cast gives null, and every room-flag text
            // below is left out, while the title and link are still built from the stored fields.
            MahJongGameScenes mXZGameScenes = Game.Instance.CurScene as MahJongGameScenes;

            if (mshareProTotype != null)
            {
                // special_kind starts null and collects flag texts. Bit 0x800000 adds message 216,
                // and bit 0x400000 adds message 217, with a comma only when the first was added.
                // Both bits give "text216,text217"; with neither it stays null, and appending null
                // to the body adds nothing.
                string special_kind = null;
                if (mXZGameScenes != null)
                {
                    if ((mXZGameScenes.CurrMsgPrivateRoom.special_kind & 0x800000) > 0)
                    {
                        special_kind = MessageConfig.Instance.GetString(216);
                    }

                    if ((mXZGameScenes.CurrMsgPrivateRoom.special_kind & 0x400000) > 0)
                    {
                        if (special_kind != null)
                            special_kind += ",";
                        special_kind += MessageConfig.Instance.GetString(217);
                    }
                }

                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                // The title template's {0} gets the room number padded to six digits, e.g. 4521
                // becomes "004521". The text template gets the round count as {0} and mIsXiaZhu as
                // {1}, which OpenRenQiuAndHeJianShareGUI sets.
                string mShareTitle = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle), mRoomNumber.ToString().PadLeft(6, '0'));
                string mShareText = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText), mBureauNumber.ToString(), mIsXiaZhu);
                // With a scene present, exactly one of message 219 (bit 0x2000 set) or message 218
                // (bit clear) is appended to the title after a comma; without a scene the title
                // stays as formatted.
                string mIsChuDefen = null;

                if (mXZGameScenes != null)
                {
                    if ((mXZGameScenes.CurrMsgPrivateRoom.special_kind & 0x2000) > 0)
                    {
                        mIsChuDefen = ("," + MessageConfig.Instance.GetString(219));
                    }
                    else
                    {
                        mIsChuDefen = ("," + MessageConfig.Instance.GetString(218));
                    }
                }
                if (mIsChuDefen != null)
                {
                    mShareTitle += mIsChuDefen;
                }
                content.SetTitle(mShareTitle);
                content.SetText(mShareText + special_kind);

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }

                
                // The link template receives {0} player ID, {1} padded room number and {2} the
                // current server time; which appear depends on the placeholders in the prototype's
                // URL. A placeholder above {2} makes string.Format throw FormatException, which
                // the catch below logs.
                string  mShareUrl = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl), mPlayerID, mRoomNumber.ToString().PadLeft(6, '0'), Game.Instance.GetServerTime());

                content.SetUrl(mShareUrl);

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);

            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }
    }



    public void NotificationCangZhouInvateWechatFriend(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }
            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {
                // Same flag texts as the XuZhou invite, but read from mGameScenes, which
                // OpenRenQiuAndHeJianShareGUI stores, and started as an empty string rather than
                // null.
                string special_kind = string.Empty;
                if (mGameScenes != null)
                {
                    if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x800000) > 0)
                    {
                        special_kind = MessageConfig.Instance.GetString(216);
                    }

                    if ((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x400000) > 0)
                    {
                        if (special_kind != null)
                            special_kind += ",";
                        special_kind += MessageConfig.Instance.GetString(217);
                    }
                }

                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                string mShareTitle = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle), mRoomNumber.ToString().PadLeft(6, '0'));
                // Here the text template receives only the round count; no betting text goes in
                // and nothing is appended to the title.
                string mShareText = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText), mBureauNumber.ToString());
                content.SetTitle(mShareTitle);
                content.SetText(mShareText + special_kind);

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }

                string mShareUrl = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl), mPlayerID, mRoomNumber.ToString().PadLeft(6, '0'), Game.Instance.GetServerTime());

                content.SetUrl(mShareUrl);

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);
            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }
    }

    public void NotificationNiuNiuInvateWechatFriend(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }
            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {
                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                string mShareTitle = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle), mRoomNumber.ToString().PadLeft(6, '0'));
                // The text's {1} is the payment and rule summary from GetNiuNiuString, which reads
                // mBiJiGameScene. Without a prior OpenNiuNiuShareGUI in a BiJi scene, the null
                // reference is caught and logged and nothing is shared.
                string mShareText = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText), mBureauNumber.ToString(), GetNiuNiuString());
                content.SetTitle(mShareTitle);
                content.SetText(mShareText);

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }
                // Same link arguments as the other invites: player ID, padded room number and
                // server time.
                string mShareUrl = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl), mPlayerID, mRoomNumber.ToString().PadLeft(6, '0'), Game.Instance.GetServerTime());

                content.SetUrl(mShareUrl);

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);
            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }
    }



    void NotificationShareDaiKaiWechat(Notification notify)
    {
        try
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }
            int shareId = (int)notify.Content;

            SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(shareId);

            if (mshareProTotype != null)
            {
                ShareContent content = new ShareContent();

                int mMessageRetainImage = GetShareType(mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.MessageRetainImage));
                // Only the room number set by OpenDaiKai feeds the title. mPlayerID in the link is
                // whatever an earlier Open* call stored, or 0 if none has run.
                string mShareTitle = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareTitle), mRoomNumber.ToString().PadLeft(6, '0'));
                // The prefixed text is stored back into daikaiInfo. Calling OpenDaiKai before each
                // share keeps a single prefix, while a second share without it prepends the prefix
                // again.
                daikaiInfo = "代开付费," + daikaiInfo;
                string mShareText = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareText), daikaiInfo);
                content.SetTitle(mShareTitle);
                content.SetText(mShareText);

                bool hasPicture = mshareProTotype.GetPrototypeValue<bool>(ShareDef.Key.Picture);
                if (hasPicture == true)
                {
                    content.SetImagePath(mPath);
                }

                else
                {
                    content.SetImageUrl("http://share.example/log/icon.png");
                }
                string mShareUrl = string.Format(mshareProTotype.GetPrototypeValue<string>(ShareDef.Key.ShareUrl), mPlayerID, mRoomNumber.ToString().PadLeft(6, '0'), Game.Instance.GetServerTime());

                content.SetUrl(mShareUrl);

                content.SetShareType(mMessageRetainImage);
                ShareSDK.Instance.ShareContent(PlatformType.WeChat, content);
            }
        }
        catch (System.Exception ex)
        {
            GameDebug.Log(ex.ToString());
        }
    }


    #region 牛牛分享
    //牛牛分享
    public void OpenNiuNiuShareGUI(int ShareID)
    {
        // Stores the BiJi room context that the NiuNiu invite handler formats into title, text and
        // link. Outside a BiJi scene the cast gives null, and the room-number read then throws
        // here, with nothing to catch it.
        mBiJiGameScene = Game.Instance.CurScene as BiJiGameScene;
        mCurrentShareID = ShareID;
        mNama = mPlayerData.NAME;
        mRoomNumber = (int)(mBiJiGameScene.CurrRoomId);
        mBureauNumber = (int)(mBiJiGameScene.CurrAllGameCount);
        mPlayerID = mPlayerData.PID;

    }


    /// <summary>
    /// Builds the NiuNiu share text: a payment prefix chosen from the private room's special_kind,
    /// then rule texts from the bit flags in other_info_kind. For payment, bit 0x2000 wins, then
    /// bit 0x10000, else the room-owner text, and each prefix ends with a comma. With fewer than
    /// seven other_info_kind entries only the prefix is returned.
    /// </summary>
    string GetNiuNiuString()
    {
        string result = string.Empty;
        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.special_kind & 0x2000) > 0)
        {
            result = "AA付费,";
        }
        else if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.special_kind & 0x10000) > 0)
        {
            result = "代开付费,";
        }
        else
        {
            result = "房主付费,";
        }

        if (mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind.Count < 7)
        {
            return result;
        }
        if (mBiJiGameScene.CurrMsgPrivateRoom.private_room.room_type == "RF_BJ")
        {
            result += string.Empty;
        }

        // Indexes 0 through 4 and 6 are read directly, so the rule text is added only when
        // other_info_kind holds at least seven entries.
        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[0].info & 0x01) > 0)
        {
            // Messages 600 and 601 are appended right after the prefix's trailing comma, with no
            // separator added between them.
            result += MessageConfig.Instance.GetString(600);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[0].info & 0x02) > 0)
        {
            result += MessageConfig.Instance.GetString(601);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[1].info & 0x01) > 0)
        {
            // result always holds the non-empty payment prefix here, so this test is true and each
            // later flag text gets a leading comma. Example: [0].info = 0x01, [1].info = 0x02 and
            // the rest 0 give prefix + text600 + "," + text603.
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(602);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[1].info & 0x02) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(603);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 0x01) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(604);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 0x02) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(605);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 0x01) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(606);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 0x02) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(607);
        }
        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[3].info & 0x04) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(608);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[4].info & 0x01) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(609);
        }

        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[4].info & 0x02) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(610);
        }

        // Entry 5 is not read; only bit 0x01 of entry 6 adds message 708.
        if ((mBiJiGameScene.CurrMsgPrivateRoom.private_room.other_info_kind[6].info & 0x01) > 0)
        {
            if (result != string.Empty)
            {
                result += ",";
            }
            result += MessageConfig.Instance.GetString(708);
        }

        return result;
    }



    //玩家名字和ID
    string PlayerNameAndPID()
    {
        // Falls back to two spaces when HeadPoolModule is missing or has no WeChat record for the
        // player, so the Moments title then starts with those spaces.
        string wetchatInfo = "  ";
        // This local hides the mPlayerData field and is fetched fresh on each call; it is
        // dereferenced without a null check.
        PlayerData mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        HeadPoolModule _HMoudle = ModuleManager.Instance.GetModule<HeadPoolModule>();
        if (_HMoudle != null)
        {
            WeChatData temp = _HMoudle.GetWeChatBaseData(mPlayerData.USERNAME, mPlayerData.PID);
            if (temp != null)
                wetchatInfo = temp.Name + "(ID:" + mPlayerData.PID + ")";
        }
        return wetchatInfo;
    }
    #endregion

    #region 分享回调

    //截图并开启分享界面
    public void PrintscreenAndOpenShareGUI(int index)
    {
        // The capture runs as a coroutine hosted on Game.Instance with its camera, so it finishes
        // over later frames; index is passed to CaptureByCamera unchanged.
        Game.Instance.StartCoroutine(mPrintscreenMoudle.CaptureByCamera(Game.Instance.mCamrea,index));
    }

    //获取的用户信息回调
    private void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // On success the SDK's result table is forwarded unchanged as a WT_LN_RT notification, the
        // same name the auth callback sends, so listeners of that name receive both. Any other
        // state closes the ChrysanthemumGUI.
        if (state == ResponseState.Success)
        {
            Notification mUserInfoNotification = new Notification("WT_LN_RT", this, result);
            mUserInfoNotification.Send();
        }
        else
        {
            GameDebug.Log(" WeChat Auth Faile .... ");
            UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
        }
    }

    //认证回调方法
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // Failure is only logged here; unlike the user-info callback, no UI is closed.
        if (state == ResponseState.Success)
        {
            GameDebug.Log("**************************authorize success !");
            Notification mNotification = new Notification("WT_LN_RT", this, result);
            mNotification.Send();
            return;
        }
        GameDebug.Log("OnAuthResultHandler ~~~ faile ...");
    }

    //分享回调方法
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        // On success, WeChat chat shares send nothing more, WeChat Moments sends a SHARE
        // notification with 13001002, and every other platform, such as QQ or QZone, sends
        // 13001001; ShareTalkingData then runs for all of them. Any state other than Success, Fail
        // or Cancel shows no message.
        if (state == ResponseState.Success)
        {
            GameMessage.ShowMessage("分享成功！");
            if ((type == PlatformType.WeChat) || (type == PlatformType.WeChatMoments) || (type == PlatformType.WeChat))
            {
                if (type == PlatformType.WeChatMoments)
                {
                    Notification WeChatnotify = new Notification("SHARE", this, 13001002);
                    WeChatnotify.Send();
                }
            }
            else
            {
                Notification QQnotify = new Notification("SHARE", this, 13001001);
                QQnotify.Send();
            }
            ShareTalkingData();
        }
        else if (state == ResponseState.Fail)
        {
            GameMessage.ShowMessage("分享失败！");
            // A key missing from the Hashtable reads as null, and null concatenates as empty text.
            GameDebug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            GameMessage.ShowMessage("分享已取消！");
            GameDebug.Log("cancel !");
        }
    }
    #endregion


    #region 开启分享对应UI结束

    public void OpenShareGUI()
    {
        if (mCurrentShareID == (int)EnumShare.GameOver)//结算界面
        {
            ShowDownGUI mShowDownGUI = UIManager.GetInstance().GetUI<ShowDownGUI>(EnumUIType.ShowDownGUI);
            if (null == mShowDownGUI)
            {
                return;
            }
        }
        else
        {
            PrivateShowDownGUI mPrivateShowDownGUI = UIManager.GetInstance().GetUI<PrivateShowDownGUI>(EnumUIType.PrivateShowDownGUI);
            if (null == mPrivateShowDownGUI)
            {
                return;
            }
        }
    }
    //打开单人分享界面
    public void OpenShareGUI(int ShareID)
    {
        // The ID is stored before the lookup, so it changes even when no prototype exists and the
        // method returns.
        mCurrentShareID = ShareID;
        SharePrototype mshareProTotype = PrototypeManager.GetInstance().GetPrototype<SharePrototype>(ShareID);
        if (mshareProTotype == null)
        {
            return;
        }
        
        // Mode picks the route: 0 opens ShareGUI for the player to choose, 1 sends the WeChat
        // image-and-text notification, 2 the Moments one, and 3 the WeChat text one; any other
        // value does nothing. Modes 1 to 3 reach this module's own handlers registered in OnLoad,
        // with the ID as boxed int Content.
        int mode=mshareProTotype.GetPrototypeValue<int>(ShareDef.Key.Mode);
        if(mode==0)//选择拉起
        {
            UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI);
        }
        else if(mode==1)
        {
            Notification notification = new Notification("SHARE_WECHAT_IMAGEANDTEXT", this, mCurrentShareID);
            notification.Send();
        }
        else if (mode==2)
        {
            Notification notification = new Notification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", this, mCurrentShareID);
            notification.Send();
        }
        else if (mode==3)
        {
            Notification notification = new Notification("SHARE_WECHAT_TEXT", this, mCurrentShareID);
            notification.Send();
        }
    }
    public void OpenShareInvuteGUI()
    {
        // A fixed share ID routed through the WeChat text handler; if no prototype exists under
        // it, that handler shares nothing.
        mCurrentShareID = 12000001;
        Notification notification = new Notification("SHARE_WECHAT_TEXT", this, mCurrentShareID);
        notification.Send();
    }
    
    public void OpenDaiKai(int ShareID, int roomNum, string info)
    {
        // Only stores context; the share happens when a SHARE_DAIKAI_WECHAT notification carrying
        // ShareID arrives. mPlayerID is not set here.
        mCurrentShareID = ShareID;
        mRoomNumber = roomNum;
        daikaiInfo = info;
    }

    //人丘、合间分享
    public void OpenRenQiuAndHeJianShareGUI(int ShareID)
    {
        // Outside a mahjong scene the cast gives null, and the room-number read two lines down
        // throws, with nothing to catch it.
        mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
        mCurrentShareID = ShareID;
        mNama = mPlayerData.NAME;
        mRoomNumber = (int)(mGameScenes.CurrRoomId);
        // This compares special_kind for equality with 0x800000, not as a bit test: exactly
        // 0x800000 selects message 212, and any other value, e.g. 0x800001, selects 213.
        mIsXiaZhu = MessageConfig.Instance.GetString(mGameScenes.CurrMsgPrivateRoom.special_kind == 0x800000 ? 212 : 213);
        // The round count comes from the room's consume_id through GameCreateRoomCost, not from a
        // scene counter.
        mBureauNumber = GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(mGameScenes.CurrMsgPrivateRoom.consume_id);
        mPlayerID = mPlayerData.PID;

    }
    #endregion
    /// <summary>
    /// 分享类型
    /// </summary>
    /// <param name="id">1 网页形式分享，其他 图片分享</param>
    /// <returns></returns>
    int GetShareType(int id)
    {
        if (id == 1)
        {
            return ContentType.Webpage;
        }

        return ContentType.Image;
    }
    #region 分享ID对应，图文，图片

    public void LoadSharelist()
    {
        // Entries that are not SharePrototype are skipped, as are repeated IDs: IDs 5, 7, 5 leave
        // the list as 5, 7. The list is not cleared first, so a later call only adds IDs it does
        // not already hold.
        List<PrototypeData> prototypelist = PrototypeManager.GetInstance().GetDataListByType("SharePrototype");
        for (int i = 0; i < prototypelist.Count; i++)
        {
            SharePrototype shareproto = prototypelist[i] as SharePrototype;
            if (shareproto == null)
                continue;
            int id = shareproto.GetPrototypeValue<int>(ShareDef.Key.ID);
            if (mShareIDList.Contains(id))
            {
                continue;
            }
            mShareIDList.Add(id);
        }
    }

    #endregion
    void ShareTalkingData()
    {
    }
}
