/*
 * Starts a purchase of the shop item chosen in ShopCurrencyModule through Alipay or WeChat Pay and
 * reports it to TalkingData. ChangePayDate must run first to load mShopData. ZhiFuBaoPay and
 * WechatPay then record a charge request under a new order number and post the app name, player id
 * and item id to the matching pay URL. The reply text is handed to PlatformTools for the native
 * payment, and SetTDSuccessData later reports the newest pending order for the same item as paid.
 */
using Net;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
using System.Text;
using LitJson;
using ProtoBuf;

public class PayDate
{
    public string Name;
    public string Description;
    public string Price;
}

/// <summary>
/// Fields that AliPayJson serializes with LitJson.
/// </summary>
public class ZhiFuBaoJson
{
    public string appName;
    public string pid; 
    public int inventoryId;
}

public class PayModule : BaseObject
{
    private ShopData mShopData;
    private PlayerData mPlayerData;
    /// <summary>
    /// Base64 of the UTF-8 JSON built by AliPayJson.
    /// </summary>
    private string mJsonDes;
    private ShopCurrencyModule mShopCurrencyModule;
    public PayDate mPayDate = new PayDate();

    /// <summary>
    /// Pending TalkingData order numbers per shop item id, newest last.
    /// </summary>
    private Dictionary<uint, List<string>> mTDOrderIDDict = new Dictionary<uint, List<string>>();

    public PayModule()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }


    /// <summary>
    /// The charge request is recorded before the HTTP call, so a call that fails still leaves its
    /// order number pending.
    /// </summary>
    public void ZhiFuBaoPay()
    {
        SetTDRequestData(mShopData.id, "AliPay");

        RequestAliPayInfo();
    }
    public void WechatPay()
    {
        SetTDRequestData(mShopData.id, "WeChatPay");

        RequestWeChatInfo();
    }
    public void ApplePay()
    {
    }
    public void AliPayJson()
    {

        ZhiFuBaoJson ZhiFuBaoJsonInfo = new ZhiFuBaoJson();
        ZhiFuBaoJsonInfo.appName = Game.Instance.GetAPPName();
        ZhiFuBaoJsonInfo.pid = mPlayerData.PID.ToString();
        ZhiFuBaoJsonInfo.inventoryId = (int)mShopData.id;
        byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(ZhiFuBaoJsonInfo));
        mJsonDes = Convert.ToBase64String(bytes);

    }

    /// <summary>
    /// Looks the item up by ShopCurrencyModule.PurchaseID; every pay and report method reads
    /// mShopData, so this must run before them.
    /// </summary>
    public void ChangePayDate()
    {
        mShopCurrencyModule = ModuleManager.Instance.GetModule<ShopCurrencyModule>();
        mShopData = ShopConfig.Instance.GetShopMoneyInfo(mShopCurrencyModule.PurchaseID);
    }

    /// <summary>
    /// The reply body goes unchanged to the native Alipay call.
    /// </summary>
    public void RequestAliPayInfo()
    {
        WWW www;
        WWWForm form = new WWWForm();
        string url = GameConfig.Instance.GetGameUrl().alipay_url;
        ulong mPid = mPlayerData.PID;
        string APPName = Game.Instance.GetAPPName();
        form.AddField("app_name", APPName);
        form.AddField("pid", mPid.ToString());
        form.AddField("item_id", (int)mShopData.id);
        form.AddField("payment_type", "1");
        www = new WWW(url, form);
        Game.Instance.StartCoroutine(WaitAliSendAuth(www));
    }

    /// <summary>
    /// An HTTP error is only logged: there is no retry, and the pending order number stays in
    /// mTDOrderIDDict.
    /// </summary>
    IEnumerator WaitAliSendAuth(WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            GameDebug.Log(" auth SendPay  faile: " + www.error);
        }
        else
        {
            if (www.isDone)
            {
                PlatformTools.GetIns().ZhiFuBaoPay(www.text);
            }
        }
    }

    /// <summary>
    /// Same request shape as RequestAliPayInfo, posted to the WeChat URL with trade_type in place
    /// of payment_type.
    /// </summary>
    public void RequestWeChatInfo()
    {
        WWW www;
        WWWForm form = new WWWForm();
        string url = GameConfig.Instance.GetGameUrl().wechat_pay_url;
        ulong mPid = mPlayerData.PID;
        string APPName = Game.Instance.GetAPPName();
        form.AddField("app_name", APPName);
        form.AddField("pid", mPid.ToString());
        form.AddField("item_id", (int)mShopData.id);
        form.AddField("trade_type", "APP");
        www = new WWW(url, form);
        Game.Instance.StartCoroutine(WaitSendAuth(www));
    }

    IEnumerator WaitSendAuth(WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            GameDebug.Log(" auth SendPay  faile: " + www.error);
        }
        else
        {
            if (www.isDone)
            {
                PlatformTools.GetIns().WeChatPay(www.text);
            }
        }
    }

    /// <summary>
    /// The order number is PID, server time and item id joined by underscores, so PID 42, time 500
    /// and item 5 give "42_500_5"; two requests for one item in the same second get the same
    /// number. The amount reported is money*bonus for shop-money items and rmb*rmbBonus otherwise,
    /// so money 100 with bonus 1.5 reports 150.
    /// </summary>
    public void SetTDRequestData(uint ItemId, string PayType)
    {
        int mTDTimeSpan = Convert.ToInt32(Game.Instance.GetServerTime());
        string mTDOrderNumber = mPlayerData.PID + "_" + mTDTimeSpan + "_" + ItemId;
        if (mTDOrderIDDict.ContainsKey(ItemId))
        {
            mTDOrderIDDict[ItemId].Add(mTDOrderNumber);
        }
        else
        {
            List<string> mTDList = new List<string>();
            mTDList.Add(mTDOrderNumber);
            mTDOrderIDDict.Add(ItemId, mTDList);
        }
        float mPriceNum = mShopData.IsShopMoney() ? mShopData.money * mShopData.bonus : mShopData.rmb * mShopData.rmbBonus;
        TDGAVirtualCurrency.OnChargeRequest(mTDOrderNumber, mShopData.name, mShopData.price, "RMB", mPriceNum, PayType);
        GameDebug.Log("TDGAVirtualCurrency.OnChargeRequest____" + mTDOrderNumber);
        Dictionary<string, object> mTDSDKDataInfo = new Dictionary<string, object>();
        mTDSDKDataInfo.Add("Item ID", ItemId.ToString());
        TalkingDataGA.OnEvent("发起充值请求", mTDSDKDataInfo);
    }
    /// <summary>
    /// Takes the newest order number for the current item, so with pending ["a","b"] only "b" is
    /// reported. The entry is removed even if the SDK call throws, because the removal comes after
    /// the catch.
    /// </summary>
    public void SetTDSuccessData()
    {
        if (!mTDOrderIDDict.ContainsKey(mShopData.id) || mTDOrderIDDict[mShopData.id].Count <= 0)
        {
            return;
        }
        int count = mTDOrderIDDict[mShopData.id].Count - 1;
        string mTDOrderNumber = mTDOrderIDDict[mShopData.id][count];

        try
        {
            TDGAVirtualCurrency.OnChargeSuccess(mTDOrderNumber);
            GameDebug.Log("TDGAVirtualCurrency.OnChargeSuccess____" + mTDOrderNumber);
            Dictionary<string, object> mTDSDKDataInfo = new Dictionary<string, object>();
            mTDSDKDataInfo.Add("Item ID", mTDOrderNumber.ToString());
            TalkingDataGA.OnEvent("完成充值请求", mTDSDKDataInfo);
        }
        catch (Exception e)
        {
            GameDebug.Log("TD Pay Success... exception: " + e.ToString());
        }
        mTDOrderIDDict[mShopData.id].RemoveAt(count);
    }
}
