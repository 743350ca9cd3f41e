/*
 * Plays mahjong rounds against the local server. Run creates or joins a private room, adds three
 * Bot protocol players and waits for the deal. It then runs the test body, has everyone vote to
 * dissolve, and returns to the hall. Play drives this client through the GUI each frame, while
 * Until polls the bots so they answer every server message by fixed rules. Two notification
 * counters stop this client from discarding again before its last discard has come back. Run's
 * catch and finally release the room and return to the hall even when a test fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MahJong;
using SolnoVia;
using UnityEngine;
using Xunit;

/// <summary>
/// 麻将桌，在替身服务器上：本客户端在建房界面建房，三个协议玩家（自己的 TCP 连接）按房号进来，
/// 坐满开局。本家按界面点牌出牌、点碰、点继续；最后投票解散，从总结算回到大厅。
/// </summary>
[Collection("Client")]
public class MahJongTests
{
    private readonly ClientFixture mClient;
    /// <summary>
    /// Bots in join order; Run asserts they sit to the right of, opposite and to the left of this
    /// client.
    /// </summary>
    private readonly List<Bot> mBots = new List<Bot>();
    /// <summary>
    /// mScene and mGui are set by WaitTable and read by every helper, so WaitTable must run before
    /// Play, Self or Pairs.
    /// </summary>
    private MahJongGameScenes mScene;
    private MahJongGameGUI mGui;
    /// <summary>
    /// This client's pid, set at the start of Run and compared against action users, outcard ids
    /// and weave sources.
    /// </summary>
    private ulong mMe;
    private int mOutCardSent;                 // 本家发出 MJ_OC 的次数（MJ_DE_GBL）
    private int mOutCardShown;                // 服务器回来的本家出牌（MJ_OC 通知）
    /// <summary>
    /// MinValue lets the first Throttle call pass at once.
    /// </summary>
    private DateTime mLastClick = DateTime.MinValue;

    public MahJongTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void DiscardGoesToTheRiverOfEveryone()
    {
        Run(() =>
        {
            // 每人自己的手牌：庄家 14 张，别人 13 张
            Until(() => mBots.TrueForAll(b => b.Find<MsgMahJongRoom>("MJ_GI", r => r.hand_card.Count > 0) != null));
            foreach (Bot bot in mBots)
            {
                MsgMahJongRoom first = bot.Find<MsgMahJongRoom>("MJ_GI", r => r.hand_card.Count > 0);
                Assert.Equal(SolnoVia.TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND, first.room_state);
                Assert.Equal(first.banker_id == bot.Pid ? 14 : 13, first.hand_card.Count);
            }
            // 本家手里 14 张只在轮到自己时：庄家，或上家（庄家）已经出牌、本家摸了一张
            Assert.Equal(mScene.CurrActionUser == mMe ? 14 : 13, Self().HandCard.Count);

            // 别人打的牌都过，轮到本家打出手里最后一张
            uint card = 0;
            int sent = mOutCardSent;
            // This discard plays the last hand card and records it in card. Completion is the send
            // counter rising, so Play returns right after this client's own discard is sent.
            Play(() => mOutCardSent > sent, self => card = self.HandCard[self.HandCard.Count - 1].card, wik => false);
            Until(() => mGui.mSeatsBottom.GetRiverListCount() == 1);
            Assert.Equal(card, mGui.mSeatsBottom.mRiverCardList[0].CardValue);
            Assert.Equal(13, Self().HandCard.Count);
            foreach (Bot bot in mBots)
            {
                // Each bot must see this client's discard in its own MJ_OC, which shows the server
                // relayed it to every seat.
                Until(() => bot.Find<MsgOutCard>("MJ_OC", m => m.id == mMe) != null);
                Assert.Equal(card, bot.Find<MsgOutCard>("MJ_OC", m => m.id == mMe).card);
            }

            // 切到后台再回来：连接重建、重新登录，MJ_RG 的快照把牌桌摆回来，接着打
            Engine.Broadcast("OnApplicationFocus", false);
            Engine.Broadcast("OnApplicationFocus", true);
            MahJongModule module = ModuleManager.Instance.GetModule<MahJongModule>();
            // FocusState is raised when focus returns and cleared once the reconnect has restored
            // the table, so waiting for false waits for the rebuild.
            Assert.True(module.FocusState);
            Until(() => !module.FocusState);
            Assert.Equal(card, mGui.mSeatsBottom.mRiverCardList[0].CardValue);
            Assert.Equal(4, mScene.CurrRoleList.Count);
            int shown = mOutCardShown;
            // Completion now counts discards echoed back by the server rather than sends, so the
            // test ends only after a discard made after the reconnect has been confirmed.
            Play(() => mOutCardShown > shown, self => self.HandCard[self.HandCard.Count - 1].card, wik => false);
        });
    }

    [Fact]
    public void PengIsOfferedAndTaken()
    {
        Run(() =>
        {
            // 别人专打本家成对的牌；本家留着对子，问到碰就点碰
            foreach (Bot bot in mBots)
            {
                // A bot discards the first card it holds that this client has a pair of. List.Find
                // returns 0 when there is none, and the bot then falls back to its last card.
                bot.PickDiscard = b =>
                {
                    List<uint> pairs = Pairs();
                    uint match = b.Hand.Find(c => pairs.Contains(c));
                    return match != 0 ? match : b.Hand[b.Hand.Count - 1];
                };
            }
            bool offered = false;
            // Play stops once an offer with 0x100 is seen. take returns true for that same offer,
            // so its button is clicked on the same pass.
            Play(() => offered, self =>
            {
                // Pairs stay in hand: the last card whose value occurs once is discarded, or the
                // last card when every value is paired.
                MahJongCard single = self.HandCard.FindLast(c => self.HandCard.FindAll(x => x.card == c.card).Count == 1);
                return (single ?? self.HandCard[self.HandCard.Count - 1]).card;
            }, wik =>
            {
                offered = (wik & 0x100) != 0;
                return offered;
            }, 0x100);

            // 服务器回碰：本家亮出一组碰，手里少两张，接着出牌
            MsgWeaveCard touch = null;
            // An MJ_TC naming this client as source is its weave. The scene must also be in its
            // touch-card state, so the GUI has caught up before the seat is checked.
            Until(() => (touch = mBots[0].Find<MsgWeaveCard>("MJ_TC", w => w.carddata[0].srcid == mMe)) != null
                && mScene.mFSM.State.State == SolnoVia.TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD);
            MsgCardData peng = touch.carddata[0];
            Assert.Equal(16u, peng.wik);
            Assert.Contains(mBots, b => b.Pid == peng.tarid);
            Assert.Equal(1u, mGui.mSeatsBottom.GetWeaveListCount());
            Assert.Equal(peng.card, mGui.mSeatsBottom.mTouchOrBar[0].mWeaveData.card);
            // After the weave the hand must be in discard position; 13 - 2 = 11 cards, and 11 % 3
            // == 2.
            Assert.Equal(2, Self().HandCard.Count % 3);
            Assert.Equal(mMe, mScene.CurrActionUser);

            uint card = 0;
            int sent = mOutCardSent;
            // The follow-up discard plays the first hand card and is confirmed through the first
            // bot's relay of that exact card.
            Play(() => mOutCardSent > sent, self => card = self.HandCard[0].card, wik => false);
            Until(() => mBots[0].Find<MsgOutCard>("MJ_OC", m => m.id == mMe && m.card == card) != null);
        });
    }

    [Fact]
    public void RoundEndsOnTheShowDownScreen()
    {
        Run(() =>
        {
            // 都打手里最后一张，直到牌摸完（或本家胡）
            Play(() => UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI), self => self.HandCard[self.HandCard.Count - 1].card, wik => (wik & 0x10) != 0, 0x10, 300);
            MsgShowDownCount showDown = mBots[0].Find<MsgShowDownCount>("MJ_SD", s => true);
            Assert.Equal(4, showDown.showdown_list.Count);
            // The first round's result carries game count 0 and, with rounds left, is not game
            // over.
            Assert.Equal(0u, showDown.game_count);
            Assert.False(showDown.game_over);
            Assert.Equal(4, ModuleManager.Instance.GetModule<ShowDownModule>().ShowDownlist.Count);
            mShowDownGUI result = UIManager.GetInstance().GetUI<mShowDownGUI>(EnumUIType.ShowDownGUI);
            Assert.Equal(4, result.mGridParent.transform.childCount);

            // 继续：大家都继续就开下一局
            result.mPlayingContinue.gameObject.SendMessage("OnClick");
            // The next deal shows as an MJ_GI with game count 1 at the bot, together with the
            // scene's count reaching 1.
            Until(() => mBots[0].Find<MsgMahJongRoom>("MJ_GI", r => r.game_count == 1) != null && mScene.CurrGameCount == 1);
            Assert.False(UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI));
        });
    }

    [Fact]
    public void TotalsTakeInTheRoundJustEnded()
    {
        Run(() =>
        {
            // 都打最孤的牌、能胡就胡，直到有人胡的一局结算
            foreach (Bot bot in mBots)
            {
                bot.PickDiscard = b => Loner(b.Hand);
            }
            // Ends on a result screen where some player's money changed; results where every money
            // value is 0 are continued by Play and the game goes on.
            Play(() => UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI) && mScene.CurrShowDownData.showdown_list.Exists(s => s.money != 0),
                self => Loner(self.HandCard.ConvertAll(c => c.card)), wik => (wik & 0x10) != 0, 0x10, 300);
            // 每人的总分就是服务器各局结算的和，不等下一局的快照
            foreach (MahJongPlayer player in mScene.CurrRoleList)
            {
                long total = 0;
                // The predicate adds each MJ_SD's money for this player and returns false unless
                // the sum equals long.MinValue, so Find walks every recorded result to build the
                // total.
                mBots[0].Find<MsgShowDownCount>("MJ_SD", sd => (total += sd.showdown_list.Find(s => s.roleid == player.PlayerInfo.pid).money) == long.MinValue);
                // The money shown for each player must equal the summed results as soon as the
                // result screen opens.
                Assert.Equal(total, player.PlayerInfo.money);
            }
        });
    }

    [Fact]
    public void LastJoinerSeesTheDiceAndItsHand()
    {
        Run(() =>
        {
            // 本家最后进房：自己的牌桌起来了才开局，色子和自己的手牌都收到了（协议玩家不等本家：
            // 上家是庄家时，它出的牌和本家摸的牌可能和发牌同一帧到，这时已轮到本家，14 张）
            Assert.Equal(2, mScene.CurrDicelist.Count);
            Assert.Equal(mScene.CurrActionUser == mMe ? 14 : 13, Self().HandCard.Count);
        }, true);
    }

    [Fact]
    public void TableSettingsReadTheSameOnACommaDecimalPhone()
    {
        // 小数点是逗号的手机（德语）：牌桌配置的 "0.5"、"1.2"、"0.2" 照样是发牌 0.5 秒、出牌放大 1.2 倍、移牌 0.2 秒
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // de-DE uses a comma as the decimal separator, so the config values only come out as
            // 0.5, 1.2 and 0.2 if parsing ignores the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            MahJongConfig.Instance.Load();
            Assert.Equal(0.5f, MahJongConfig.GetDefineFaPaiTime()[1].mTime);
            Assert.Equal(1.2f, MahJongConfig.Instance.GetMahJongCommonData().fly_card_scale);
            Assert.Equal(0.2f, MahJongConfig.Instance.GetMahJongInitData(0).bar_move_time);
        }
        finally
        {
            // Restoring the culture and reloading leaves the config as the other tests expect it.
            CultureInfo.CurrentCulture = culture;
            MahJongConfig.Instance.Load();
        }
    }

    #region 牌桌

    // 同样的、相邻的牌最少的那张
    private static uint Loner(List<uint> hand)
    {
        // near counts cards equal to c and, only for values below 0x30, cards one above or one
        // below it.
        Func<uint, int> near = c => hand.FindAll(x => x == c || (c < 0x30 && (x == c - 1 || x == c + 1))).Count;
        // Returns the first card with the lowest near count; an empty hand gives 0. For 0x11,
        // 0x12, 0x12, 0x35 the counts are 3, 3, 3 and 1, so 0x35 is picked.
        return hand.Find(c => hand.TrueForAll(x => near(c) <= near(x)));
    }

    /// <summary>
    /// 建房、三人进房（lastJoin：三人先建房进房，本家最后按房号进），发好牌，跑 body，最后投票解散回大厅
    /// </summary>
    private void Run(Action body, bool lastJoin = false)
    {
        // The handlers are kept in locals so finally removes exactly these instances.
        ControllerHandler onOutCard = n => mOutCardSent++;
        ControllerHandler onOutCardShown = n => mOutCardShown += ((MsgOutCard)n.Content).id == mMe ? 1 : 0;
        MessageController.Instance.AddNotification("MJ_DE_GBL", onOutCard);
        MessageController.Instance.AddNotification("MJ_OC", onOutCardShown);
        try
        {
            PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
            mMe = playerData.PID;

            // 建房界面（编辑器里接好的按钮打开它）：选晃晃，点创建；大厅先取到房卡数
            mClient.StepUntil(() => ModuleManager.Instance.GetModule<BackPackModule>().GetItemCount(5009001) > 0);
            if (!lastJoin)
            {
                UIManager.GetInstance().OpenUI(EnumUIType.CreateMahJongPrivateRoomGUI);
                CreateMahJongPrivateRoomGUI create = null;
                mClient.StepUntil(() => (create = UIManager.GetInstance().GetUI<CreateMahJongPrivateRoomGUI>(EnumUIType.CreateMahJongPrivateRoomGUI)) != null);
                create.mToggleHuangHuang.gameObject.SendMessage("OnClick");
                create.mButtonCreateRoom.gameObject.SendMessage("OnClick");
                WaitTable();
                Assert.Equal("MJ_202", mScene.CurrPlayerData.SelectRoom);
                // A room number must have six digits.
                Assert.InRange(mScene.CurrRoomId, 100000UL, 999999UL);
            }

            // 另外三个人按房号进来，坐满就开局发牌（lastJoin：第一个人建房，本家最后进）
            for (int i = 0; i < 3; i++)
            {
                Bot bot = new Bot("mjbot-" + Guid.NewGuid().ToString("N"));
                mBots.Add(bot);
                Until(() => bot.Pid != 0);
                // With lastJoin, the first bot creates a room of type MJ_202, the same type the
                // GUI path asserts, and is given time to reach its table.
                if (lastJoin && i == 0)
                {
                    bot.Send("PCM", new MsgCreatePrivateRoom { consume_id = 2021, room_type = "MJ_202" });
                    Until(() => bot.Find<MsgMahJongRoom>("MJ_GI", r => true) != null);
                    continue;
                }
                // The other bots enter either the first bot's room or the one this client created.
                bot.Send("EPR", new MsgEnterPrivateRoom { room_id = lastJoin ? mBots[0].Find<MsgMahJongRoom>("MJ_GI", r => true).room_id : mScene.CurrRoomId, app_name = "HY_BJ" });
            }
            if (lastJoin)
            {
                // Three players in the bot's room means both other bots are in; this client joins
                // as the fourth, which starts the deal.
                Until(() => mBots[0].Find<MsgMahJongRoom>("MJ_GI", r => r.player_list.Count == 3) != null);
                ModuleManager.Instance.GetModule<PrivateRoomModule>().JoinPrivateRoom((int)mBots[0].Find<MsgMahJongRoom>("MJ_GI", r => true).room_id);
                WaitTable();
            }
            Until(() => mScene.IsExecState(SolnoVia.TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND));
            Assert.Equal(4, mScene.CurrRoleList.Count);
            // Seats follow join order: the first bot sits right, the second top, the third left.
            Assert.Equal(mBots[0].Pid, mGui.mSeatsRight.BindRoleId);
            Assert.Equal(mBots[1].Pid, mGui.mSeatsTop.BindRoleId);
            Assert.Equal(mBots[2].Pid, mGui.mSeatsLeft.BindRoleId);

            body();

            // 工具栏的解散：大家同意，最后的结算之后回大厅
            mGui.mToolslist.mButtonRecordRoom.gameObject.SendMessage("OnClick");
            // Dissolving and final results may take up to 60 seconds.
            Until(() => UIManager.GetInstance().IsOPenState(EnumUIType.PrivateShowDownGUI), 60);
            // Each bot must also have received a game-over result.
            Assert.True(mBots.TrueForAll(b => b.Find<MsgShowDownCount>("MJ_SD", s => s.game_over) != null));
            PrivateShowDownGUI final = UIManager.GetInstance().GetUI<PrivateShowDownGUI>(EnumUIType.PrivateShowDownGUI);
            Assert.Equal(4, final.mCellGrid.transform.childCount);
            final.mButtonLeaveRoom.gameObject.SendMessage("OnClick");
            mClient.WaitHall();
        }
        catch
        {
            // 没走完：本家离开房间（牌桌的返回，开局后就是申请解散，协议玩家都同意），服务器放人，别的测试才能建房进房
            Net.NetManager.GetInstance().SendMsgToServer("LR");
            try
            {
                Until(() => mBots.TrueForAll(b => b.LeftPids.Count > 0 || b.Find<MsgShowDownCount>("MJ_SD", s => s.game_over) != null), 10);
            }
            catch (TimeoutException)
            {
            }
            // The cleanup wait is capped at 10 seconds and its timeout is swallowed, so the
            // original failure is rethrown in every case.
            throw;
        }
        finally
        {
            // Removing the handlers stops this instance's counters from picking up later tests'
            // notifications.
            MessageController.Instance.RemoveNotification("MJ_DE_GBL", onOutCard);
            MessageController.Instance.RemoveNotification("MJ_OC", onOutCardShown);
            foreach (Bot bot in mBots)
            {
                // Each bot's connection is closed whether the test passed or failed.
                bot.Dispose();
            }
            // 没走完也回大厅，别的测试从大厅开始
            if (mClient.Find<HallGUI>() == null)
            {
                // The lobby scene is reloaded, given five frames, and the fixture's Hall reference
                // is replaced with the new hall.
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene), null);
                mClient.Step(5);
                mClient.Hall = mClient.Find<HallGUI>();
            }
        }
    }

    /// <summary>
    /// 打牌直到 done：本家轮到就点两下 discard 选的牌；问到吃碰杠胡时 take(wik) 为真就点 takeWik，否则点过；
    /// 一局打完（不是 done 等的）就点继续
    /// </summary>
    private void Play(Func<bool> done, Func<MahJongPlayer, uint> discard, Func<uint, bool> take, uint takeWik = 0, int seconds = 120)
    {
        Until(() =>
        {
            // The checks run in order each frame: done, then the result screen, then the action
            // choice, then this client's own discard. At most one click happens per pass.
            if (done())
            {
                return true;
            }
            MahJongPlayer self = Self();
            if (UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI))
            {
                mShowDownGUI result = UIManager.GetInstance().GetUI<mShowDownGUI>(EnumUIType.ShowDownGUI);
                // Continue is clicked only when the result is not game over; the final result is
                // left to Run's dissolve path.
                if (result != null && !mScene.CurrShowDownData.game_over && Throttle())
                {
                    result.mPlayingContinue.gameObject.SendMessage("OnClick");
                }
                return false;
            }
            if (mScene.mFSM.State.State == SolnoVia.TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT && mGui.mUserChoice.gameObject.activeSelf
                && mGui.mUserChoice.mChoiceGrid.transform.childCount > 0 && Throttle())
            {
                // 按钮顺序：胡、杠、碰、听……最后是过
                Transform grid = mGui.mUserChoice.mChoiceGrid.transform;
                uint wik = mScene.CurrUserWIK;
                // Without a take, the last button, which passes, is clicked.
                int index = grid.childCount - 1;
                if (take(wik))
                {
                    index = 0;
                    // The button index counts the offered bits that come before takeWik in this
                    // order. With wik 0x10 | 0x100 and takeWik 0x100, index 1 is clicked.
                    foreach (uint bit in new uint[] { 0x10, 0x20, 0x100 })
                    {
                        if (bit == takeWik)
                        {
                            break;
                        }
                        index += (wik & bit) != 0 ? 1 : 0;
                    }
                }
                grid.GetChild(index).GetComponent<UserChoiceCell>().mUserChoiceTex.gameObject.SendMessage("OnClick");
                return false;
            }
            // % 3 == 2 marks a hand holding a card to discard (14 or 11, while 13 gives 1). Equal
            // counters mean the previous discard has already come back.
            if (mScene.CurrActionUser == mMe && self.HandCard.Count % 3 == 2 && mOutCardShown == mOutCardSent
                && (mScene.mFSM.State.State == SolnoVia.TMahJongState.EM_MAHJONG_STATE_INTER_ACTION || mScene.mFSM.State.State == SolnoVia.TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD))
            {
                // 点一下抬起，再点一下打出
                uint value = discard(self);
                HandCardGUI card = mGui.mSeatsBottom.HandCardList.Find(c => c.IsShowState() && c.CardValue == value);
                // The drawn card is shown apart from the hand and is preferred when it has the
                // wanted value.
                if (mGui.mSeatsBottom.mAholdCard.IsShowState() && mGui.mSeatsBottom.mAholdCard.CardValue == value)
                {
                    card = mGui.mSeatsBottom.mAholdCard;
                }
                // Both clicks go through one Throttle check and happen in the same frame.
                if (card != null && Throttle())
                {
                    card.gameObject.SendMessage("OnClick");
                    card.gameObject.SendMessage("OnClick");
                }
                return false;
            }
            return false;
        }, seconds);
    }

    // 客户端的出牌、操作都有 300 毫秒的防连点
    private bool Throttle()
    {
        // 350 milliseconds keeps clicks further apart than the client's 300 millisecond guard.
        if ((DateTime.Now - mLastClick).TotalMilliseconds < 350)
        {
            return false;
        }
        mLastClick = DateTime.Now;
        return true;
    }

    private MahJongPlayer Self()
    {
        return mScene.GetRolePlayer(mMe);
    }

    // 本家手里成对的牌
    private List<uint> Pairs()
    {
        List<uint> pairs = new List<uint>();
        List<MahJongCard> hand = Self().HandCard;
        foreach (MahJongCard card in hand)
        {
            // Each value is added once, when it occurs at least twice in the hand.
            if (!pairs.Contains(card.card) && hand.FindAll(c => c.card == card.card).Count >= 2)
            {
                pairs.Add(card.card);
            }
        }
        return pairs;
    }

    private void WaitTable()
    {
        // Both fields are assigned inside the condition, so the wait ends only with both set.
        Until(() => (mScene = Game.Instance.CurScene as MahJongGameScenes) != null
            && (mGui = UIManager.GetInstance().GetUI<MahJongGameGUI>(EnumUIType.MahJongPrivateGameGUI)) != null);
    }

    // 客户端一帧一帧跑，协议玩家处理收到的消息
    private void Until(Func<bool> done, int seconds = 30)
    {
        // Bots are polled before each check so their replies go out in the same frame the
        // condition is tested.
        mClient.StepUntil(() =>
        {
            foreach (Bot bot in mBots)
            {
                bot.Poll();
            }
            return done();
        }, seconds);
    }

    #endregion

    /// <summary>
    /// 协议玩家：登录后按规则应答：轮到自己能自摸就胡，不然打 PickDiscard 选的牌，问到胡就胡、吃碰杠都过，结算后继续，有人申请解散就同意
    /// </summary>
    private class Bot : RawPlayer
    {
        /// <summary>
        /// Ensures the bot votes only once, however many dissolve requests arrive.
        /// </summary>
        private bool mVoted;

        public List<uint> Hand = new List<uint>();
        /// <summary>
        /// By default the bot discards its last card.
        /// </summary>
        public Func<Bot, uint> PickDiscard = b => b.Hand[b.Hand.Count - 1];

        public Bot(string account) : base(account)
        {
        }

        protected override void Revc(string cmd, byte[] body)
        {
            base.Revc(cmd, body);
            switch (cmd)
            {
                case "MJ_GI":
                    MsgMahJongRoom room = Read<MsgMahJongRoom>(body);
                    // Every room snapshot replaces the tracked hand with the server's.
                    Hand = new List<uint>(room.hand_card);
                    // 牌桌起来了就准备
                    if (room.room_state == SolnoVia.TMahJongState.EM_MAHJONG_STATE_WAIT_START)
                    {
                        Send("MJ_SR", null);
                    }
                    break;
                case "MJ_RA":
                    MsgUserAction action = Read<MsgUserAction>(body);
                    if (action.id == Pid)
                    {
                        // A card of 0 means the action came with no drawn card.
                        if (action.card != 0)
                        {
                            Hand.Add(action.card);
                        }
                        if ((action.wik & 0x10) != 0)
                        {
                            // The bot claims the win with 0x10 and breaks, so it does not also
                            // discard.
                            Send("MJ_SP", new MsgUserOperate { wik = 0x10 });
                            break;
                        }
                        OutCard();
                    }
                    break;
                case "MJ_UP":
                    // 能胡就胡，别的都过
                    Send("MJ_SP", new MsgUserOperate { wik = Read<MsgUserPower>(body).wik & 0x10 });
                    break;
                case "MJ_TC":
                case "MJ_BC":
                    MsgWeaveCard weave = Read<MsgWeaveCard>(body);
                    if (weave.carddata[0].srcid == Pid)
                    {
                        // After the bot's own weave the server's hand replaces the tracked one;
                        // only an MJ_TC is followed by a discard here.
                        Hand = new List<uint>(weave.hand_card);
                        if (cmd == "MJ_TC")
                        {
                            OutCard();
                        }
                    }
                    break;
                case "MJ_SD":
                    if (!Read<MsgShowDownCount>(body).game_over)
                    {
                        // Each round result that is not game over is answered with a continue
                        // request naming MahJongGlobal.MahjongRoom.
                        Send("MJ_CG", new MsgString { str = MahJongGlobal.MahjongRoom });
                    }
                    break;
                case "MJ_ORE":
                    if (!mVoted)
                    {
                        mVoted = true;
                        Send("MJ_RE", new MsgBool { val = true });
                    }
                    break;
            }
        }

        private void OutCard()
        {
            uint card = PickDiscard(this);
            // Remove drops a single copy of the chosen value; the discard is sent with AholdIndex.
            Hand.Remove(card);
            Send("MJ_OC", new MsgOutCard { card = card, index = MahJongGlobal.AholdIndex });
        }
    }
}
