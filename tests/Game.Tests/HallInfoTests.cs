/*
 * Drives the hall's help, about, feedback and marquee features through the shared "Client"
 * fixture. Most tests click widgets by sending "OnClick", then check UIManager open state, label
 * text from ClientConfig or MessageConfig, or requests recorded in the fixture's server log. The
 * feedback and marquee tests register MessageController handlers before acting, poll the fixture
 * until the expected message arrives, then remove the handlers.
 */
using System.Text;
using Xunit;

/// 大厅的规则、关于我们、客服留言和跑马灯
[Collection("Client")]
public class HallInfoTests
{
    /// <summary>
    /// xUnit shares one fixture instance across every test in the "Client" collection, so UI and
    /// module state carries over between tests.
    /// </summary>
    private readonly ClientFixture mClient;

    public HallInfoTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void RulesShowEachTabsText()
    {
        // 大厅的“规则”按钮；两页的文字是 ClientConfig 的 doc 11、12
        mClient.Find<HallGUI>().mSpriteNormeRoom.gameObject.SendMessage("OnClick");
        GameHelpGUI help = UIManager.GetInstance().GetUI<GameHelpGUI>(EnumUIType.GameHelpGUI);
        // Clicking the HongZhong tab should hide the HuangHuang page and show the HongZhong page.
        help.mSpriteHongZhong.gameObject.SendMessage("OnClick");
        Assert.False(help.mHuangHuangObj.activeSelf);
        Assert.True(help.mHongZhongObj.activeSelf);
        // The expected text turns literal backslash-n pairs into real newlines, which is how the
        // label is compared.
        Assert.Equal(ClientConfig.Instance.GetDocString(12).Replace(@"\n", "\n"), help.mLabelHongZhong.text);
        help.mButtonReturn.gameObject.SendMessage("OnClick");
        Assert.False(UIManager.GetInstance().IsOPenState(EnumUIType.GameHelpGUI));
    }

    [Fact]
    public void AboutUsShowsItsText()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.AboutUsGUI);
        AboutUsGUI about = UIManager.GetInstance().GetUI<AboutUsGUI>(EnumUIType.AboutUsGUI);
        Assert.Equal(ClientConfig.Instance.GetDocString(3).Replace(@"\n", "\n"), about.mLabelAboutUs.text);
        about.mButtonReturn.gameObject.SendMessage("OnClick");
        Assert.False(UIManager.GetInstance().IsOPenState(EnumUIType.AboutUsGUI));
    }

    [Fact]
    public void FeedbackIsPostedToTheWebApi()
    {
        UIManager.GetInstance().OpenUI(EnumUIType.CallQQGUI);
        CallQQGUI form = UIManager.GetInstance().GetUI<CallQQGUI>(EnumUIType.CallQQGUI);
        form.mInputEmail.value = "me@127.0.0.1";
        form.mInputContent.value = "房卡用完了";
        string reply = null;
        ControllerHandler onMessage = n => reply = (string)n.Content;
        // The handler is registered before OK is clicked so that a reply arriving during the wait
        // is not missed.
        MessageController.Instance.AddNotification(NotificationNames.BOARD_MESSAGE, onMessage);
        form.mButtonOK.gameObject.SendMessage("OnClick");
        // Waits for both the reply and the form closing, not just one of them.
        mClient.StepUntil(() => reply != null && !UIManager.GetInstance().IsOPenState(EnumUIType.CallQQGUI));
        MessageController.Instance.RemoveNotification(NotificationNames.BOARD_MESSAGE, onMessage);

        // 回答 "sucess"；web 接口收到的是 Base64 的留言
        Assert.Equal(MessageConfig.Instance.GetString(98), reply);
        string msg = Convert.ToBase64String(Encoding.UTF8.GetBytes("房卡用完了"));
        lock (mClient.ServerLog)
        {
            // The match needs a /retmsg web request whose msg equals the Base64 of the UTF-8
            // content, and whose name, bounded by "&name=" and "&", is exactly the player's
            // USERNAME.
            Assert.Contains(mClient.ServerLog, l => l.StartsWith("web << /retmsg") && l.Contains("msg=" + msg)
                && l.Contains("&name=" + ModuleManager.Instance.GetModule<PlayerData>().USERNAME + "&"));
        }
    }

    [Fact]
    public void HornAndSystemMarqueeReachThePaoMaDengModule()
    {
        PaoMaDengModule pmd = ModuleManager.Instance.GetModule<PaoMaDengModule>();
        PlayerData me = ModuleManager.Instance.GetModule<PlayerData>();
        List<string> played = new List<string>();
        ControllerHandler onPlay = n => played.Add(((PaoMaDengDate)n.Content).content);
        MessageController.Instance.AddNotification("PMDPLAY", onPlay);
        // The finally block removes the PMDPLAY handler even if a wait or assertion throws, so
        // later tests stop adding to this list.
        try
        {
            // 自己的喇叭：服务器发给所有人，前面加上名字
            pmd.SendMsgChatContent("有人打牌吗");
            mClient.StepUntil(() => played.Contains(me.NAME + ":有人打牌吗"));

            // 运营后台发的系统跑马灯（CHAT），前面是 MessageConfig 125
            using (HttpClient http = new HttpClient())
            {
                // Builds the marquee endpoint by swapping "/server_cfg" in the config URL for
                // "/pmd".
                string url = GameConfig.Instance.GetGameUrl().server_cfg_url.Replace("/server_cfg", "/pmd");
                Assert.Equal("ok", http.GetStringAsync(url + "?text=" + Uri.EscapeDataString("今晚维护")).Result);
            }
            mClient.StepUntil(() => played.Contains(MessageConfig.Instance.GetString(125) + "今晚维护"));
            // Besides being played, the message must stay in the module's text list, flagged
            // isSystem.
            Assert.Contains(pmd.GetTextList(), d => d.isSystem && d.content.EndsWith("今晚维护"));
        }
        finally
        {
            MessageController.Instance.RemoveNotification("PMDPLAY", onPlay);
        }
    }
}
