/*
 * Checks that a finished comparison room reaches the hall records, and that a room opened for
 * others is listed and can be dissolved. The first test drives a RawPlayer owner and this client
 * through one round. It then reads RecordModule's lists and JSON content and walks the record and
 * statistics screens. The second test uses the create-room screen, lets a RawPlayer guest join by
 * room number and dissolves the room from its list cell. Server replies are awaited with StepUntil
 * or WaitNotification, which advance client frames (and the RawPlayer, when passed) until the
 * expected state appears.
 */
using System.Collections;
using SolnoVia;
using UnityEngine;
using Xunit;

/// 战绩（打完的房间）和代开的房间
[Collection("Client")]
public class HallRecordTests
{
    private readonly ClientFixture mClient;

    public HallRecordTests(ClientFixture client)
    {
        mClient = client;
    }

    [Fact]
    public void FinishedRoomIsInTheRecordsWithItsScores()
    {
        ulong me = ModuleManager.Instance.GetModule<PlayerData>().PID;
        // roomId is declared outside the using block because the records are looked up after the
        // owner's connection has been disposed.
        ulong roomId;
        using (RawPlayer owner = new RawPlayer("rec-" + Guid.NewGuid().ToString("N")))
        {
            // 协议玩家建一个可弃牌的比鸡房，本客户端按房号进去
            roomId = owner.CreateBiJiRoom(mClient).room_id;
            ModuleManager.Instance.GetModule<PrivateRoomModule>().JoinPrivateRoom((int)roomId);
            // Passing owner lets StepUntil poll the owner's connection too; the join has succeeded
            // once the owner's room snapshot lists two players.
            mClient.StepUntil(owner, () => owner.Room.player_list.Count == 2);

            // 房主开局；理牌时本客户端弃牌，房主按发的顺序交三道
            owner.Send("CC_SR", null);
            mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_LockCard);
            ModuleManager.Instance.GetModule<BiJiModule>().SendGiveUpCard();
            // The owner's own entry in its room snapshot supplies its dealt hand; the GetRange
            // calls below need at least nine cards, split in dealt order into three rows of three.
            List<MsgCCCardInfo> hand = owner.Room.player_list.Find(p => p.player_base.pid == owner.Pid).card_info;
            MsgCCClientCardData rows = new MsgCCClientCardData();
            rows.front_card.AddRange(hand.GetRange(0, 3));
            rows.middle_card.AddRange(hand.GetRange(3, 3));
            rows.back_card.AddRange(hand.GetRange(6, 3));
            owner.Send("CC_SC", rows);
            mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_ShowDown);

            // 打完一局就解散：两人都同意
            owner.Send("CC_RE", new MsgBool { val = true });
            ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>().SendRequestRelieveRoom(true);
            // The room reaches Room_RelieveRoom only after both sides agree; only then is the
            // finished room expected in the records.
            mClient.StepUntil(owner, () => owner.Room.room_state == TCCRoomState.Room_RelieveRoom);
        }

        // 大厅的战绩：这个房间，弃牌的本家三道各输 1 分
        RecordModule record = ModuleManager.Instance.GetModule<RecordModule>();
        // WaitNotification sends the request and steps until REFRESH_RECORD_INFO fires, so
        // RecordInfoList is filled before it is searched.
        mClient.WaitNotification("REFRESH_RECORD_INFO", () => record.SendRequestRecordInfo());
        MsgFightingRecord row = record.RecordInfoList.Find(r => r.room_id == roomId);
        Assert.NotNull(row);
        Assert.Equal("RF_BJ", row.room_type);
        // The row's content is a JSON object whose "info" array holds one entry per player, hence
        // the count of 2.
        ArrayList info = (ArrayList)((Hashtable)MiniJSON.jsonDecode(row.content))["info"];
        Assert.Equal(2, info.Count);
        // Ids are compared as strings, so the match does not depend on which numeric type the
        // decoder produced for "id".
        Hashtable mine = (Hashtable)info.ToArray().First(p => ((Hashtable)p)["id"].ToString() == me.ToString());
        Assert.Equal(-3, int.Parse(mine["score"].ToString()));
        Assert.Equal("1080", mine["type"].ToString());

        // 房间详情：打过的每一局一个节点
        mClient.WaitNotification("REFRESH_RECORD_ROOM_INFO", () => record.SendRecordNodeInfo(row.record_id));
        // One round was played, so exactly one node is expected.
        Assert.Single(record.RecordNodeInfoList);

        // 最后的结算界面点离开，回大厅
        BiJiPrivateShowDownGUI final = null;
        mClient.StepUntil(() => (final = mClient.Find<BiJiPrivateShowDownGUI>()) != null);
        final.mButtonLeaveRoom.gameObject.SendMessage("OnClick");
        mClient.WaitHall();

        // 大厅的战绩界面：勾上这一行，统计出本家的总分
        mClient.Hall.mButtonRecord.gameObject.SendMessage("OnClick");
        HallRecordGUI records = UIManager.GetInstance().GetUI<HallRecordGUI>(EnumUIType.HallRecordGUI);
        HallRecordCellGUI cell = null;
        // Room numbers are shown padded to six digits (room 4321 shows as "004321"); the loop
        // waits until the grid has built the cell for this room.
        mClient.StepUntil(() => (cell = records.mGridCell.GetComponentsInChildren<HallRecordCellGUI>().FirstOrDefault(c => c.mLabelRoomID.text == roomId.ToString().PadLeft(6, '0'))) != null);
        mClient.Step();
        cell.mTogSelect.gameObject.SendMessage("OnClick");
        records.mButtonSure.SendMessage("OnClick");
        HallStatistics statistics = UIManager.GetInstance().GetUI<HallStatistics>(EnumUIType.HallStatistics);
        // The statistics over the single ticked row equal that room's own score, the same -3 found
        // in the record content.
        Assert.Equal("-3", statistics.mLableFenShu.text);
        statistics.mButtonReturn.gameObject.SendMessage("OnClick");
        records.mButtonReturn.gameObject.SendMessage("OnClick");
    }

    [Fact]
    public void RoomOpenedForOthersIsListedAndDissolved()
    {
        // 建房界面：选代开，点代开建房，再点已开看列表
        UIManager.GetInstance().OpenUI(EnumUIType.CreateBiJiPrivateRoomGUI);
        // The create screen is opened directly rather than through a hall button.
        CreatBiJiPrivateRoomCompoment create = UIManager.GetInstance().GetUI<CreatBiJiPrivateRoomCompoment>(EnumUIType.CreateBiJiPrivateRoomGUI);
        create.mTogHelpOpen.gameObject.SendMessage("OnClick");
        create.mButtonDaiKai.gameObject.SendMessage("OnClick");
        mClient.Step(10);
        RecordModule record = ModuleManager.Instance.GetModule<RecordModule>();
        // Clicking the opened-rooms button opens HelpCreateRoomGUI and requests TempRoomInfo; the
        // wait ends when the list refresh arrives.
        mClient.WaitNotification("REFRESH_HELP_CREAT_ROOM", () => create.mButtonYiKai.gameObject.SendMessage("OnClick"));
        HelpCreateRoomGUI list = UIManager.GetInstance().GetUI<HelpCreateRoomGUI>(EnumUIType.HelpCreateRoomGUI);
        // Index 0 assumes the room just opened is the first entry; no player has entered it yet.
        MsgTempRoomInfo room = record.TempRoomInfo[0];
        Assert.Equal("RF_BJ", room.game_type);
        Assert.Empty(room.player_info);

        // 有人按房号进来，刷新后格子里是他的名字
        using (RawPlayer guest = new RawPlayer("guest-" + Guid.NewGuid().ToString("N")))
        {
            // The guest needs its pid from login before it can enter a room.
            mClient.StepUntil(guest, () => guest.Pid != 0);
            guest.Send("EPR", new MsgEnterPrivateRoom { room_id = (ulong)room.room_id, app_name = "HY_BJ" });
            mClient.StepUntil(guest, () => guest.Room != null);
            mClient.WaitNotification("REFRESH_HELP_CREAT_ROOM", () => list.mButtonRefresh.SendMessage("OnClick"));
            // The cell is picked by the room's position in TempRoomInfo, which relies on the grid
            // keeping the same order as that list.
            HelpCreatRoomCellGUI cell = list.mGridCell.GetChild(record.TempRoomInfo.FindIndex(r => r.room_id == room.room_id)).GetComponent<HelpCreatRoomCellGUI>();
            Assert.Equal(room.room_id.ToString().PadLeft(6, '0'), cell.mLabelRoomID.text);
            Assert.Equal("玩家" + guest.Pid, cell.peopleList[0].mLableName.text);

            // 解散：他回大厅，列表里没有这个房间了
            mClient.WaitNotification("REFRESH_HELP_CREAT_ROOM", () => cell.mButtonDissRoom.gameObject.SendMessage("OnClick"));
            // The guest counts as sent back once its own pid shows up among the pids it saw leave.
            mClient.StepUntil(guest, () => guest.LeftPids.Contains(guest.Pid));
            Assert.DoesNotContain(record.TempRoomInfo, r => r.room_id == room.room_id);
        }
        // Both screens are closed so the next test starts from the hall.
        list.mButtonReturn.gameObject.SendMessage("OnClick");
        UIManager.GetInstance().CloseUI(EnumUIType.CreateBiJiPrivateRoomGUI);
    }
}
