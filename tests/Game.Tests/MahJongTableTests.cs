using System;
using System.IO;
using MahJong;
using Net;
using SolnoVia;
using UnityEngine;
using Xunit;

/// <summary>
/// 麻将牌桌：服务器的 MJ_GI 快照打开牌桌，开局发牌，本家点两下出牌，别人摸牌出牌。
/// 服务器的消息直接放进 NetManager 的接收队列（替身服务器还不开麻将房）。
/// </summary>
[Collection("Client")]
public class MahJongTableTests
{
    private readonly ClientFixture mClient;

    public MahJongTableTests(ClientFixture client)
    {
        mClient = client;
    }

    // 服务器发来一条消息，下一帧分发
    private static void Post(string cmd, object body)
    {
        MemoryStream stream = new MemoryStream();
        new ProtobufSerializer().Serialize(stream, body);
        NetManager.GetInstance().PostMessage(new Message(cmd, stream.ToArray()));
    }

    // 四个人按座位号坐好的房间
    private static MsgMahJongRoom Room(TMahJongState state, ulong[] pids)
    {
        MsgMahJongRoom room = new MsgMahJongRoom();
        room.room_id = 123456;
        room.room_type = "MJ_202";
        room.room_state = state;
        room.banker_id = pids[0];
        room.surplus_hand_num = 83;
        room.private_room = new MsgMahJongPrivateRoom { consume_id = 301, room_type = "MJ_202" };
        for (int i = 0; i < pids.Length; i++)
        {
            MsgMahJongPlayer player = new MsgMahJongPlayer();
            player.player_info = new MsgPlayerInfo { pid = pids[i], name = "玩家" + pids[i], username = "mj" + pids[i], money = 100 };
            player.state = 512;
            player.hand_num = state == TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND ? (i == 0 ? 14u : 13u) : 0u;
            room.player_list.Add(player);
        }
        return room;
    }

    [Fact]
    public void SnapshotOpensTheTableDealsAndPlaysOutCards()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        ulong me = playerData.PID;
        ulong[] pids = { me, me + 1001, me + 1002, me + 1003 };
        bool touchOn = false;
        bool outCardSent = false;
        ControllerHandler onTouch = n => touchOn = (bool)n.Content;
        ControllerHandler onOutCard = n => outCardSent = true;
        MessageController.Instance.AddNotification("MJ_ST_TO", onTouch);
        MessageController.Instance.AddNotification("MJ_DE_GBL", onOutCard);
        try
        {
            // 等人的房间：进牌桌，本家在下面，按座位号往下是右、上、左
            Post("MJ_GI", Room(TMahJongState.EM_MAHJONG_STATE_WAIT_START, pids));
            MahJongGameScenes scene = null;
            MahJongGameGUI gui = null;
            mClient.StepUntil(() => (scene = Game.Instance.CurScene as MahJongGameScenes) != null
                && (gui = UIManager.GetInstance().GetUI<MahJongGameGUI>(EnumUIType.MahJongPrivateGameGUI)) != null);
            mClient.Step(2);
            Assert.True(playerData.GameIn);
            Assert.Equal(123456UL, scene.CurrRoomId);
            Assert.Equal(TMahJongState.EM_MAHJONG_STATE_WAIT_START, scene.mFSM.State.State);
            Assert.Equal(me, gui.mSeatsBottom.BindRoleId);
            Assert.Equal(pids[1], gui.mSeatsRight.BindRoleId);
            Assert.Equal(pids[2], gui.mSeatsTop.BindRoleId);
            Assert.Equal(pids[3], gui.mSeatsLeft.BindRoleId);
            Assert.True(gui.mSeatsLeft.RoleInfo.gameObject.activeSelf);
            Assert.Equal(MahJongSeats.LEFT, scene.GetRolePlayer(pids[3]).MahJongSeats);

            // 开局、定庄，再发首牌：本家是庄，14 张
            Post("MJ_GI", Room(TMahJongState.EM_MAHJONG_STATE_START_GAME, pids));
            mClient.StepUntil(() => scene.IsStartGame());
            Post("MJ_BK", new MsgBones { id = me, dotCoun = { 3, 4 } });
            MsgMahJongRoom first = Room(TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND, pids);
            uint[] hand = { 0x15, 0x03, 0x01, 0x12, 0x09, 0x02, 0x11, 0x05, 0x04, 0x13, 0x07, 0x06, 0x01, 0x08 };
            first.hand_card.AddRange(hand);
            Post("MJ_GI", first);
            mClient.StepUntil(() => scene.IsExecState(TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND));
            touchOn = false;
            // 发完理好牌才能点
            mClient.StepUntil(() => touchOn);
            Assert.Equal(13u, gui.mSeatsBottom.GetHandListCount());
            for (int i = 0; i < 13; i++)
            {
                Assert.True(gui.mSeatsBottom.HandCardList[i].IsShowState());
                Assert.Equal(i < 10 ? (uint)Math.Max(0x01, i) : (uint)(0x11 + i - 10), gui.mSeatsBottom.HandCardList[i].CardValue);
            }
            Assert.True(gui.mSeatsBottom.mAholdCard.IsShowState());
            Assert.Equal(0x15u, gui.mSeatsBottom.mAholdCard.CardValue);
            Assert.Equal(13u, gui.mSeatsRight.GetHandListCount());
            Assert.Equal("83", gui.mToolslist.mSurplusLabelCount.text);

            // 轮到本家：点两下干牌就出牌
            Post("MJ_RA", new MsgUserAction { id = me, surplus_hand_num = 83, room_state = TMahJongState.EM_MAHJONG_STATE_INTER_ACTION });
            mClient.StepUntil(() => scene.mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_INTER_ACTION);
            gui.mSeatsBottom.mAholdCard.gameObject.SendMessage("OnClick");
            Assert.True(gui.mSeatsBottom.mAholdCard.IsUp);
            Assert.False(outCardSent);
            gui.mSeatsBottom.mAholdCard.gameObject.SendMessage("OnClick");
            Assert.True(outCardSent);

            // 服务器广播本家出的牌：进牌河，手里剩 13 张
            touchOn = false;
            Post("MJ_OC", new MsgOutCard { id = me, card = 0x15, index = MahJongGlobal.AholdIndex });
            mClient.StepUntil(() => touchOn);
            Assert.Equal(1u, gui.mSeatsBottom.GetRiverListCount());
            Assert.Equal(0x15u, gui.mSeatsBottom.mRiverCardList[0].CardValue);
            Assert.Equal(13, scene.GetRolePlayer(me).HandCard.Count);
            Assert.False(gui.mSeatsBottom.mAholdCard.IsShowState());
            Assert.Equal(13u, gui.mSeatsBottom.GetHandListCount());

            // 下家摸一张、打一张
            Post("MJ_RA", new MsgUserAction { id = pids[1], surplus_hand_num = 82, room_state = TMahJongState.EM_MAHJONG_STATE_INTER_ACTION });
            mClient.StepUntil(() => scene.CurrActionUser == pids[1]);
            Assert.True(gui.mSeatsRight.mAholdCard.IsShowState());
            Assert.Equal("82", gui.mToolslist.mSurplusLabelCount.text);
            Post("MJ_OC", new MsgOutCard { id = pids[1], card = 0x01, index = MahJongGlobal.AholdIndex });
            mClient.StepUntil(() => gui.mSeatsRight.GetRiverListCount() == 1);
            Assert.Equal(0x01u, gui.mSeatsRight.mRiverCardList[0].CardValue);
            Assert.False(gui.mSeatsRight.mAholdCard.IsShowState());
            Assert.Equal(13u, gui.mSeatsRight.GetHandListCount());

            // 本家可以碰：选择栏是“碰”和“过”，点碰
            Post("MJ_UP", new MsgUserPower { handle_card = 0x01, wik = 0x100 });
            mClient.StepUntil(() => gui.mUserChoice.gameObject.activeSelf && gui.mUserChoice.mChoiceGrid.transform.childCount == 2);
            gui.mUserChoice.mChoiceGrid.transform.GetChild(0).GetComponent<UserChoiceCell>().mUserChoiceTex.gameObject.SendMessage("OnClick");
            Assert.False(gui.mUserChoice.gameObject.activeSelf);

            // 服务器回碰牌：河里的 1 万拿走，碰的一组亮出来，手里 11 张，最后一张放在干牌上
            MsgWeaveCard touch = new MsgWeaveCard { hand_num = 11 };
            touch.carddata.Add(new MsgCardData { srcid = me, tarid = pids[1], card = 0x01, wik = 0x10 });
            touch.hand_card.AddRange(new uint[] { 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x11, 0x12, 0x13 });
            Post("MJ_TC", touch);
            mClient.StepUntil(() => scene.mFSM.State.State == TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD);
            Assert.Equal(0u, gui.mSeatsRight.GetRiverListCount());
            Assert.Equal(1u, gui.mSeatsBottom.GetWeaveListCount());
            Assert.Equal(0x01u, gui.mSeatsBottom.mTouchOrBar[0].mWeaveData.card);
            Assert.Equal(10u, gui.mSeatsBottom.GetHandListCount());
            Assert.True(gui.mSeatsBottom.mAholdCard.IsShowState());
            Assert.Equal(0x13u, gui.mSeatsBottom.mAholdCard.CardValue);

            // 结算：本家胡了，亮牌后打开结算界面；继续就回到等待，牌桌清空
            MsgShowDownCount showDown = new MsgShowDownCount { game_count = 0, room_state = TMahJongState.EM_MAHJONG_STATE_SHOW_WIN };
            for (int i = 0; i < pids.Length; i++)
            {
                MsgShowDown one = new MsgShowDown { roleid = pids[i], money = i == 0 ? 30 : -10 };
                one.hand_card.AddRange(new uint[] { 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28, 0x29, 0x31, 0x31, 0x31, 0x32 });
                showDown.showdown_list.Add(one);
            }
            Post("MJ_SD", showDown);
            mClient.StepUntil(() => UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI));
            Assert.Equal(4, ModuleManager.Instance.GetModule<ShowDownModule>().ShowDownlist.Count);
            // 亮的牌靠右摆：14 格放 13 张从第 1 格开始
            ShowDownCardGUI shown = gui.mSeatsTop.mShowDownCardList[gui.mSeatsTop.mShowDownCardList.Count - 13];
            Assert.Equal(MahJongCardConfig.Instance.GetMahJongTexture(0x21), shown.mHandZMSprite.spriteName);
            Assert.Equal(MahJongGlobal.MaxAlpha, shown.mHandZMSprite.alpha);
            mShowDownGUI result = UIManager.GetInstance().GetUI<mShowDownGUI>(EnumUIType.ShowDownGUI);
            Assert.True(result.mWinObj.activeSelf);
            result.mPlayingContinue.gameObject.SendMessage("OnClick");
            mClient.StepUntil(() => !UIManager.GetInstance().IsOPenState(EnumUIType.ShowDownGUI));
            Assert.Equal(TMahJongState.EM_MAHJONG_STATE_WAIT_START, scene.mFSM.State.State);
            mClient.Step(2);
            Assert.Equal(0u, gui.mSeatsBottom.GetRiverListCount());
            Assert.Equal(0u, gui.mSeatsBottom.GetWeaveListCount());
            Assert.Equal(0u, gui.mSeatsBottom.GetHandListCount());
        }
        finally
        {
            MessageController.Instance.RemoveNotification("MJ_ST_TO", onTouch);
            MessageController.Instance.RemoveNotification("MJ_DE_GBL", onOutCard);
            // 本家离开房间（服务器回 LR）就回大厅，别的测试从大厅开始
            Post("LR", new MsgInt { value = (long)ModuleManager.Instance.GetModule<PlayerData>().PID });
            mClient.StepUntil(() => (mClient.Hall = mClient.Find<HallGUI>()) != null);
        }
    }
}
