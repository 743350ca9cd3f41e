/*
 * Shows the sign-in rewards. OnLoad fetches the player and sign-in modules, binds the close,
 * confirm and go-to-shop handlers, then paints the reward row. Each label shows an amount from
 * SignInModule.GetSignInMoney, with " x 2" appended for VIP players. The first SIGNINCOUNT day
 * sprites turn fully opaque, and the newest of them plays its TweenScale with a coin sound at the
 * end. The shop link opens ShopGUI, sends CHANGETAG and closes this panel.
 */
using System.Collections.Generic;

/// <summary>
/// desc：用于显示签到 不同状态下的签到奖励金额
/// </summary>
public class SignInGUI : BaseUI
{

    #region 上方的文本

    /// <summary>
    /// 关闭签到界面
    /// </summary>
    public ButtonScript mButtonClosePanel;
    /// <summary>
    /// 确定
    /// </summary>
    public UIButton mButtonGetReward;
    /// <summary>
    /// 去充值
    /// </summary>
    public UILabel mLabelMoreCoin;

    #endregion

    #region 中间控件

    //显示已经领取还是未领取
    public List<UISprite> mListSpriteIsGet;
    
    //显示可以领取的筹码
    public List<UILabel> mListLabelMoney;

    #endregion

    #region  数据变量


    private PlayerData mPlayerData;
    private SignInModule mSignInModule;

    #endregion

    private int mTimerID = 0;


    public override EnumUIType GetUIType()
    {
        return EnumUIType.SignInGUI;
    }

    protected override void OnLoad()
    {
        // The modules must be fetched before OnRefreshGUI, which reads both of them.
        InitInfo();

        UIManager.SetButtonEventHandler(mButtonClosePanel.gameObject, EnumButtonEvent.OnClick, CloseThisPanel);
        // The confirm button only closes the panel, the same as the close button.
        UIManager.SetButtonEventHandler(mButtonGetReward.gameObject, EnumButtonEvent.OnClick, CloseThisPanel);
        UIManager.SetButtonEventHandler(mLabelMoreCoin.gameObject, EnumButtonEvent.OnClick, EventGoToShopGUI);

        base.OnLoad();

        // The refresh runs after base.OnLoad, so the panel is already Loading while labels and
        // sprites change.
        OnRefreshGUI();
    }

    private void InitInfo()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mSignInModule = ModuleManager.Instance.GetModule<SignInModule>();

    }

    /// <summary>
    /// 
    /// 如果签到了  改变可以领取的标签值
    /// 
    /// </summary>
    private void OnRefreshGUI()
    {
        OnRefreshSignInIsGetGUI();
        OnReFreshSignRewardInfo();
    }

    /// <summary>
    /// 刷新奖励界面
    /// </summary>
    private void OnReFreshSignRewardInfo()
    {
        List<int> datalist = mSignInModule.GetSignInMoney();
        // An empty list leaves the labels and sprites as the prefab set them.
        if (datalist.Count <= 0)
        {
            return;
        }

        string multiple = string.Empty;

        if (mPlayerData.IAMVIP)
        {
            // The suffix changes only the text, so 500 shows as "500 x 2" and the number itself is
            // not doubled.
            multiple = " x 2";
        }

        for (int i = 0; i < datalist.Count; i++)
        {
            // Each amount needs a matching label, so mListLabelMoney must have at least as many
            // entries as the list.
            mListLabelMoney[i].text = datalist[i].ToString() + multiple;
        }
    }

    /// <summary>
    /// 刷新中间控件是否签到过的显示
    /// </summary>
    private void OnRefreshSignInIsGetGUI()
    {
        List<int> datalist = mSignInModule.GetSignInMoney();
        if (datalist.Count <= 0)
        {
            return;
        }

        //是几就是代表第几个已经赠送了物品    如果为0   代表所有的筹码都没有领取

        int SignInCount = (int)mPlayerData.SIGNINCOUNT - 1;

        for (int i = 0; i <= SignInCount; i++)
        {
            // Days beyond the number of sprites are skipped instead of indexing past the list.
            if (i >= mListSpriteIsGet.Count)
            {
                continue;
            }
            mListSpriteIsGet[i].alpha = 1;
        }

        // Guards the sprite lookup; a count of 0 or one beyond the sprites skips the animation.
        if (SignInCount < 0 || SignInCount >= mListSpriteIsGet.Count)
        {
            return;
        }

        //最新领取的筹码需要动画效果
        SealEffect(mListSpriteIsGet[SignInCount]);

        long rentime = Game.Instance.GetServerTime();

        long SignInTime = mPlayerData.SIGNINTIME;

        // Integer division by 86400 seconds turns timestamps into day numbers; for example, 200000
        // seconds is day 2.
        long nowDay = rentime / (3600 * 24);
        long signDay = SignInTime / (3600 * 24);
    }


    private void EventGoToShopGUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.ShopGUI);

        // Sent after ShopGUI is opened, with a content of 0.
        Notification notification = new Notification("CHANGETAG", this, 0);
        notification.Send();
        UIManager.GetInstance().CloseUI(EnumUIType.SignInGUI);
    }

    private void EventOK(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.SignInGUI);
    }

    /// <summary>
    /// 关闭签到界面
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void CloseThisPanel(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.SignInGUI);
    }

    private void RefreshTimer()
    {
        // The timer is removed before the panel closes.
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
        UIManager.GetInstance().CloseUI(EnumUIType.SignInGUI);
        return;
    }

    /// <summary>
    /// 打开签到界面    把中间已经领取的筹码变成不可领取状态
    /// </summary>
    /// <param name="obj"></param>
    private void SealEffect(UISprite obj)
    {
        // A sprite without a TweenScale gets neither the animation nor the sound.
        var twe = obj.gameObject.GetComponent<TweenScale>();
        if (null == twe)
        {
            return;
        }
        twe.PlayForward();
        EventDelegate.Add(twe.onFinished, delegate ()
        {
            //音效
            Utilities.PlayFallCoinEffect();
        });

    }




}
