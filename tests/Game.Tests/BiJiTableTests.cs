/*
 * These are xUnit tests that drive the client the way a player would, by sending OnClick to its
 * widgets and stepping frames until a condition holds. Each test plays against a RawPlayer that
 * speaks the protocol directly as the room owner. The helpers build on one another: DealRound
 * creates the room through the owner, joins it, and starts the round. GiveUpRound then has both
 * sides give up, so that one round is settled, and Dissolve votes the room away through the final
 * summary screen. Every test ends with the client back in the hall, which is the state the next
 * test in the shared "Client" collection begins from.
 */
using System.Diagnostics;
using BiJi;
using SolnoVia;
using UnityEngine;
using Xunit;

/// <summary>
/// 比鸡牌桌：建房、按房号进房、打一局、投票解散，都在替身服务器上；另一个人是测试自己的协议玩家
/// </summary>
[Collection("Client")]
public class BiJiTableTests
{
    /// <summary>
    /// This is the single client fixture that xUnit shares across the collection. It supplies Hall,
    /// Find, Step, StepUntil, WaitHall and RoomCards, so any state one test leaves behind in it is
    /// carried into the next test.
    /// </summary>
    private readonly ClientFixture mClient;

    public BiJiTableTests(ClientFixture client)
    {
        mClient = client;
    }

    /// <summary>
    /// This is the pid of the logged-in player, which the tests compare against player_base.pid
    /// entries in the room and showdown lists.
    /// </summary>
    private ulong Me
    {
        get { return ModuleManager.Instance.GetModule<PlayerData>().PID; }
    }

    [Fact]
    public void CreateRoomOpensTheTableWithTheChosenOptions()
    {
        // The card count is read before creating the room so that the AA charge can be checked at
        // the end as exactly one card fewer.
        int cards = mClient.RoomCards();
        // 大厅点建房，选带王，点建房（默认 AA，8 局）
        mClient.Hall.mSpriteCreatRoom.gameObject.SendMessage("OnClick");
        CreatBiJiPrivateRoomCompoment create = null;
        // StepUntil keeps running frames until the lambda returns true, and the assignment inside
        // the lambda captures the panel as soon as it appears.
        mClient.StepUntil(() => (create = mClient.Find<CreatBiJiPrivateRoomCompoment>()) != null);
        create.mTogWithKing.gameObject.SendMessage("OnClick");
        create.mButtonCreateRoom.gameObject.SendMessage("OnClick");
        BiJiGameGUI gui = WaitTable();

        // 六位房号，只有自己，是房主，带王；选项存进 t_creatroom；AA 扣一张房卡
        BiJiGameScene scene = (BiJiGameScene)Game.Instance.CurScene;
        MsgCCRoomInfo room = scene.CurrMsgPrivateRoom;
        // An inclusive range of 100000 to 999999 means the room id must have exactly six digits.
        Assert.InRange(room.room_id, 100000UL, 999999UL);
        Assert.Equal(TCCRoomState.Room_Wait, room.room_state);
        Assert.Equal(Me, Assert.Single(room.player_list).player_base.pid);
        Assert.True(scene.GetRolePlayer(Me).IsOwenrRoom());
        Assert.True(scene.IsWithKing());
        // The test never changes the round count, so the value of 8 comes from the create panel's
        // default.
        Assert.Equal(8u, scene.CurrAllGameCount);
        Assert.Equal(2, db.UnityDBCS.GetInstance().GetCreatRoomTable().GameType);
        Assert.Equal(cards - 1, mClient.RoomCards());
        // 工具栏的提示按钮抬的是牌桌自己的手牌
        Assert.Same(gui.mSeatsBottom, gui.mToolsList.mSeatsBottom);

        // 开局前房主点解散：回大厅
        gui.mToolsList.mButtonReady.gameObject.SendMessage("OnClick");
        mClient.WaitHall();
    }

    [Fact]
    public void JoinByRoomNumberSeatsInJoinOrder()
    {
        // Each owner gets a fresh Guid-based name so that tests never reuse an account, and the
        // using block disposes of the owner's connection even when an assertion fails.
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            MsgCCRoomInfo made = owner.CreateBiJiRoom(mClient);

            // 大厅点加入，按六位房号
            mClient.Hall.mSpriteJoinRoom.gameObject.SendMessage("OnClick");
            JoinPrivateRoomGUI join = null;
            mClient.StepUntil(() => (join = mClient.Find<JoinPrivateRoomGUI>()) != null);
            foreach (char digit in made.room_id.ToString())
            {
                // Subtracting '0' turns each digit character into an index into the keypad cells.
                // For example, room 482913 clicks cells 4, 8, 2, 9, 1 and 3, in that order.
                join.mJoinRoomCellGUIList[digit - '0'].SendMessage("OnClick");
            }
            BiJiGameGUI gui = WaitTable();

            // 房主坐 0 号，自己 1 号；房主那边也看到两个人
            BiJiGameScene scene = (BiJiGameScene)Game.Instance.CurScene;
            Assert.Equal(made.room_id, scene.CurrRoomId);
            Assert.Equal(0, scene.GetRolePlayer(owner.Pid).Seats);
            Assert.Equal(1, scene.GetRolePlayer(Me).Seats);
            Assert.Equal(owner.Pid, gui.mSeatsLast.BindRoleId);
            // The client being seated is not enough on its own here, because the owner's own view
            // must also reach two players before the test reads player_list[1].
            mClient.StepUntil(owner, () => owner.Room.player_list.Count == 2);
            Assert.Equal(Me, owner.Room.player_list[1].player_base.pid);

            // 切回前台：CC_BLC 要整个房间，回来的快照结束重连
            BiJiModule module = ModuleManager.Instance.GetModule<BiJiModule>();
            // Sending the focus notification sets FocusState at once, as the next line asserts.
            // FocusState then returns to false only after the server's room snapshot arrives,
            // which is why the role count is checked only after that wait.
            new Notification("MJ_GAME_FOCUS", this, null).Send();
            Assert.True(module.FocusState);
            mClient.StepUntil(() => !module.FocusState);
            Assert.Equal(2, scene.CurrRoleList.Count);

            // 开局前自己离开：大家收到 LR，自己回大厅
            gui.mToolsList.mButtonReady.gameObject.SendMessage("OnClick");
            mClient.WaitHall();
            mClient.StepUntil(owner, () => owner.LeftPids.Contains(Me));
        }
    }

    [Fact]
    public void RoundDealsNineCardsAndShowsTheSubmittedRows()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            // 房主开局（进房的人已准备）；理牌时各自九张
            BiJiSetOutCardGUI setOut = DealRound(owner);
            BiJiGameGUI gui = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
            // The owner's dealt cards, in dealing order, are taken from the first entry of the
            // owner's player_list. The owner made the room, and the join test confirms the owner
            // sits at seat 0.
            List<uint> ownerHand = owner.Room.player_list[0].card_info.Select(c => c.card).ToList();
            Assert.Equal(9, ownerHand.Count);
            List<BiJiCardUIPanel> hand = gui.mSeatsBottom.HandCardList;
            Assert.Equal(9, hand.Count(c => c.CardInfo != null));
            // The two hands must be disjoint, which shows that each side received its own nine
            // cards.
            Assert.Empty(ownerHand.Intersect(hand.Select(c => c.CardInfo.card)));

            // 本家理牌：抬起三张（触摸做的事）点第一墩，再三张点第二墩，剩下三张自己进第三墩，提交
            foreach (MountCellItem mount in new[] { setOut.mFirstMount, setOut.mSecondMount })
            {
                // The canUseNow filter skips cards that have already gone into a row. This way
                // each pass raises three cards that are still free, and the frames run by Step(10)
                // let the move finish before the next row is filled.
                foreach (BiJiCardUIPanel card in hand.Where(c => c.canUseNow).Take(3))
                {
                    card.IsUp = true;
                }
                mount.gameObject.SendMessage("OnClick");
                mClient.Step(10);
            }
            // After two rows of three have been placed, the last three cards are expected to fill
            // the third row on their own, without any click.
            Assert.True(setOut.mThridMount.HasCard);
            List<List<uint>> mine = new[] { setOut.mFirstMount, setOut.mSecondMount, setOut.mThridMount }
                .Select(m => m.list_card.Select(c => c.CardInfo.card).ToList()).ToList();
            setOut.mBtnSubmit.gameObject.SendMessage("OnClick");

            // 房主按发的顺序交三道
            MsgCCClientCardData rows = new MsgCCClientCardData();
            rows.front_card.AddRange(ownerHand.Take(3).Select(c => new MsgCCCardInfo { card = c }));
            rows.middle_card.AddRange(ownerHand.Skip(3).Take(3).Select(c => new MsgCCCardInfo { card = c }));
            rows.back_card.AddRange(ownerHand.Skip(6).Select(c => new MsgCCCardInfo { card = c }));
            owner.Send("CC_SC", rows);

            // 比牌：两人的三道就是交的那三道，名次 1、2，分数相加为 0
            BiJiGameScene scene = (BiJiGameScene)Game.Instance.CurScene;
            mClient.StepUntil(() => scene.CurrShowDown != null && scene.CurrShowDown.room_state == TCCRoomState.Room_ShowDown);
            MsgCCPlayer myResult = scene.CurrShowDown.player_list.Find(p => p.player_base.pid == Me);
            MsgCCPlayer ownerResult = scene.CurrShowDown.player_list.Find(p => p.player_base.pid == owner.Pid);
            Assert.Equal(mine, myResult.card_data.Select(r => r.card_info.Select(c => c.card).ToList()).ToList());
            Assert.Equal(new[] { ownerHand.Take(3).ToList(), ownerHand.Skip(3).Take(3).ToList(), ownerHand.Skip(6).ToList() },
                ownerResult.card_data.Select(r => r.card_info.Select(c => c.card).ToList()).ToList());
            for (int i = 0; i < 3; i++)
            {
                // With two players, the ranks in each row are 1 and 2, so their sum is always 3
                // whichever player wins that row.
                Assert.Equal(3u, myResult.card_data[i].ranking + ownerResult.card_data[i].ranking);
            }
            // The scores are zero-sum, so what one player wins in the settlement the other loses.
            Assert.Equal(0, myResult.show_down_score + ownerResult.show_down_score);
            Assert.Equal(1u, scene.CurrGameCount);
            Dissolve(owner);
        }
    }

    [Fact]
    public void SmallJokerLeftLastFillsTheEmptyRow()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            BiJiSetOutCardGUI setOut = DealRound(owner);

            // 最后一张手牌换成小王（房间不带王，牌里没有它）；前两墩各放三张别的，小王跟剩下两张自己进第一墩
            List<BiJiCardUIPanel> hand = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI).mSeatsBottom.HandCardList;
            BiJiCardUIPanel joker = hand.Last(c => c.CardInfo != null);
            // Replacing the last filled card guarantees that card 0x41 is in the hand before the
            // rows are built.
            joker.SetCardInfo(new BiJiCard(0x41));
            // Rows are filled third and then second, and the swapped card is excluded from both,
            // so the first row is left to be filled automatically by the remaining cards,
            // including card 0x41.
            foreach (MountCellItem mount in new[] { setOut.mThridMount, setOut.mSecondMount })
            {
                foreach (BiJiCardUIPanel card in hand.Where(c => c.canUseNow && c != joker).Take(3))
                {
                    card.IsUp = true;
                }
                mount.gameObject.SendMessage("OnClick");
                mClient.Step(10);
            }

            // 墩里排序不改小王的点：画的还是小王，交上去的还是 0x41
            BiJiCardUIPanel row = Assert.Single(setOut.mFirstMount.list_card, c => c.CardInfo.card == 0x41);
            Assert.Equal("num_joker_small", row.mNumSprite.spriteName);

            // 还没打完一局：都同意解散就回大厅
            owner.Send("CC_RE", new MsgBool { val = true });
            ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().SendRequestRelieveRoom(true);
            mClient.WaitHall();
        }
    }

    [Fact]
    public void AceSortedBySizeIsDrawnAsAnAceInItsRow()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            BiJiSetOutCardGUI setOut = DealRound(owner);

            // 最后一张手牌换成方块 A，点“按大小”排手牌；抬起 A 和两张不是 A 的，点第一墩
            List<BiJiCardUIPanel> hand = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI).mSeatsBottom.HandCardList;
            BiJiCardUIPanel ace = hand.Last(c => c.CardInfo != null);
            // Card 0x01 is expected to read back with a value of 1 and to be drawn with the sprite
            // num_red_1 once it is in a row.
            ace.SetCardInfo(new BiJiCard(0x01));
            // Sorting by size happens before the card is raised, so the test checks that the sort
            // leaves the card's value and drawing unchanged.
            setOut.mAnDaXiao.gameObject.SendMessage("OnClick");
            ace.IsUp = true;
            foreach (BiJiCardUIPanel card in hand.Where(c => c.canUseNow && c.CardInfo.value != 1).Take(2))
            {
                card.IsUp = true;
            }
            setOut.mFirstMount.gameObject.SendMessage("OnClick");

            // 排序不改 A 的点：墩里画的是 A
            BiJiCardUIPanel row = Assert.Single(setOut.mFirstMount.list_card, c => c.CardInfo.card == 0x01);
            Assert.Equal(1u, row.CardInfo.value);
            Assert.Equal("num_red_1", row.mNumSprite.spriteName);

            owner.Send("CC_RE", new MsgBool { val = true });
            ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().SendRequestRelieveRoom(true);
            mClient.WaitHall();
        }
    }

    [Fact]
    public void RoundIsSettledOnceThoughTheArrangingTimeRunsOut()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            // 理牌 30 秒的房间，两人都弃牌就结算；理牌时间到了（开局后 32 秒）不再结算一次
            Stopwatch clock = Stopwatch.StartNew();
            // Passing true creates the room through the shortLock path of CreateBiJiRoom.
            BiJiGameScene scene = GiveUpRound(owner, true);
            mClient.StepUntil(owner, () => clock.Elapsed.TotalSeconds > 38, 45);
            Assert.Equal(1u, scene.CurrGameCount);
            // The test fails if the owner received any CC_SD message that carries a game count
            // above 1.
            Assert.Null(owner.Find<MsgCCRoomShowDown>("CC_SD", s => s.game_count > 1));
            Dissolve(owner);
        }
    }

    [Fact]
    public void ContinueAfterARoundKeepsThePlayersAtTheTable()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            // 结算界面点继续：服务器回等待中的房间，桌上还是两个人，本家已准备
            BiJiGameScene scene = GiveUpRound(owner);
            BiJiShowDownGUI showDown = null;
            mClient.StepUntil(() => (showDown = mClient.Find<BiJiShowDownGUI>()) != null);
            showDown.mPlayingContinue.gameObject.SendMessage("OnClick");
            mClient.StepUntil(() => scene.CurrRoleList.Count == 2);
            Assert.NotNull(scene.GetRolePlayer(owner.Pid));
            Assert.True(scene.GetRolePlayer(Me).IsReady());
            Dissolve(owner);
        }
    }

    [Fact]
    public void OwnerStartingWithAPlayerNotReadyRemindsThem()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            // 一局后本家还没继续，房主点开始：本家的提醒框列出自己，点继续就开下一局
            GiveUpRound(owner);
            // The owner must reach the Room_ShowDown_All state before it sends its start, while
            // the client has still not pressed continue.
            mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_ShowDown_All);
            owner.Send("CC_SR", new MsgBool { val = true });
            BiJiRemindGUI remind = null;
            // The lambda reads remind only when it is called. Inside StepUntil, the && operator
            // calls it only after remind has been assigned a non-null value.
            Func<BiJiRemindGUICellGUI[]> names = () => remind.mHostGUI.SelectMany(h => h.mGrid.GetComponentsInChildren<BiJiRemindGUICellGUI>()).ToArray();
            mClient.StepUntil(() => (remind = mClient.Find<BiJiRemindGUI>()) != null && names().Length > 0);
            // Only the client has not continued, so the reminder must list exactly one name, and
            // that name must be the client's own.
            Assert.Equal(ModuleManager.Instance.GetModule<PlayerData>().NAME, Assert.Single(names()).mLabelName.text);
            remind.mButtonContiniu.gameObject.SendMessage("OnClick");
            mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_LockCard);
            Dissolve(owner);
        }
    }

    [Fact]
    public void ScoreTableListsThePlayersAndTheRounds()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            // 一局后点工具栏的战绩：两个人的名字，一行一局
            BiJiGameScene scene = GiveUpRound(owner);
            UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI).mToolsList.mButtonInfo.gameObject.SendMessage("OnClick");
            BiJiRoomInfoGUI info = null;
            // The test waits for exactly one row, one for each round played so far.
            mClient.StepUntil(() => (info = mClient.Find<BiJiRoomInfoGUI>()) != null && info.mGrid.GetChildList().Count == 1);
            // Both sides are sorted so that the check does not depend on the order in which the
            // first two labels list the players.
            Assert.Equal(new[] { scene.GetRolePlayer(owner.Pid).PlayerInfo.name, ModuleManager.Instance.GetModule<PlayerData>().NAME }.OrderBy(n => n),
                info.mLableList.Take(2).Select(l => l.text).OrderBy(n => n));
            info.mButtonClose.gameObject.SendMessage("OnClick");
            Dissolve(owner);
        }
    }

    [Fact]
    public void DissolveByVoteGoesBackToTheHall()
    {
        using (RawPlayer owner = new RawPlayer("bj-" + Guid.NewGuid().ToString("N")))
        {
            MsgCCRoomInfo made = owner.CreateBiJiRoom(mClient);
            // Joining through the module skips the keypad, and a six-digit id always fits in an
            // int.
            ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().JoinPrivateRoom((int)made.room_id);
            BiJiGameGUI gui = WaitTable();

            // 本家点菜单里的解散：房主收到投票，拒绝；本家的投票框关掉
            gui.mToolsList.mButtonRecord.gameObject.SendMessage("OnClick");
            mClient.StepUntil(() => mClient.Find<BiJiDissolveRoomGUI>() != null);
            // Votes counts the dissolve requests the owner has received, so the second request is
            // detected by the count going above 1.
            mClient.StepUntil(owner, () => owner.Votes > 0);
            owner.Send("CC_RE", new MsgBool { val = false });
            mClient.StepUntil(() => mClient.Find<BiJiDissolveRoomGUI>() == null);

            // 再申请，房主同意：还没打过局，各自回大厅
            gui.mToolsList.mButtonRecord.gameObject.SendMessage("OnClick");
            mClient.StepUntil(owner, () => owner.Votes > 1);
            owner.Send("CC_RE", new MsgBool { val = true });
            mClient.WaitHall();
            // After the agreed dissolve, the owner's LeftPids list contains the owner's own pid as
            // well.
            mClient.StepUntil(owner, () => owner.LeftPids.Contains(owner.Pid));
        }
    }

    /// 房主建房，本家按房号进房，房主开局：理牌界面开着，到了理牌
    private BiJiSetOutCardGUI DealRound(RawPlayer owner, bool shortLock = false)
    {
        MsgCCRoomInfo made = owner.CreateBiJiRoom(mClient, shortLock);
        ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().JoinPrivateRoom((int)made.room_id);
        WaitTable();
        mClient.StepUntil(owner, () => owner.Room.player_list.Count == 2);
        owner.Send("CC_SR", new MsgBool { val = true });
        BiJiSetOutCardGUI setOut = null;
        // The set-out screen can open before the owner's view has reached Room_LockCard, so the
        // two waits are kept separate.
        mClient.StepUntil(() => (setOut = UIManager.GetInstance().GetUI<BiJiSetOutCardGUI>(EnumUIType.BiJiSetOutCardGUI)) != null);
        mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_LockCard);
        return setOut;
    }

    /// 开一局，两人都弃牌：结算了一局
    private BiJiGameScene GiveUpRound(RawPlayer owner, bool shortLock = false)
    {
        DealRound(owner, shortLock);
        // Both sides give up, the client through its module and the owner by sending CC_GUC, so
        // the round settles without any rows being arranged.
        ModuleManager.Instance.GetModule<BiJiModule>().SendGiveUpCard();
        owner.Send("CC_GUC", new MsgBool { val = true });
        mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_ShowDown);
        return (BiJiGameScene)Game.Instance.CurScene;
    }

    /// 收场：都同意解散，总结算点离开
    private void Dissolve(RawPlayer owner)
    {
        owner.Send("CC_RE", new MsgBool { val = true });
        ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().SendRequestRelieveRoom(true);
        BiJiPrivateShowDownGUI final = null;
        mClient.StepUntil(() => (final = mClient.Find<BiJiPrivateShowDownGUI>()) != null);
        // Leaving from the final summary screen is what brings the client back to the hall once a
        // round has been settled.
        final.mButtonLeaveRoom.gameObject.SendMessage("OnClick");
        mClient.WaitHall();
    }

    private BiJiGameGUI WaitTable()
    {
        BiJiGameGUI gui = null;
        mClient.StepUntil(() => Game.Instance.CurScene is BiJiGameScene && (gui = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI)) != null);
        // Two extra frames are run after the table screen appears, before the caller starts using
        // it.
        mClient.Step(2);
        return gui;
    }
}
