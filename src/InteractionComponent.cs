/*
 * Shows a strip of gift items for another player and sends the chosen one as a gift. Start shows
 * the sprite and builds the strip only when the player data's GameIn flag is set; otherwise it
 * only hides the sprite. OnRefreshGUI adds one cell under the grid for each store ID from the
 * send-things module and binds a click that carries that ID. EventGift turns the clicked store ID
 * into an item ID and prototype ID, adds the viewed role to the module's recipient list, sends the
 * gift and closes four other-player panels.
 */
using UnityEngine;


using System.Collections.Generic;

public class InteractionComponent : MonoBehaviour{

    public UISprite mSpriteSelf;
    public UIScrollView mScrollView;
    public UIGrid mGrid;

	void Start () {

        PlayerData tPlayerData = ModuleManager.Instance.GetModule<PlayerData>();

        if (tPlayerData.GameIn)
        {
            //背景 头像
            mSpriteSelf.alpha = 1;
            OnRefreshGUI();
        }
        else
        {
            mSpriteSelf.alpha = 0;
        }      
	}

    public void OnRefreshGUI()
    {
        SendThingsModule tSendThingsModule = ModuleManager.Instance.GetModule<SendThingsModule>();

        List<int> mInteractionList = tSendThingsModule.GetInteractionList();

        for (int i = 0; i < mInteractionList.Count; i++)
        {
            GameObject tGameObject = NGUITools.AddChild(mGrid.gameObject, ResourcesManager.Instance.GetResources("Prefab/GUI/OtherPlayer/InteractionItemCell") as GameObject);

            if (null == tGameObject)
                continue;

            tGameObject.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);

            // param1 carries the store ID that EventGift reads back. The handler is bound before
            // the component check, so a cell without InteractionItemCell is still clickable but is
            // never filled.
            UIManager.SetButtonEventHandler(tGameObject, EnumButtonEvent.OnClick, EventGift, mInteractionList[i], 0);

            InteractionItemCell tInteractionItemCell = tGameObject.GetComponent<InteractionItemCell>();

            if (null == tInteractionItemCell)
                continue;

            tInteractionItemCell.InitCell(mInteractionList[i]);
        }
    }
  
    void EventGift(ButtonScript obj, object args, int param1, int param2)
    {
        ShopItemModule tShopItemModule = ModuleManager.Instance.GetModule<ShopItemModule>();
        SendThingsModule tSendThingsModule = ModuleManager.Instance.GetModule<SendThingsModule>();

        int mStoreID = param1;

        // A store ID of 0 shows message 106 and sends nothing.
        if (mStoreID == 0)
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(106));
            return;
        }

        ulong tItemID = tShopItemModule.GetItemIDByStoreID((int)mStoreID);
        PlayerData tPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        // The viewed role's ID is appended to the module's recipient list before SendSendGift
        // runs, so the list already holds it when the gift is sent.
        tSendThingsModule.PIDlist.Add(tPlayerData.LOOKROLEID);
        int prototypeId = tShopItemModule.GetItemPrototypeIDByStoreItemPrototypeID((int)mStoreID);

        tSendThingsModule.SendSendGift(tItemID, (uint)mStoreID, (uint)prototypeId);
        UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_1);
		UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_2);
        UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_3);
        UIManager.GetInstance().CloseUI(EnumUIType.OtherPlayerGUI_4);
    }
}
