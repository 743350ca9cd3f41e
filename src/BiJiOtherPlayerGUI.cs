/*
 * Shows the profile panel for the player whose ID is in PlayerData.LOOKROLEID. On load it hides
 * the panel, sends "ZHUAN_JU_HUA", and looks up cached data from OtherPlayerModule. If that data
 * is missing, it waits for a "ROPI" notification carrying a MsgPlayerInfo. OnRefreshGUI fills the
 * head, name, sex, ID, IP and gift buttons, then shows the panel and closes ChrysanthemumGUI.
 * InitGPSData adds one row for each other seated player with the distance between the two players.
 * The gift buttons send a gift to the viewed player and close the panel.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using BiJi;

public class BiJiOtherPlayerGUI : BaseUI
{
    public UISprite mSpriteBackGround;
    public UIGrid mGridInteractProp;
    public GameObject mObjSelf;
    public UITexture mTextureHead;
    public UISprite mSpriteSex;
    public UILabel mLabelName;
    public UILabel mLabelID;
    public UILabel mLabelIP;
    public UIGrid mGPSGrid;
    public GameObject mGPSItem;
    public UILabel mLableGPSTips;

    public UILabel mLablePos;
    private PlayerData mPlayerData;
    private OtherPlayerModule mOtherPlayerModule;
    /// <summary>
    /// Server record of the viewed player; the ID and IP labels read from it, while the name, head
    /// and sex come from mGamePlayer and mWeChatData.
    /// </summary>
    private SolnoVia.MsgPlayerInfo mOtherPlayerData;
    private HeadPoolModule mHeadPoolModule;
    private SendThingsModule mSendThingsModule;
    private ShopItemModule mShopItemModule;
    private BiJi.BiJiGameScene mGameScenes;
    /// <summary>
    /// Scene-side player for LOOKROLEID, set by OnRefreshGUI; stays null if that player is not in
    /// the current scene.
    /// </summary>
    private BiJi.BiJiPlayer mGamePlayer = null;
    private WeChatData mWeChatData;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiOtherPlayerGUI;
    }

    protected override void OnLoad()
    {
        // Kept hidden until OnRefreshGUI finds the scene player, so a half-filled panel is never
        // shown.
        mObjSelf.SetActive( false );
        Notification controllerNotify = new Notification( "ZHUAN_JU_HUA", this , 5);
        controllerNotify.Send();
        mGameScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
        mPlayerData = ModuleManager.Instance.GetModule< PlayerData >();
        mOtherPlayerModule = ModuleManager.Instance.GetModule< OtherPlayerModule >();
        mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        mSendThingsModule = ModuleManager.Instance.GetModule<SendThingsModule>();
        mShopItemModule = ModuleManager.Instance.GetModule<ShopItemModule>();

        // Clicking the background closes the panel.
        UIManager.SetButtonEventHandler( mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0 );

        // Registered here and removed in OnRelease; both calls must stay paired, or a released
        // panel keeps receiving callbacks.
        MessageController.Instance.AddNotification("REF_HEAD", NotificationRefreshHead);
        MessageController.Instance.AddNotification("ROPI", NotificationRefreshGUI);

        UInt64 lookRoldID = mPlayerData.LOOKROLEID;
        mOtherPlayerData = mOtherPlayerModule.GetOtherPlayerData( lookRoldID );

        // When no cached data exists yet, filling and GPS setup are left to
        // NotificationRefreshGUI.
        if( null != mOtherPlayerData )
        {
            OnRefreshGUI();
            InitGPSData();
        }
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("REF_HEAD", NotificationRefreshHead);
        MessageController.Instance.RemoveNotification("ROPI", NotificationRefreshGUI);
        base.OnRelease();
    }

    private void OnRefreshGUI()
    {
        // Looks the player up again on every call, so a later notification can still find a player
        // who was missing earlier.
        mGamePlayer = mGameScenes.GetRolePlayer( mPlayerData.LOOKROLEID );
        if( null == mGamePlayer )
        {
            return;
        }
        // May return null; the name then falls back to PlayerInfo.name and the sex sprite is left
        // unchanged.
        mWeChatData = mHeadPoolModule.GetWeChatBaseData(mGamePlayer.PlayerInfo.username, mGamePlayer.PlayerInfo.pid);
        OnRefreshInteractProp();
        OnRefreshLabelHead();
        OnRefreshLabelName();
        OnRefreshSpriteSex();
        OnRefreshID();
        OnRefreshIP();
        mObjSelf.SetActive( true );
        UIManager.GetInstance().CloseUI( EnumUIType.ChrysanthemumGUI );
    }

    private void InitGPS()
    {
        BiJi.BiJiGameScene mGameScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if( mGameScenes == null )
        {
            return;
        }

        PlayerData playerDataModule = ModuleManager.Instance.GetModule<PlayerData>();
        if (playerDataModule == null)
        {
            return;
        }

        BiJi.BiJiPlayer mPlayer = mGameScenes.GetRolePlayer(playerDataModule.LOOKROLEID);

        if (mPlayer == null)
        {
            return;
        }
        mLablePos.text = mPlayer.PlayerInfo.dynamic_msg;
    }

    /// <summary>
    /// Builds the distance list by adding a new grid row each time it runs, so it is called only
    /// once per panel: from OnLoad, or from the first "ROPI" notification.
    /// </summary>
    private void InitGPSData()
    {
        BiJi.BiJiGameScene mGameScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (mGameScenes == null)
        {
            return;
        }

        PlayerData playerDataModule = ModuleManager.Instance.GetModule<PlayerData>();
        if (playerDataModule == null)
        {
            return;
        }

        BiJi.BiJiPlayer mPlayer = mGameScenes.GetRolePlayer(playerDataModule.LOOKROLEID);

        if (mPlayer == null)
        {
            return;
        }
        string playerInfoGPS = mPlayer.PlayerInfo.dynamic_msg;

        // dynamic_msg is expected to be "latitude$longitude". Any other number of parts leaves
        // both values at 0, and a non-numeric part makes float.Parse throw.
        string[] spliteStr = playerInfoGPS.Split('$');
        GameDebug.Log("playerInfoGPS:" + mPlayer.PlayerInfo.dynamic_msg);
        float lalitude = 0f;
        float longtide = 0f;
        if (spliteStr.Length == 2)
        {
            lalitude = float.Parse(spliteStr[0]);
            longtide = float.Parse(spliteStr[1]);
        }
        HeadPoolModule mHeadPoolModule;
        mHeadPoolModule = ModuleManager.Instance.GetModule<HeadPoolModule>();
        for (int i = 0; i < mGameScenes.CurrRoleList.Count; i++)
        {
            // Skips empty seats and the viewed player, leaving one row for each other seated
            // player.
            if (mGameScenes.CurrRoleList[i] != null && mGameScenes.CurrRoleList[i].PlayerInfo.pid != mPlayer.PlayerInfo.pid)
            {
                string[] playerOtherInfoGPS = mGameScenes.CurrRoleList[i].PlayerInfo.dynamic_msg.Split('$');
                GameDebug.Log("playerOtherInfoGPS:" + mGameScenes.CurrRoleList[i].PlayerInfo.dynamic_msg);
                float lalitudeOther = 0f;
                float longtideOther = 0f;
                if (playerOtherInfoGPS.Length == 2)
                {
                    lalitudeOther = float.Parse(playerOtherInfoGPS[0]);
                    longtideOther = float.Parse(playerOtherInfoGPS[1]);
                }

                // Prefers the cached WeChat name and falls back to the name in the player info.
                string nickName = string.Empty;
                WeChatData tWeChatData = mHeadPoolModule.GetWeChatBaseData(mGameScenes.CurrRoleList[i].PlayerInfo.username, mGameScenes.CurrRoleList[i].PlayerInfo.pid);
                if (tWeChatData == null)
                {
                    nickName = mGameScenes.CurrRoleList[i].PlayerInfo.name;
                }
                else
                {
                    nickName = tWeChatData.Name;
                }

                GameObject item = NGUITools.AddChild(mGPSGrid.gameObject, mGPSItem);
                if (null == item)
                {
                    continue;
                }

                item.transform.localScale = Vector3.one;
                item.transform.FindChild("LabelName").GetComponent<UILabel>().text = nickName;

                // The tips label becomes visible as soon as any row is created.
                mLableGPSTips.alpha = 1.0f;
                // A zero coordinate on either side counts as unknown, so the distance text is used
                // only when all four values are non-zero.
                if (lalitude != 0f && longtide != 0f && lalitudeOther != 0f && longtideOther != 0f)
                {

                    // Longitude is passed before latitude for both players. The result is treated
                    // as kilometres: anything above 1.0 shows the fixed over-1000-metre text.
                    double distanceResult = PlatformTools.GetDistance(longtide, lalitude, longtideOther, lalitudeOther);

                    if (distanceResult > 1.0f)
                    {
                        item.transform.FindChild("LabelMiters").GetComponent<UILabel>().text = "大于1000米";
                    }
                    else
                    {
                        // Converts to metres and rounds to a whole number; for example, 0.3527
                        // becomes 352.7 and is shown as "353米".
                        distanceResult = distanceResult * 1000.0f;
                        item.transform.FindChild("LabelMiters").GetComponent<UILabel>().text = distanceResult.ToString("0") + "米";
                    }
                }
                else
                {
                    // Used when either player has no usable position.
                    item.transform.FindChild("LabelMiters").GetComponent<UILabel>().text = "距离未知";
                }
            }
        }
    }
    private void OnRefreshLabelName()
    {
        if (mWeChatData == null)
        {
            mLabelName.text = mGamePlayer.PlayerInfo.name;
        }
        else
        {
            mLabelName.text = mWeChatData.Name;
        }
    }
    /// <summary>
    /// A missing texture keeps whatever head image the panel already shows.
    /// </summary>
    private void OnRefreshLabelHead()
    {
        Texture2D texture = mHeadPoolModule.GetWeChatTextData( mGamePlayer.PlayerInfo.username, mGamePlayer.PlayerInfo.pid );
        if( null == texture )
        {
            return;
        }
        mTextureHead.mainTexture = texture;
    }
    /// <summary>
    /// Without WeChat data the sex sprite keeps its current name.
    /// </summary>
    private void OnRefreshSpriteSex()
    {
        if (mWeChatData != null)
        {
            mSpriteSex.spriteName = PlayerConfig.Instance.GetSexString(mWeChatData.Sex);
        }
    }
    /// <summary>
    /// ID and IP come from the server record, which NotificationRefreshGUI can replace with newer
    /// data.
    /// </summary>
    private void OnRefreshID()
    {
        mLabelID.text = mOtherPlayerData.pid.ToString();
    }
    private void OnRefreshIP()
    {
        mLabelIP.text = IntToIp( mOtherPlayerData.last_ip );
    }

    /// <summary>
    /// Reads the address with its most significant byte first and prints the first three octets,
    /// masking the last one; for example, 0xC0A80105 gives "192.168.1.**".
    /// </summary>
    private string IntToIp( UInt32 ipInt )
    {
        StringBuilder sb = new StringBuilder();
        sb.Append( ( ipInt >> 24 ) & 0xFF ).Append( "." );
        sb.Append( ( ipInt >> 16 ) & 0xFF ).Append( "." );
        sb.Append( ( ipInt >> 8 ) & 0xFF ).Append( "." );
        sb.Append( "**" );
        return sb.ToString();
    }

    private void OnRefreshInteractProp()
    {
        // Builds the buttons only while the grid is empty, so repeated OnRefreshGUI calls do not
        // add duplicate cells.
        if( 0 != mGridInteractProp.GetChildList().Count )
        {
            return;
        }
        List<int> interactionList = mSendThingsModule.GetInteractionList();
        for( int i = 0; i < interactionList.Count; i++ )
        {
            // A cell whose sprite component or icon name is missing stays in the grid but gets no
            // click handler.
            GameObject cell = NGUITools.AddChild( mGridInteractProp.gameObject, (GameObject)ResourcesManager.Instance.GetResources("Prefab/GUI/OtherPlayer/ButtonInteractPropCell") );
            if( null == cell )
            {
                continue;
            }
            UISprite icon = cell.GetComponent<UISprite>();
            if( null == icon )
            {
                continue;
            }
            string spriteName = mShopItemModule.GetIcon( interactionList[ i ] );
            if( string.IsNullOrEmpty( spriteName ) )
            {
                continue;
            }
            icon.spriteName = spriteName;
            // The store item ID rides along as param1 and reaches EventInteractProp as the item to
            // send.
            UIManager.SetButtonEventHandler( cell, EnumButtonEvent.OnClick, EventInteractProp, interactionList[ i ], 0 );
        }
    }

    private void CloseUI( ButtonScript obj, object args, int param1, int param2 )
    {
        UIManager.GetInstance().CloseUI( EnumUIType.BiJiOtherPlayerGUI );
    }

    private void EventInteractProp( ButtonScript obj, object args, int param1, int param2 )
    {
        // A store ID of 0 shows message 106 and sends nothing.
        int storeItemID = param1;
        if( 0 == storeItemID )
        {
            GameMessage.ShowMessage( MessageConfig.Instance.GetString( 106 ) );
            return;
        }
        UInt64 itemID = mShopItemModule.GetItemIDByStoreID( storeItemID );

        // The viewed player's ID is added to PIDlist before SendSendGift is called.
        mSendThingsModule.PIDlist.Add(mPlayerData.LOOKROLEID);

        int prototypeID = mShopItemModule.GetItemPrototypeIDByStoreItemPrototypeID( storeItemID );

        mSendThingsModule.SendSendGift( itemID, ( uint )storeItemID, ( uint )prototypeID);

        UIManager.GetInstance().CloseUI(EnumUIType.BiJiOtherPlayerGUI);
    }

    /// <summary>
    /// Ignores notifications whose content is missing or is not a MsgPlayerInfo.
    /// </summary>
    private void NotificationRefreshGUI( Notification notify )
    {
        if( null == notify )
        {
            return;
        }
        if( null == notify.Content )
        {
            return;
        }
        SolnoVia.MsgPlayerInfo msgOtherPlayer = notify.Content as SolnoVia.MsgPlayerInfo;
        if( null == msgOtherPlayer )
        {
            return;
        }
        // Records whether this is the first data, before the field is overwritten, so InitGPSData
        // runs only on the first arrival and rows are not added twice.
        bool firstData = null == mOtherPlayerData;
        mOtherPlayerData = msgOtherPlayer;
        OnRefreshGUI();
        if( firstData )
        {
            InitGPSData();
        }
    }

    /// <summary>
    /// The content is only checked for null; the head is always reloaded for mGamePlayer, whatever
    /// the notification carries.
    /// </summary>
    public void NotificationRefreshHead(Notification notify)
    {
        if (null == notify)
        {
            return;
        }
        if (null == notify.Content)
        {
            return;
        }

        // Loads the viewed player's head into the texture.
        if( null == mGamePlayer )
        {
            return;
        }
        Texture2D texture = mHeadPoolModule.GetWeChatTextData( mGamePlayer.PlayerInfo.username, mGamePlayer.PlayerInfo.pid );
        if( null != texture )
        {
            mTextureHead.mainTexture = texture;
        }
    }
}
