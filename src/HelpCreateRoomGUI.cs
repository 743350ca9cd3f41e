/*
 * Window with two tabs: rooms opened for others, held in RecordModule.TempRoomInfo, and history
 * records, held in RecordInfoList. Opening the window, switching tabs or pressing refresh sends a
 * request to RecordModule. The data comes back through "REFRESH_HELP_CREAT_ROOM" and
 * "REFRESH_RECORD_INFO" notifications, whose handlers resize the matching grid to the data count
 * and fill each row. The room flag decides which tab refresh and ChangeCellSelect act on.
 * ChangeCellSelect rebuilds the visible grid from entries whose type matches
 * RecordModule.RoomType.
 */
using System.Collections.Generic;
using UnityEngine;
using Common_DS.UI_DS;
using SolnoVia;
using MessageID;

/// <summary>
/// 帮开房
/// </summary>
public class HelpCreateRoomGUI : BaseUI {

    public UIScrollView mScrollView;
    public UIGrid mGridCell;
    public UIScrollView mScrollViewRecord;
    public UIGrid mGridRecordCell;
    public UIButton mButtonReturn;
    public UISprite mButtonClose;
    public GameObject mObjCell;
    public GameObject mObjRecordCell;
    public GameObject mButtonRefresh;
    public UILabel mLableTipsNone;
    public UIToggle mTogRoomInfo;
    public UIToggle mTogRecordInfo;
    public UIToggle mButtonBiJi;


    /// <summary>
    /// Source of both lists and the target of every request sent from this window.
    /// </summary>
    private RecordModule mRecordModule;


    private EnumGameHelpTab currentSelectType = EnumGameHelpTab.BiJi;
    /// <summary>
    /// True while the room tab is showing, which is the default on load, and false on the record
    /// tab.
    /// </summary>
    bool room = true;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.HelpCreateRoomGUI;
    }

    protected override void OnLoad()
    {
        mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonBiJi.gameObject, EnumButtonEvent.OnClick, EventHuangHuang, 0, 0);
        UIManager.SetButtonEventHandler(mButtonRefresh.gameObject, EnumButtonEvent.OnClick, EventRefresh, 0, 0);

        // 刷新房间信息
        MessageController.Instance.AddNotification("REFRESH_HELP_CREAT_ROOM", NoticeRefreshCell);
        MessageController.Instance.AddNotification("REFRESH_RECORD_INFO", NoticeRefreshRecordCell);

        UIManager.SetButtonEventHandler(mTogRoomInfo.gameObject, EnumButtonEvent.OnClick, EventRoomInfo, 0, 0);
        UIManager.SetButtonEventHandler(mTogRecordInfo.gameObject, EnumButtonEvent.OnClick, EventRecordInfo, 0, 0);

        // On load only the room list is requested, which matches the room tab being the default.
        RequestRecordInfo();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("REFRESH_HELP_CREAT_ROOM", NoticeRefreshCell);
        MessageController.Instance.RemoveNotification("REFRESH_RECORD_INFO", NoticeRefreshRecordCell);
        base.OnRelease();
    }

    // 请求房间信息
    private void RequestRecordInfo()
    {
        mRecordModule.SendRequestHelpCreateRoom();
        // The same notification, with content 5, follows every room list request.
        Notification notify1 = new Notification("ZHUAN_JU_HUA", this, 5);
        notify1.Send();
    }
    // 请求历史记录信息
    private void RequestRecordDataInfo()
    {
        // 请求战绩数据
        mRecordModule.SendRequestRecordInfo(true);
    }

    // 刷新房间信息
    private void EventRefresh(ButtonScript obj, object args, int param1, int param2)
    {
        // Refresh asks again only for the data of the tab that is showing.
        if (room == true)
            RequestRecordInfo();
        else
            RequestRecordDataInfo();
    }
    // 切换房间信息页面
    private void EventRoomInfo(ButtonScript obj, object args, int param1, int param2)
    {
        RequestRecordInfo();
        mScrollView.gameObject.SetActive(true);
        mScrollViewRecord.gameObject.SetActive(false);
        currentSelectType = EnumGameHelpTab.BiJi;
        // Switching tabs resets the BiJi toggle to unchecked.
        mButtonBiJi.value = false;
        room = true;
    }
    // 切换历史记录页面
    private void EventRecordInfo(ButtonScript obj, object args, int param1, int param2)
    {
        RequestRecordDataInfo();
        mScrollView.gameObject.SetActive(false);
        mScrollViewRecord.gameObject.SetActive(true);
        currentSelectType = EnumGameHelpTab.BiJi;
        mButtonBiJi.value = false;
        room = false;
    }
    // 刷新信息
    private void NoticeRefreshRecordCell(Notification notify)
    {
        // 刷新条目数量
        int countData = mRecordModule.RecordInfoList.Count;
        // Existing rows are counted so they can be reused rather than rebuilt. The empty-list tip
        // is shared with the room tab, so the handler that runs last decides whether it shows.
        int countUI = mGridRecordCell.GetChildList().Count;
        // 条目列表为空，显示提示
        if (countData <= 0)
            mLableTipsNone.gameObject.SetActive(true);
        else
            mLableTipsNone.gameObject.SetActive(false);
        // 条目数量不同的情况下
        if (countUI != countData)
        {
            // 显示时没有条目
            if (countUI < countData)
            {
                // Missing rows are cloned from the prefab. If AddChild returns null, the whole
                // refresh stops before any row is filled.
                for (; countUI < countData; countUI++)
                {
                    GameObject mCell = NGUITools.AddChild(mGridRecordCell.gameObject, mObjRecordCell);
                    if (null == mCell)
                    {
                        return;
                    }
                }
            }
            else
            {
                // Surplus rows are removed from the end. With 5 rows and 3 records, children 4 and
                // 3 are removed and countUI ends at 3.
                for (; countData < countUI; countUI--)
                {
                    GameObject mCell = mGridRecordCell.GetChild(countUI - 1).gameObject;
                    if (null == mCell)
                    {
                        return;
                    }
                    // Unity's Destroy takes effect at the end of the frame, so the row is moved
                    // out of this grid first. Otherwise it would still count as a child while the
                    // grid is filled and repositioned below.
                    mCell.transform.SetParent(mGridCell.transform);
                    Destroy(mCell);
                }
            }
        }
        // countUI now equals countData, so row i shows record i. The loop stops at the first row
        // that has no HallRecordCellGUI.
        for (int i = 0; i < countUI; i++)
        {
            GameObject mCell = mGridRecordCell.GetChild(i).gameObject;
            if (null == mCell)
            {
                return;
            }

            HallRecordCellGUI mCellGUI = mCell.GetComponent<HallRecordCellGUI>();
            if (null == mCellGUI)
            {
                return;
            }

            mCellGUI.ShowInfo(mRecordModule.RecordInfoList[i], null);
        }
        // The grid is laid out again, then the scroll view returns to its start position so the
        // list shows from the top.
        mGridRecordCell.Reposition();
        mScrollViewRecord.ResetPosition();
        // This runs only when currentSelectType is not BiJi, and every assignment in this class
        // sets BiJi.
        if (currentSelectType != EnumGameHelpTab.BiJi)
            ChangeCellSelect(currentSelectType, true);


    }
    // 通知 ：刷新房间条目
    private void NoticeRefreshCell(Notification notify)
    {
        // 刷新条目数量
        int countData = mRecordModule.TempRoomInfo.Count;
        // Same resize-and-fill steps as the record handler, applied to the room grid and
        // TempRoomInfo.
        int countUI = mGridCell.GetChildList().Count;
        // 条目列表为空，显示提示
        if (countData <= 0)
            mLableTipsNone.gameObject.SetActive(true);
        else
            mLableTipsNone.gameObject.SetActive(false);
        // 条目数量不同的情况下
        if (countUI != countData)
        {
            // 显示时没有条目
            if (countUI < countData)
            {
                for (; countUI < countData; countUI++)
                {
                    GameObject mCell = NGUITools.AddChild(mGridCell.gameObject, mObjCell);
                    if (null == mCell)
                    {
                        return;
                    }
                }
            }
            else
            {
                for (; countData < countUI; countUI--)
                {
                    GameObject mCell = mGridCell.GetChild(countUI - 1).gameObject;
                    if (null == mCell)
                    {
                        return;
                    }
                    // Moved out of the room grid before the deferred Destroy, as in the record
                    // handler.
                    mCell.transform.SetParent(mGridRecordCell.transform);
                    Destroy(mCell);
                }
            }
        }
        for (int i = 0; i < countUI; i++)
        {
            GameObject mCell = mGridCell.GetChild(i).gameObject;
            if (null == mCell)
            {
                return;
            }

            HelpCreatRoomCellGUI mCellGUI = mCell.GetComponent<HelpCreatRoomCellGUI>();
            if (null == mCellGUI)
            {
                return;
            }

            mCellGUI.ShowInfo(mRecordModule.TempRoomInfo[i]);
        }
        mGridCell.Reposition();
        mScrollView.ResetPosition();

        if (currentSelectType != EnumGameHelpTab.BiJi)
            ChangeCellSelect(currentSelectType, true);
    }


    private void EventHuangHuang(ButtonScript obj, object args, int param1, int param2)
    {
        ChangeCellSelect(EnumGameHelpTab.BiJi, false);
    }

    // 刷新时按照选中状态展示房间条目
    private void ChangeCellSelect(EnumGameHelpTab type, bool Refresh = false)
    {
        // Without Refresh, choosing the type that is already selected returns at once. Refresh
        // forces a rebuild.
        if (!Refresh && currentSelectType == type)
        {
            return;
        }
        currentSelectType = type;
        switch (type)
        {
            case EnumGameHelpTab.BiJi:
                // Only BiJi sets RoomType, so any other type keeps whatever RoomType already held.
                mRecordModule.RoomType = "RF_BJ";
                break;
        }
        // 筛选类型
        string selectType = string.Empty;
        // selectType stays empty unless RoomType is "RF_BJ", and then only entries with an empty
        // type match.
        if (mRecordModule.RoomType == "RF_BJ")
            selectType = "RF_BJ";
        // 筛选房间

        if (room)
        {
            int count = mRecordModule.TempRoomInfo.Count;
            List<MsgTempRoomInfo> filterData = new List<MsgTempRoomInfo>();

            // 筛选数据
            for (int i = 0; i < count; i++)
            {
                // The Contains check, which uses Equals, keeps the same entry from being added
                // twice.
                if (mRecordModule.TempRoomInfo[i].game_type == selectType &&
                    !filterData.Contains(mRecordModule.TempRoomInfo[i]))
                {
                    filterData.Add(mRecordModule.TempRoomInfo[i]);
                }

            }


            // 调整条目数量
            int countData = filterData.Count;
            int countUI = mGridCell.GetChildList().Count;
            // The room grid is resized to the filtered count, not the full list, so rows for other
            // types disappear.
            if (countUI < countData)
            {
                for (; countUI < countData; countUI++)
                {
                    GameObject mCell = NGUITools.AddChild(mGridCell.gameObject, mObjCell);
                    if (null == mCell)
                    {
                        return;
                    }
                }
            }
            else
            {
                for (; countData < countUI; countUI--)
                {
                    GameObject mCell = mGridCell.GetChild(countUI - 1).gameObject;
                    if (null == mCell)
                    {
                        return;
                    }
                    Destroy(mCell);
                }
            }
            // 刷新条目
            for (int i = 0; i < countUI; i++)
            {
                GameObject mCell = mGridCell.GetChild(i).gameObject;
                if (null == mCell)
                {
                    return;
                }

                HelpCreatRoomCellGUI mCellGUI = mCell.GetComponent<HelpCreatRoomCellGUI>();
                if (null == mCellGUI)
                {
                    return;
                }

                // i is below countUI, which now equals filterData.Count, so every row gets one
                // filtered entry.
                mCellGUI.ShowInfo(filterData[i]);
            }
            mGridCell.Reposition();
            mScrollView.ResetPosition();
        }
        else
        {
            // Record tab branch: the same filter applied to room_type, and the rows go into the
            // record grid.
            int count = mRecordModule.RecordInfoList.Count;
            List<MsgFightingRecord> filterData = new List<MsgFightingRecord>();

            // 筛选数据
            for (int i = 0; i < count; i++)
            {
                if (mRecordModule.RecordInfoList[i].room_type == selectType &&
                    !filterData.Contains(mRecordModule.RecordInfoList[i]))
                {
                    filterData.Add(mRecordModule.RecordInfoList[i]);
                }

            }

            // 调整条目数量
            int countData = filterData.Count;
            int countUI = mGridRecordCell.GetChildList().Count;
            if (countUI < countData)
            {
                for (; countUI < countData; countUI++)
                {
                    GameObject mCell = NGUITools.AddChild(mGridRecordCell.gameObject, mObjRecordCell);
                    if (null == mCell)
                    {
                        return;
                    }
                }
            }
            else
            {
                for (; countData < countUI; countUI--)
                {
                    GameObject mCell = mGridRecordCell.GetChild(countUI - 1).gameObject;
                    if (null == mCell)
                    {
                        return;
                    }
                    Destroy(mCell);
                }
            }
            // 刷新条目
            for (int i = 0; i < countUI; i++)
            {
                GameObject mCell = mGridRecordCell.GetChild(i).gameObject;
                if (null == mCell)
                {
                    return;
                }

                HallRecordCellGUI mCellGUI = mCell.GetComponent<HallRecordCellGUI>();
                if (null == mCellGUI)
                {
                    return;
                }

                mCellGUI.ShowInfo(filterData[i], null);
            }
            mGridRecordCell.Reposition();
            mScrollViewRecord.ResetPosition();
        }
    }

    private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.HelpCreateRoomGUI);
    }




}
