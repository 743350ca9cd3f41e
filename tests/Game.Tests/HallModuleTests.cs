/*
 * Drives hall features of the shared, logged-in client through their GUIs and checks the results
 * against the server: mail, write-mail, sign-in, room-card purchase and shop, phone binding,
 * screenshot sharing and GM grants. Room-card counts go through RoomCards, which asks the server
 * first, so before-and-after comparisons show server state. The tests share one account and run
 * one after another, so most of them close the GUIs they open.
 */
using System.Text.RegularExpressions;
using Xunit;

/// 大厅：邮件、写邮件、签到、买房卡和商店、手机绑定、截图分享、GM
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
        // 大厅的邮件按钮：欢迎邮件一行，点它的领取
        MailModule mail = ModuleManager.Instance.GetModule<MailModule>();
        int before = mClient.RoomCards();
        mClient.Click(mClient.Hall.mButtonMail);
        MailCellGUI welcome = null;
        // Looks up MailGUI's cells again on every frame until one labelled 欢迎 appears.
        mClient.StepUntil(() => (welcome = Array.Find(mClient.Find<MailGUI>().mGrid.GetComponentsInChildren<MailCellGUI>(), c => c.mLabelKind.text == "欢迎")) != null);
        // ItemNum is read before claiming, because the mail leaves the list afterwards.
        uint num = welcome.mRecvMailData.ItemNum;
        Assert.True(welcome.mButtonReceive.gameObject.activeSelf);

        mClient.Click(welcome.mButtonReceive);
        // The claim counts as done once the mail id is gone from MailModule's list.
        mClient.StepUntil(() => !mail.GetMailList().Exists(m => m.MailID == welcome.mMailID));
        Assert.False(mail.IsShowRedPoint());
        // With 2 cards before and a mail worth 3, the count must read 5.
        Assert.Equal(before + (int)num, mClient.RoomCards());
        mClient.Click(mClient.Find<MailGUI>().mButtonCloseUI);
    }

    [Fact]
    public void WriteMailAsksForATitleThenCloses()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.WriteMailGUI);
        WriteMailGUI write = mClient.Find<WriteMailGUI>();
        // Sending with an empty title raises a board message instead of sending. WaitNotification
        // returns that message's content.
        Assert.Equal("Please Input Your Title", mClient.WaitNotification(NotificationNames.BOARD_MESSAGE, () => mClient.Click(write.BtnSend)));
        write.InputTitle.value = "房卡";
        write.InputContent.value = "还有吗";
        mClient.Click(write.BtnSend);
        // With a title and content filled in, sending closes the window.
        mClient.StepUntil(() => mClient.Find<WriteMailGUI>() == null);
    }

    [Fact]
    public void FirstHallEntryOfTheDaySignsIn()
    {
        // 新账号第一次进大厅：签到第 1 天，签到界面列出每天的奖励
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        mClient.StepUntil(() => playerData.SIGNINCOUNT == 1);
        // Dividing seconds by 86400 gives day numbers, so the sign-in time must fall on the
        // server's current day.
        Assert.Equal(Game.Instance.GetServerTime() / 86400, playerData.SIGNINTIME / 86400);
        UIManager.GetInstance().OpenUI(EnumUIType.SignInGUI);
        SignInGUI gui = mClient.Find<SignInGUI>();
        // Compares day index 1 with SignInModule's money list.
        Assert.Equal(ModuleManager.Instance.GetModule<SignInModule>().GetSignInMoney()[1].ToString(), gui.mListLabelMoney[1].text);
        mClient.Click(gui.mButtonClosePanel);
        mClient.StepUntil(() => mClient.Find<SignInGUI>() == null);
    }

    [Fact]
    public void BuyingRoomCardsShowsWhomToAskAndTheShopCopiesTheNumber()
    {
        // 大厅的买房卡：微信房卡界面说找谁买
        mClient.Click(mClient.Hall.mButtonBuyRoomCard);
        WechatRoomCardGUI buy = mClient.Find<WechatRoomCardGUI>();
        Assert.Equal(MessageConfig.Instance.GetString((int)NormalMessage.LABELBUY), buy.mLabelBuy.text);
        mClient.Click(buy.mSpriteCloseUI);
        mClient.StepUntil(() => mClient.Find<WechatRoomCardGUI>() == null);

        // 商店的复制按钮：号码进剪贴板
        UIManager.GetInstance().OpenUI(EnumUIType.ShopGUI);
        ShopGUI shop = mClient.Find<ShopGUI>();
        // The copy button reports success through a board message.
        Assert.Equal("复制成功!", mClient.WaitNotification(NotificationNames.BOARD_MESSAGE, () => mClient.Click(shop.mButtonCopyKeFu)));
        UIManager.GetInstance().CloseUI(EnumUIType.ShopGUI);
    }

    [Fact]
    public void TheShopsCoinTabShowsNoRoomCardPackages()
    {
        // 商店的金币页只摆金币包（配置里没有）：房卡包的格子不留在这一页，回到房卡页又都在
        UIManager.GetInstance().OpenUI(EnumUIType.ShopGUI);
        ShopGUI shop = mClient.Find<ShopGUI>();
        // The card tab should show one cell per shop entry for which IsShopDiamond holds.
        int cards = ShopConfig.Instance.GetShopDataList().FindAll(d => d.IsShopDiamond()).Count;
        Assert.Equal(cards, shop.mGridParent.GetComponentsInChildren<ShopDWCellGUI>().Length);
        mClient.Click(shop.mBuyCoin.transform);
        // Switching tabs removes the cells, and switching back restores the same count.
        Assert.Empty(shop.mGridParent.GetComponentsInChildren<ShopDWCellGUI>());
        mClient.Click(shop.mBuyCard.transform);
        Assert.Equal(cards, shop.mGridParent.GetComponentsInChildren<ShopDWCellGUI>().Length);
        UIManager.GetInstance().CloseUI(EnumUIType.ShopGUI);
    }

    [Fact]
    public void PhoneIsBoundWithTheSmsCode()
    {
        // 大厅的手机验证：取验证码（服务器打在控制台上），填上绑定
        mClient.Click(mClient.Hall.mButtonPhoneYanZheng);
        BindingPhoneGUI gui = mClient.Find<BindingPhoneGUI>();
        gui.mInputPhone.value = "13800000000";
        mClient.Click(gui.mButtonGetCode);
        // The server prints the code to its console. The test reads it from ServerLog, and group 1
        // holds the six digits.
        Regex sent = new Regex("^sms to 13800000000: (\\d{6})$");
        mClient.StepUntil(() => mClient.ServerLog.Exists(l => sent.IsMatch(l)));
        gui.mInputCode.value = sent.Match(mClient.ServerLog.Find(l => sent.IsMatch(l))).Groups[1].Value;

        // 绑定后本地记下，关掉界面
        mClient.Click(gui.mButtonBind);
        mClient.StepUntil(() => mClient.Find<BindingPhoneGUI>() == null);
        // BindType 1 in the local login table records the binding.
        Assert.Equal(1, db.UnityDBCS.GetInstance().GetLoginTable().BindType);
    }

    [Fact]
    public void ScreenshotIsSavedAndShownForSharing()
    {
        ShareModule share = ModuleManager.Instance.GetModule<ShareModule>();
        share.PrintscreenAndOpenShareGUI(1);
        ShareGameOverGUI gui = null;
        mClient.StepUntil(() => (gui = mClient.Find<ShareGameOverGUI>()) != null);
        // Assert.Same requires the share GUI to show the very texture object that
        // PrintscreenMoudle holds.
        Assert.Same(ModuleManager.Instance.GetModule<PrintscreenMoudle>().GetTexture(), gui.mTexture.mainTexture);
        // mPath names the saved screenshot file.
        Assert.True(File.Exists(share.mPath));
    }

    [Fact]
    public void GmAddsItems()
    {
        // 发布的 ClientConfig 关着 gm；这里像 gm=1 时 Game 那样加载 GM 模块
        Assert.Null(ModuleManager.Instance.GetModule<GMModule>());
        new GMModule().Load();
        int before = mClient.RoomCards();
        // The command grants 3 of item 5009001, so the server-side count must grow by 3.
        ModuleManager.Instance.GetModule<GMModule>().IWantAddSomeThings("AddItem/5009001/3");
        Assert.Equal(before + 3, mClient.RoomCards());
    }
}
