using System.Text.RegularExpressions;
using SolnoVia;
using Xunit;

/// 大厅模块：邮件、签到、商店、手机绑定、看别人、聊天、截图分享、GM
[Collection("Client")]
public class HallModuleTests
{
    private readonly ClientFixture mClient;

    public HallModuleTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void WelcomeMailIsReadAndItsRoomCardsClaimed()
    {
        MailModule mail = ModuleManager.Instance.GetModule<MailModule>();
        mail.SendRequestMail();
        mClient.StepUntil(() => mail.GetMailList().Exists(m => m.Title == "欢迎"));
        RecvMailData welcome = mail.GetMailList().Find(m => m.Title == "欢迎");
        Assert.Equal(5009001u, welcome.ItemID);
        Assert.True(mail.IsShowRedPoint());
        int before = mClient.RoomCards();

        mail.SendSystemReward(welcome.MailID);
        mClient.StepUntil(() => !mail.GetMailList().Exists(m => m.MailID == welcome.MailID));
        Assert.False(mail.IsShowRedPoint());
        Assert.Equal(before + (int)welcome.ItemNum, mClient.RoomCards());
    }

    [Fact]
    public void FirstHallEntryOfTheDaySignsIn()
    {
        // 新账号第一次进大厅：签到第 1 天，时间是今天
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        mClient.StepUntil(() => playerData.SIGNINCOUNT == 1);
        Assert.Equal(Game.Instance.GetServerTime() / 86400, playerData.SIGNINTIME / 86400);
    }

    [Fact]
    public void BuyingRoomCardsIsAnsweredUnpaid()
    {
        // 买房卡界面是微信房卡界面
        UIManager.GetInstance().OpenUI(EnumUIType.BuyRoomCardGUI);
        Assert.NotNull(UIManager.GetInstance().GetUI<WechatRoomCardGUI>(EnumUIType.BuyRoomCardGUI));
        UIManager.GetInstance().CloseUI(EnumUIType.BuyRoomCardGUI);

        int before = mClient.RoomCards();
        ShopCurrencyModule currency = ModuleManager.Instance.GetModule<ShopCurrencyModule>();
        PayModule pay = ModuleManager.Instance.GetModule<PayModule>();
        currency.currentId = "roomcard10";
        Assert.Equal(1u, currency.PurchaseID);
        pay.ChangePayDate();
        pay.ZhiFuBaoPay();
        mClient.StepUntil(() => mClient.ServerLog.Exists(l => l.StartsWith("web >> /alipay")));
        Assert.Equal(before, mClient.RoomCards());
    }

    [Fact]
    public void PhoneIsBoundWithTheSmsCode()
    {
        SMSModule sms = ModuleManager.Instance.GetModule<SMSModule>();
        sms.SendSMSCode("13800000000");
        Regex sent = new Regex("^sms to 13800000000: (\\d{6})$");
        mClient.StepUntil(() => mClient.ServerLog.Exists(l => sent.IsMatch(l)));
        string code = sent.Match(mClient.ServerLog.Find(l => sent.IsMatch(l))).Groups[1].Value;
        Assert.True(sms.GetWaitTime() > 0);

        // 绑定后本地记下，通知大厅藏起验证按钮
        mClient.WaitNotification("SMS_BIND_REFRESH", () => sms.SendBindPhone("13800000000", code));
        Assert.Equal(1, db.UnityDBCS.GetInstance().GetLoginTable().BindType);
    }

    [Fact]
    public void OtherPlayersDataComesFromTheServer()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        OtherPlayerModule other = ModuleManager.Instance.GetModule<OtherPlayerModule>();
        MsgPlayerInfo info = (MsgPlayerInfo)mClient.WaitNotification("ROPI", () => Assert.Null(other.GetOtherPlayerData(playerData.PID)));
        Assert.Equal(playerData.NAME, info.name);
        Assert.Same(info, other.GetOtherPlayerData(playerData.PID));
    }

    [Fact]
    public void ChatComesBackAsTheTablesNotifications()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        ChatModule chat = ModuleManager.Instance.GetModule<ChatModule>();

        // 快捷语按编号发出，收到的是文字
        MsgChat text = (MsgChat)mClient.WaitNotification("TEXT_CHANNEL", () => chat.SendChatText("1", 1));
        Assert.Equal(playerData.PID, text.pid);
        Assert.Equal(ChatConfig.Instance.GetChatWordsString("1"), text.text);
        MsgChat face = (MsgChat)mClient.WaitNotification("FACE_CHANNEL", () => chat.SendChatText("3", 0));
        Assert.Equal("3", face.text);

        // 语音：按下、松开，同桌放完（这里是自己）
        new Notification("BEGIN_IM", this, null).Send();
        MsgChat voice = (MsgChat)mClient.WaitNotification("CHAT_PLAY_CHANNEL_IM", () => new Notification("END_CHANNEL", this, 0ul).Send());
        Assert.Equal(playerData.PID, voice.pid);
        Assert.Same(voice, mClient.WaitNotification("CHAT_END_CHANNEL_IM", () => { }));
    }

    [Fact]
    public void ScreenshotIsSavedAndShownForSharing()
    {
        ShareModule share = ModuleManager.Instance.GetModule<ShareModule>();
        share.PrintscreenAndOpenShareGUI(1);
        ShareGameOverGUI gui = null;
        mClient.StepUntil(() => (gui = mClient.Find<ShareGameOverGUI>()) != null);
        Assert.Same(ModuleManager.Instance.GetModule<PrintscreenMoudle>().GetTexture(), gui.mTexture.mainTexture);
        Assert.True(File.Exists(share.mPath));
    }

    [Fact]
    public void GmAddsItems()
    {
        // 发布的 ClientConfig 关着 gm；这里像 gm=1 时 Game 那样加载 GM 模块
        Assert.Null(ModuleManager.Instance.GetModule<GMModule>());
        new GMModule().Load();
        int before = mClient.RoomCards();
        ModuleManager.Instance.GetModule<GMModule>().IWantAddSomeThings("AddItem/5009001/3");
        Assert.Equal(before + 3, mClient.RoomCards());
    }
}
