/*
 * Runs the shop panel. OnLoad fetches the shop, player and currency modules, binds the close, tab
 * and copy buttons through UIManager, and builds one shopcardItem cell in mGridParent per diamond
 * package from ShopConfig. The two tab handlers reuse those grid children in place. Each fills the
 * first N children with the matching packages, hides the rest and repositions the grid, and only
 * the money tab creates extra cells. The copy buttons put the part of a label after its full-width
 * colon on the clipboard.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopGUI: BaseUI
{
    public UISprite mSpriteBackGround;

    ///prefab下面各个物体信息
    public UISprite mButtonBuyMoney;
    public UISprite mButtonBuyDiamond;
    public UIButton mButtonClose;
    public UIGrid mGridParent;
    /// <summary>
    /// Packages from ShopConfig in config order; each tab click filters this list again.
    /// </summary>
    private List<ShopData> mShopDataList;
    public GameObject mBuyCard;
    /// <summary>
    /// EventBuyCard hides this mask and shows mBuyCoinMask, and EventBuyCoin does the reverse, so
    /// after any tab click one mask is shown.
    /// </summary>
    public GameObject mBuyCardMask;
    public GameObject mBuyCoin;
    public GameObject mBuyCoinMask;
    public UILabel mLabelBuy;
    public UILabel mLabelAdvice;
    public UIButton mButtonCopyKeFu;
    public UIButton mButtonCopyZhaoShang;
    #region override methods

    private ShopModule mShopModule;
    private ShopCurrencyModule mShopMoneyModule;
    private PlayerData mPlayerDate;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ShopGUI;
    }


    protected override void OnLoad()
    {
		// Reports a page view to TalkingData, with the same key used as the event name and the
		// parameter name.
		Dictionary<string,object> para = new Dictionary<string, object>();
		para.Add("浏览界面", "商店");
		TalkingDataGA.OnEvent("浏览界面", para);

        mShopDataList = new List<ShopData>();

        //View First
        mShopModule = ModuleManager.Instance.GetModule<ShopModule>();
        mPlayerDate = ModuleManager.Instance.GetModule<PlayerData>();
        mShopMoneyModule = ModuleManager.Instance.GetModule<ShopCurrencyModule>();
       
        //Add Binding
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick4Tab, CloseUI);

        UIManager.SetButtonEventHandler(mBuyCoin.gameObject, EnumButtonEvent.OnClick4Tab, EventBuyCoin);
        UIManager.SetButtonEventHandler(mBuyCard.gameObject, EnumButtonEvent.OnClick4Tab, EventBuyCard);

        UIManager.SetButtonEventHandler(mButtonCopyZhaoShang.gameObject, EnumButtonEvent.OnClick, EventCopyjiameng2);
        UIManager.SetButtonEventHandler(mButtonCopyKeFu.gameObject, EnumButtonEvent.OnClick, EventCopybuyCard);
        //Request Data
        mShopModule.TABTPYE = EnumShopTab.BuyMoney;
        InitData();

        InitLabel();
        //over
        base.OnLoad();
    }

    private void EventCopyjiameng2(ButtonScript obj, object args, int param1, int param2)
    {
        //渠道号 招商电话 QQ群  快速客服
        string text = mLabelAdvice.text.Split('：')[1];
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        PlatformTools.GetIns().CopyTextToClipboard(text);
        GameMessage.ShowMessage("复制成功!");
    }
    public void EventCopybuyCard(ButtonScript obj, object args, int param1, int param2)
    {
        // Same extraction as EventCopyjiameng2, but from mLabelBuy.
        string text = mLabelBuy.text.Split('：')[1];
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        PlatformTools.GetIns().CopyTextToClipboard(text);
        GameMessage.ShowMessage("复制成功!");
    }
    private void InitLabel()
    {
       
    }
    #endregion

    #region privateFunc

    private void InitData()
    {
        // Replaces the empty list made in OnLoad with the configured packages.
        mShopDataList = ShopConfig.Instance.GetShopDataList();
        //初始化筹码和房卡

        if (mShopDataList.Count > 0)
        {
            for (int i = 0; i < mShopDataList.Count; i++)
            {
                // Only diamond packages get cells here, so the first grid matches what the card
                // tab shows.
                if (mShopDataList[i].IsShopDiamond())
                {
                  
                    GameObject newShopDw = NGUITools.AddChild(mGridParent.gameObject, (GameObject)ResourcesManager.Instance.GetResources("Prefab/GUI/Player/shopcardItem"));
                   ShopDWCellGUI shopGUI= newShopDw.GetComponent<ShopDWCellGUI>();
                   shopGUI.RefreshInfo(mShopDataList[i]);
                  

                }

            }
           // One reposition after all cells are added lays out the whole grid.
           mGridParent.Reposition();
        }	
    }
    #endregion
    #region  protected func
    protected override void OnRelease()
    {
    
        base.OnRelease();
    }

    private void EventBuyCard(ButtonScript obj, object args, int param1, int param2)
    {
        mBuyCoinMask.SetActive(true);
        mBuyCardMask.SetActive(false);
        // index counts matching packages and is also the child slot they fill; for example, 5
        // diamond packages among 8 fill children 0 to 4.
        int index = 0;
        for (int i = 0; i < mShopDataList.Count; i++)
        {
            if (mShopDataList[i].IsShopDiamond())
            {


                // No child is created here. InitData built one cell per diamond package, and the
                // money tab can only add more, so this index has a child.
                mGridParent.transform.GetChild(index).gameObject.SetActive(true);
                mGridParent.transform.GetChild(index).GetComponent<ShopDWCellGUI>().RefreshInfo(mShopDataList[i]);
                index++;

            }
            mGridParent.Reposition();

        }
        // Leftover children are hidden rather than destroyed; for example, 6 children and 4
        // packages hide children 4 and 5.
        for (int j = index; j < mGridParent.transform.childCount; j++)
        {
            mGridParent.transform.GetChild(j).gameObject.SetActive(false);
        }
        mGridParent.Reposition();
    }
    private void EventBuyCoin(ButtonScript obj, object args, int param1, int param2)
    {
        mBuyCardMask.SetActive(true);
        mBuyCoinMask.SetActive(false);
       int index = 0;
        for (int i = 0; i < mShopDataList.Count; i++)
        {
            if (mShopDataList[i].IsShopMoney())
            {
                // Reuses the children built for diamond packages, adding cells when there are more
                // money packages than diamond ones.
                if (index >= mGridParent.transform.childCount)
                {
                    NGUITools.AddChild(mGridParent.gameObject, (GameObject)ResourcesManager.Instance.GetResources("Prefab/GUI/Player/shopcardItem"));
                }
                mGridParent.transform.GetChild(index).gameObject.SetActive(true);
                mGridParent.transform.GetChild(index).GetComponent<ShopDWCellGUI>().RefreshInfo(mShopDataList[i]);
                index++;
               
            }
            mGridParent.Reposition();

        }
        for (int j = index; j < mGridParent.transform.childCount; j++)
        {
            mGridParent.transform.GetChild(j).gameObject.SetActive(false);
        }
        // This final reposition, after the leftovers are hidden, sets the layout that shows.
        mGridParent.Reposition();
    }
    /// <summary>
    /// NGUI方式实现
    /// </summary>
    public void NotificationChangeTag(Notification notify)
    {
        // Returns early when the notification or its Content is null.
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
          
            return;
        }
      
    }

    #endregion

    #region Function


    private void HideOtherTabAndPage(GameObject obj, GameObject mask)
    {
    
    }
    #endregion

    #region Button Event

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        // Closes through UIManager by panel type instead of calling Release directly.
        UIManager.GetInstance().CloseUI(EnumUIType.ShopGUI);
    }

    #endregion
}
