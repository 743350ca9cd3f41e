// Stand-in for the game server: records of finished private rooms (SFR, SFR_INFO) and the rooms opened for others (GKPI list, RSD dissolve).
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using SolnoVia;

namespace GameServer
{
    public static class Record
    {
        static readonly JsonSerializerOptions mJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Register()
        {
            Server.Commands["SFR"] = RevcRecord;
            Server.Commands["SFR_INFO"] = RevcRecordInfo;
            Server.Commands["GKPI"] = RevcHelpRooms;
            Server.Commands["RSD"] = RevcDissolveHelpRoom;
        }

        // C→S SFR MsgInt{0 大厅：打过的房间；1 代开界面：自己代开的房间}，S→C SFR MsgFightingRecordCount
        // 战绩就是 Room.Finished 里的房间，record_id = 在里面的序号 + 1
        static void RevcRecord(Session session, byte[] body)
        {
            bool helpOpen = Session.Read<MsgInt>(body).value == 1;
            MsgFightingRecordCount msg = new MsgFightingRecordCount();
            for (int i = 0; i < Room.Finished.Count; i++)
            {
                Room room = Room.Finished[i];
                if (helpOpen ? room.IsHelpOpen && room.mOwner == session.mAccount : room.mPlayers.Contains(session.mAccount))
                {
                    msg.recordlist.Add(ToRecord(room, i + 1));
                }
            }
            session.Send("SFR", msg);
        }

        // content：{"info":[{"name","id","score","type"}]}，type 是 consume_id（客户端用它查局数）
        static MsgFightingRecord ToRecord(Room room, int recordId)
        {
            MsgFightingRecord record = new MsgFightingRecord();
            record.record_id = (ulong)recordId;
            record.room_id = room.mRoomId;
            record.room_type = room.mRoomType;
            record.time = room.mEndTime;
            List<Dictionary<string, object>> info = room.mPlayers.Select(a => new Dictionary<string, object>
            {
                { "name", a.mName }, { "id", a.mPid.ToString() }, { "score", room.mScores[a.mPid] }, { "type", room.mOptions.consume_id.ToString() },
            }).ToList();
            record.content = JsonSerializer.Serialize(new Dictionary<string, object> { { "info", info } }, mJson);
            return record;
        }

        // C→S SFR_INFO MsgUpdateValue{id = record_id}，S→C SFR_INFO MsgRecordInfoList：打过的每一局一个节点
        static void RevcRecordInfo(Session session, byte[] body)
        {
            ulong recordId = Session.Read<MsgUpdateValue>(body).id;
            MsgRecordInfoList msg = new MsgRecordInfoList();
            if (recordId >= 1 && recordId <= (ulong)Room.Finished.Count)
            {
                Room room = Room.Finished[(int)recordId - 1];
                for (uint i = 0; i < room.mPlayedCount; i++)
                {
                    msg.record_info_list.Add(new MsgRecordInfoNode());
                }
            }
            session.Send("SFR_INFO", msg);
        }

        // C→S GKPI MsgInt{2}，S→C GKPI MsgTempList：自己代开、还没关的房间
        static void RevcHelpRooms(Session session, byte[] body)
        {
            SendHelpRooms(session);
        }

        static void SendHelpRooms(Session session)
        {
            MsgTempList msg = new MsgTempList();
            foreach (Room room in Room.Rooms.Values)
            {
                if (!room.IsHelpOpen || room.mOwner != session.mAccount)
                {
                    continue;
                }
                MsgTempRoomInfo info = new MsgTempRoomInfo();
                info.room_id = (long)room.mRoomId;
                info.game_type = room.mRoomType;
                info.consume_id = room.mOptions.consume_id;
                info.game_count = room.mPlayedCount;
                info.game_time = room.mCreateTime;
                info.other_info_kind.AddRange(room.mOptions.other_info_kind);
                foreach (Account a in room.mPlayers)
                {
                    info.player_info.Add(new MsgTempRoomPlayer { id = a.mPid, name = a.mName, usename = a.mAccountId });
                }
                msg.info.Add(info);
            }
            session.Send("GKPI", msg);
        }

        // C→S RSD MsgInt{房号}：解散自己代开、还没开局的房间，坐着的人回大厅（LR）；再回 GKPI 列表
        static void RevcDissolveHelpRoom(Session session, byte[] body)
        {
            Room room;
            if (Room.Rooms.TryGetValue((ulong)Session.Read<MsgInt>(body).value, out room)
                && room.IsHelpOpen && room.mOwner == session.mAccount && !room.mGame.Started(room))
            {
                foreach (Account a in room.mPlayers)
                {
                    Room.Send(a, "LR", new MsgInt { value = (long)a.mPid });
                }
                room.Close();
            }
            SendHelpRooms(session);
        }
    }
}
