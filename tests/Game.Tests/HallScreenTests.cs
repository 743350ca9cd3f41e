/*
 * Exercises the hall screens through clicks and module state: setting persistence and toggles, the
 * join keypad, the invite form, notices, share and the profile screen. Each test drives the shared
 * client fixture frame by frame. Where a test changes a stored or server-side value, such as the
 * background, the music volume or the sex, it sets that value back at the end so later tests in
 * the collection start from the same state.
 */
using Xunit;

/// 大厅界面：设置、邀请、公告、分享、个人信息
[Collection("Client")]
public class HallScreenTests
{
    private readonly ClientFixture mClient;

    public HallScreenTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void SettingIsReadBackFromTheDbWhenTheModuleLoads()
    {
        SettingModule setting = ModuleManager.Instance.GetModule<SettingModule>();
        // bg2 is saved to the DB; the next line changes memory only, so reading bg2 back shows the
        // value came from storage.
        setting.BG = "bg2";
        setting.SaveSettingState();
        setting.BG = "bg1";     // 只改了内存
        db.UnityDBCS.GetInstance().OnCloseLocalDB();

        // 像下次启动那样再加载设置模块：从库里读回
        new SettingModule().Load();
        Assert.Equal("bg2", setting.BG);

        // The stored background is put back for the other tests.
        setting.BG = "bg1";
        setting.SaveSettingState();
    }

    [Fact]
    public void DialectStaysChosenWhenTheSettingsScreenCloses()
    {
        // 方言是编辑器里默认选中的那个；代码只在普通话时改两个开关
        SettingModule setting = ModuleManager.Instance.GetModule<SettingModule>();
        // Clearing the Mandarin flag leaves the screen in dialect mode; the final check is that
        // closing the screen does not turn the flag back on.
        setting.ManDaRinState = false;
        mClient.Click(mClient.Hall.mButtonSetting);
        SettingGUI gui = mClient.Find<SettingGUI>();
        Assert.True(gui.mTogFangYan.value);
        mClient.Click(gui.mButtonReturn);
        mClient.StepUntil(() => mClient.Find<SettingGUI>() == null);
        Assert.False(setting.ManDaRinState);
    }

    [Fact]
    public void MusicTurnedOffAndOnAgainComesBackAtItsVolume()
    {
        // 调了音量再关音乐、关掉设置；再打开设置开音乐：音量回到调的那个，不是关音乐时的 0
        SettingModule setting = ModuleManager.Instance.GetModule<SettingModule>();
        mClient.Click(mClient.Hall.mButtonSetting);
        SettingGUI gui = mClient.Find<SettingGUI>();
        Assert.True(gui.mToggleMusic.value);
        // 0.4 is set directly on the slider, so switching music off must remember it while
        // dropping the slider to 0.
        gui.mSliderMusic.value = 0.4f;
        mClient.Click(gui.mToggleMusic);
        Assert.Equal(0f, gui.mSliderMusic.value);
        mClient.Click(gui.mButtonReturn);
        mClient.StepUntil(() => mClient.Find<SettingGUI>() == null);

        mClient.Click(mClient.Hall.mButtonSetting);
        gui = mClient.Find<SettingGUI>();
        // Switching music back on after reopening the screen must restore 0.4, not the 0 shown
        // while it was off.
        mClient.Click(gui.mToggleMusic);
        Assert.Equal(0.4f, gui.mSliderMusic.value);
        mClient.Click(gui.mButtonReturn);
        mClient.StepUntil(() => mClient.Find<SettingGUI>() == null);
        // Volume is reset to 1 and saved, so the stored setting is left as the other tests expect.
        setting.MusicVolum = 1f;
        setting.SaveSettingState();
    }

    [Fact]
    public void JoinKeypadOpenedAgainStartsWithNoDigits()
    {
        // 两次打开加入房间的键盘：第二次不接着第一次的房号
        for (int i = 0; i < 2; i++)
        {
            mClient.Click(mClient.Hall.mSpriteJoinRoom);
            JoinPrivateRoomGUI join = null;
            mClient.StepUntil(() => (join = mClient.Find<JoinPrivateRoomGUI>()) != null);
            // Cell 4 enters the digit 4; on the second pass the number must again be just "4", not
            // "44".
            mClient.Click(join.mJoinRoomCellGUIList[4].transform);
            Assert.Equal("4", join.mRoomNumber.ToString());
            mClient.Click(join.mButtonClose);
            mClient.StepUntil(() => mClient.Find<JoinPrivateRoomGUI>() == null);
        }
    }

    [Fact]
    public void InviterIdIsSentAndStoredByTheServer()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        // 有邀请文字，大厅的邀请按钮在
        Assert.True(mClient.Hall.mButtonInvite.gameObject.activeSelf);
        mClient.Click(mClient.Hall.mButtonInvite);
        InviteGUI invite = mClient.Find<InviteGUI>();
        Assert.Equal(ModuleManager.Instance.GetModule<NoticeModule>().GetInviteData()[0].content, invite.mLableInfo.text);

        // Any id other than our own works as the inviter; PID + 1 is used.
        string inviter = (playerData.PID + 1).ToString();
        invite.mInputID.value = inviter;
        mClient.Click(invite.mButtonTiJiao);
        // The server's acceptance is observed through SIGNATURE, which the test expects to end up
        // holding the submitted id.
        mClient.StepUntil(() => playerData.SIGNATURE == inviter);
        mClient.Click(invite.mButtonReturn);
    }

    [Fact]
    public void NoticesFromTheServerAreShown()
    {
        mClient.Click(mClient.Hall.mButtonNotice);
        NoticeGUI notice = mClient.Find<NoticeGUI>();
        Assert.StartsWith("欢迎来到比鸡麻将！\n", notice.mNoticeContent.text);
        mClient.Click(notice.mButtonOK);
        // One frame is stepped so the close takes effect before the screen is looked up.
        mClient.Step();
        Assert.Null(mClient.Find<NoticeGUI>());
    }

    [Fact]
    public void ShareFromTheHallIsAnswered()
    {
        // 分享的回调由 ShareModule 接上，成功了提示玩家
        Assert.Equal("分享成功！", mClient.WaitNotification(NotificationNames.BOARD_MESSAGE, () => mClient.Click(mClient.Hall.mButtonShare)));
    }

    [Fact]
    public void ProfileShowsTheServersDataAndAChangeIsAnswered()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        mClient.Click(mClient.Hall.mButtonHead);
        PlayerGUI player = mClient.Find<PlayerGUI>();
        Assert.Equal(playerData.PID.ToString(), player.mLabelID.text);
        // The server runs locally, so the profile shows the loopback address.
        Assert.Equal("127.0.0.1", player.mLabelIP.text);
        mClient.Click(player.mButtonCloseUI);

        PlayerModule playerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        // 打开资料界面时请求的 PI 可能先到，所以等性别本身变过来
        playerModule.SendChangeSex(2);
        mClient.StepUntil(() => playerData.SEX == 2);
        // Switching back to 1 leaves the account's sex as the other tests expect it.
        playerModule.SendChangeSex(1);
        mClient.StepUntil(() => playerData.SEX == 1);
    }
}
