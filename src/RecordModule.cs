/*
 * Caches the player's fight records, the list of rooms opened for others, and the node details of
 * one record, each filled from a server reply. Each request method clears its cache after sending.
 * The matching callback registered in OnLoad appends the reply, sorts fight records and temp rooms
 * newest first, and raises a refresh notification. The lists are handed out by reference, so the
 * UI reads the same objects this module clears and refills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Net;
using System;
using SolnoVia;

/// <summary>
/// 游戏记录模块
/// </summary>
public class RecordModule : BaseObject
{
    public RecordModule()
    {
        AutoRegisterToModuleManager = true;
    }


    private List<MsgFightingRecord> mRecordInfoList = new List<MsgFightingRecord>();
    /// <summary>
    /// 战绩信息记录
    /// </summary>
    public List<MsgFightingRecord> RecordInfoList
    {
        get
        {
            return mRecordInfoList;
        }
    }

    List<MsgTempRoomInfo> mTempRoomInfo = new List<MsgTempRoomInfo>();
    /// <summary>
    /// 代开房间信息
    /// </summary>
    public List<MsgTempRoomInfo> TempRoomInfo
    {
        get
        {
            return mTempRoomInfo;
        }
    }

    /// <summary>
    /// 节点信息记录
    /// </summary>
    private List<MsgRecordInfoNode> mRecordNodeInfoList = new List<MsgRecordInfoNode>();

    public List<MsgRecordInfoNode> RecordNodeInfoList
    {
        get
        {
            return mRecordNodeInfoList;
        }
    }
    /// <summary>
    /// 房间信息记录显示
    /// </summary>
    List<HallRecordCellGUI> mRecordCellInfoList = new List<HallRecordCellGUI>();

    /// <summary>
    ///  房间信息记录显示
    /// </summary>
    public List<HallRecordCellGUI> RecordCellInfoList
    {
        get
        {
            return mRecordCellInfoList;
        }
    }

    /// <summary>
    /// Only read and written through CurretnSelectRecord; this module never assigns it itself.
    /// </summary>
    HallRecordCellGUI mCurrentSelectRecord;

    public HallRecordCellGUI CurretnSelectRecord
    {
        get
        {
            return mCurrentSelectRecord;
        }
        set
        {
            mCurrentSelectRecord = value;
        }
    }

    string roomType;
    /// <summary>
    /// 游戏相关
    /// </summary>
    public string RoomType
    {
        get
        {
            return roomType;
        }
        set
        {
            roomType = value;
        }
    }

    protected override void OnLoad()
    {

        NetManager.GetInstance().AddCallback("SFR", RevcRecordInfo);
        //代开房间信息
        NetManager.GetInstance().AddCallback("GKPI", RevcHelpCreatRoom);
        NetManager.GetInstance().AddCallback("SFR_INFO", RevcRecordNodeList);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// 请求战绩信息
    /// </summary>
    public void SendRequestRecordInfo()
    {
        // Sends a MsgInt left at its default value; the overload taking a bool sends value 1
        // instead.
        MsgInt msg = new MsgInt();
        NetManager.GetInstance().SendMsgToServer("SFR", msg);
        ClearRecordCache();
    }

    /// <summary>
    /// 发送查询记录的数据
    /// </summary>
    /// <param name="RecordID">当前记录编号</param>
    /// <param name="NodeID">节点编号</param>
    public void SendRecordNodeInfo(ulong RecordID, uint NodeID = 0)
    {
        MsgUpdateValue msg = new MsgUpdateValue();
        msg.id = RecordID;
        // NodeID defaults to 0 and travels in ext32_0 as an int.
        msg.ext32_0 = (int)NodeID;
        NetManager.GetInstance().SendMsgToServer("SFR_INFO", msg);
        // Cleared after the request goes out, because RevcRecordNodeList only appends; without
        // this clear, replies would accumulate.
        mRecordNodeInfoList.Clear();
    }

    void RevcRecordNodeList(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgRecordInfoList curData = Game.Serial.Deserialize(stream, null, typeof(MsgRecordInfoList)) as MsgRecordInfoList;
        // Appends rather than replaces, relying on SendRecordNodeInfo having cleared the list
        // beforehand.
        mRecordNodeInfoList.AddRange(curData.record_info_list);
        Notification not = new Notification("REFRESH_RECORD_ROOM_INFO", this, null);
        not.Send();
    }

    /// <summary>
    /// 请求战绩信息回调
    /// </summary>
    /// <param name="msg"></param>
    void RevcRecordInfo(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgFightingRecordCount curData = Game.Serial.Deserialize(stream, null, typeof(MsgFightingRecordCount)) as MsgFightingRecordCount;
        mRecordInfoList.AddRange(curData.recordlist);

        // Descending by time, so times 100, 300 and 200 become 300, 200 and 100.
        mRecordInfoList.Sort(delegate (MsgFightingRecord s1, MsgFightingRecord s2)
        {
            return s2.time.CompareTo(s1.time);
        });

        Notification not = new Notification("REFRESH_RECORD_INFO", this, null);
        not.Send();
    }

    void ClearRecordCache()
    {
        mRecordInfoList.Clear();
    }

    /// <summary>
    /// 代开解散缓存
    /// </summary>
    void ClearDaiKaiCache()
    {
        mTempRoomInfo.Clear();
    }

    /// <summary>
    /// 请求代开房间信息
    /// </summary>
    public void SendRequestHelpCreateRoom()
    {
        MsgInt msg = new MsgInt();
        // The GKPI request is a MsgInt whose value is 2; the temp-room cache is emptied so the
        // reply starts a fresh list.
        msg.value = 0x2;
        NetManager.GetInstance().SendMsgToServer("GKPI", msg);
        ClearDaiKaiCache();
    }

    public void SendDissHelpRoom(long roomid)
    {
        MsgInt msg = new MsgInt();
        msg.value = roomid;
        // After the "RSD" request, the temp-room cache is emptied; only a later GKPI reply refills
        // it.
        NetManager.GetInstance().SendMsgToServer("RSD", msg);
        ClearDaiKaiCache();
    }

    /// <summary>
    /// 请求战绩信息
    /// </summary>
    public void SendRequestRecordInfo(bool dakai)
    {
        MsgInt msg = new MsgInt();
        msg.value = 0x1;
        NetManager.GetInstance().SendMsgToServer("SFR", msg);
        ClearRecordCache();
    }

    /// <summary>
    /// 代开房间信息回调
    /// </summary>
    /// <param name="msg"></param>
    void RevcHelpCreatRoom(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgTempList curData = Game.Serial.Deserialize(stream, null, typeof(MsgTempList)) as MsgTempList;
        mTempRoomInfo.AddRange(curData.info);

        // Newest game_time first, the same descending order used for fight records.
        mTempRoomInfo.Sort(delegate (MsgTempRoomInfo s1, MsgTempRoomInfo s2)
        {
            return s2.game_time.CompareTo(s1.game_time);
        });

        Notification not = new Notification("REFRESH_HELP_CREAT_ROOM", this, null);
        not.Send();
        // This callback also closes the ChrysanthemumGUI, which the other callbacks here do not.
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
    }
}
