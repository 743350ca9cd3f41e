/*
 * Each test gets its own table. The constructor logs a RawPlayer peer in, has it create a private
 * room, and steps the client into that room until the peer's seat shows. Dispose has the peer
 * leave, so the client goes back to the hall. Expect steps the client frame by frame while polling
 * the peer, so traffic flows both ways on the test thread alone. The tests click GUI parts with
 * OnClick, then check both what the peer received and what the client's GUI and PlayerData show.
 */
using BiJi;
using SolnoVia;
using UnityEngine;
using Xunit;

/// <summary>
/// 比鸡牌桌上的聊天和送礼：同桌的另一个人是测试自己连的协议客户端（它建房，客户端进房）。
/// </summary>
[Collection("Client")]
public class ChatGiftTests : IDisposable
{
    private readonly ClientFixture mClient;
    private readonly RawPlayer mPeer;
    /// <summary>
    /// The peer's player id, taken from its LOGIN reply. It is used to find the peer's seat and to
    /// check gift recipients.
    /// </summary>
    private readonly ulong mPeerPid;
    private readonly BiJiGameGUI mGui;

    public ChatGiftTests(ClientFixture client)
    {
        mClient = client;
        mPeer = new RawPlayer("chat-gift-peer");
        // Expect waits for the LOGIN reply by stepping the client and polling the peer, so the pid
        // is known before the room is created.
        mPeerPid = Expect<MsgLoginRet>("LOGIN").player_info.pid;
        MsgCreatePrivateRoom create = new MsgCreatePrivateRoom { room_type = "RF_BJ", consume_id = 1080 };
        for (int i = 0; i < 7; i++)
        {
            create.other_info_kind.Add(new MsgOtherInfo());
        }
        mPeer.Send("PCM", create);
        // The CC_GI reply carries the room id that the client joins next.
        ulong roomId = Expect<MsgCCRoomInfo>("CC_GI").room_id;

        // 客户端进房：牌桌上有这个人的座位
        ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().JoinPrivateRoom((int)roomId);
        BiJiGameGUI gui = null;
        // The wait ends only when the game GUI exists and has a seat for the peer. The assignment
        // inside the lambda keeps the GUI that was found, so it can be stored after the loop.
        mClient.StepUntil(() => (gui = mClient.Find<BiJiGameGUI>()) != null && gui.GetSeats(mPeerPid) != null);
        mClient.Step(2);
        mGui = gui;
    }

    public void Dispose()
    {
        // 房主走了房间就散，客户端回大厅
        mPeer.Send("LR", new MsgInt());
        // The loop ends only once the client is back in the hall, so the next test's constructor
        // starts from the hall.
        mClient.StepUntil(() => mClient.Find<HallGUI>() != null);
        mPeer.Dispose();
    }

    // 客户端照常跑帧，等这个人收到 cmd
    private T Expect<T>(string cmd) where T : class
    {
        T got = null;
        // Passing mPeer makes StepUntil poll the peer before each check. The first non-null Find
        // result is kept in got and returned, and a timeout message names cmd.
        mClient.StepUntil(mPeer, () => (got = mPeer.Find<T>(cmd)) != null, what: cmd);
        return got;
    }

    [Fact]
    public void GiftFromTheHeadPanelReachesTheOtherPlayer()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        MsgTipItemUpdate notified = null;
        // Catches the client's own TipItem notification, separate from the peer's copy checked by
        // Expect. It is removed in finally, so a failed assertion does not leave it registered for
        // later tests.
        ControllerHandler onGift = n => notified = n.Content as MsgTipItemUpdate;
        MessageController.Instance.AddNotification("TipItem", onGift);
        try
        {
            // 点他的头像：面板等 ROPI 到了才显示，下面是三个互动道具
            RoleInfo peer = mGui.GetSeats(mPeerPid).RoleInfo;
            peer.mTextureHead.gameObject.SendMessage("OnClick");
            BiJiOtherPlayerGUI panel = null;
            // The panel counts as shown only when mObjSelf is active, not merely when the
            // component exists.
            mClient.StepUntil(() => (panel = mClient.Find<BiJiOtherPlayerGUI>()) != null && panel.mObjSelf.activeSelf);
            Assert.Equal(mPeerPid.ToString(), panel.mLabelID.text);
            // 第一次开没有缓存，ROPI 到了也列出 GPS：我这一行
            Assert.Single(panel.mGPSGrid.GetChildList());
            List<Transform> cells = panel.mGridInteractProp.GetChildList();
            Assert.Equal(3, cells.Count);
            Assert.Equal("gift_flower1", cells[0].GetComponent<UISprite>().spriteName);

            // 送花：背包里没有，按价格扣 10 金币；同桌收到谁送给谁
            long money = playerData.MONEY;
            cells[0].gameObject.SendMessage("OnClick");
            // The peer's copy of the gift: the sender is the client's PID and the only recipient
            // is the peer.
            MsgTipItemUpdate update = Expect<MsgTipItemUpdate>("TipItem");
            Assert.Equal(playerData.PID, update.send_pid);
            Assert.Equal(new List<ulong> { mPeerPid }, update.rec_pids);
            Assert.Equal(5010001u, update.template_id);
            // Both conditions are polled in one loop, so it does not matter which one lands first.
            mClient.StepUntil(() => notified != null && playerData.MONEY == money - 10);
            Assert.Equal(5010001u, notified.template_id);
            // Sending the gift closes the head panel, which is why it is clicked open again below.
            Assert.Null(mClient.Find<BiJiOtherPlayerGUI>());
            // 花从我的头像飞到他的
            mClient.StepUntil(() => Engine.RootObjects.Any(g => g.name == "flower1_effect(Clone)"));
            // 再开一次：有缓存，GPS 列表有我这一行
            peer.mTextureHead.gameObject.SendMessage("OnClick");
            mClient.StepUntil(() => (panel = mClient.Find<BiJiOtherPlayerGUI>()) != null && panel.mObjSelf.activeSelf);
            Assert.Equal("距离未知", panel.mGPSGrid.GetChildList()[0].Find("LabelMiters").GetComponent<UILabel>().text);
            // Clicking the background closes the panel.
            panel.mSpriteBackGround.gameObject.SendMessage("OnClick");
        }
        finally
        {
            MessageController.Instance.RemoveNotification("TipItem", onGift);
        }
    }

    [Fact]
    public void ChatFacesGoBothWaysAcrossTheSeats()
    {
        // 聊天按钮 → 表情面板，点一个表情，同桌收到它的编号
        BiJiGameChatPanel chatPanel = mGui.GetComponent<BiJiGameChatPanel>();
        chatPanel.mButtonChatPanel.gameObject.SendMessage("OnClick");
        GameChatGUI chat = null;
        mClient.StepUntil(() => (chat = mClient.Find<GameChatGUI>()) != null);
        // The grid holds one cell per entry in ChatConfig's face dictionary.
        ChatFaceCell[] faces = chat.mGridFace.GetComponentsInChildren<ChatFaceCell>();
        Assert.Equal(ChatConfig.Instance.GetDictChatFaceData.Count, faces.Length);
        // The cell index matches the number sent: cell 2 sends text "2".
        faces[2].mButtonSendFace.gameObject.SendMessage("OnClick");
        MsgChat sent = Expect<MsgChat>("FACE_CHANNEL");
        Assert.Equal("2", sent.text);
        // Sending a face closes the chat GUI.
        mClient.StepUntil(() => mClient.Find<GameChatGUI>() == null);

        // 他发的表情和快捷语出现在他的座位上
        RoleInfo peer = mGui.GetSeats(mPeerPid).RoleInfo;
        // The animation starts inactive, so the wait below proves that the peer's message turned
        // it on.
        Assert.False(peer.mChatFaceAnimation.gameObject.activeSelf);
        mPeer.Send("FACE_CHANNEL", new MsgChat { text = "3" });
        mClient.StepUntil(() => peer.mChatFaceAnimation.gameObject.activeSelf);
        // Face number 3 is looked up in ChatConfig, so the sprite must match the text the peer
        // sent.
        Assert.Equal(ChatConfig.Instance.GetFaceString(3).face_name, peer.mChatFaceAnimation.mSpriteFace.spriteName);
        mPeer.Send("TEXT_CHANNEL", new MsgChat { text = "1" });
        // The text "1" is a key into ChatConfig's phrase table. The label shows the phrase, not
        // the key.
        mClient.StepUntil(() => peer.mChatTextBorder.mLabelText.text == ChatConfig.Instance.GetChatWordsString("1"));
        Assert.True(peer.mChatTextBorder.gameObject.activeSelf);
    }
}
