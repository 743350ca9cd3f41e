/*
 * Drives a room-creation panel for a card game. Each toggle and button click writes one setting
 * into the shared BiJiPrivateRoomModule, and the create buttons then ask that module to create the
 * room. On load it wires all click handlers, resets the module, builds one grid cell per cost
 * entry for the module's RoomType, shows the backpack count of one item, and restores saved
 * choices from CreatRoomModule onto both toggles and module. The cell list built by
 * InitCreateRoomGUI is read by the restore step, the cost refreshes and the open-mode switch, so
 * those must run after it. SelfOpen chooses between two cell displays and two button sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreatBiJiPrivateRoomCompoment : BaseUI
{
    /// <summary>
    /// Player count shown in mLabelPeople; the add and minus handlers keep it within 2 to 5.
    /// </summary>
    public int mPeople = 2;
    public GameObject mSpriteInningNumberObj;

    public UIButton mButtonCreateRoom;
    public UIGrid mInningGrid;
    public UIButton mButtonClose;
    public UIToggle mTogAA;
    public UIToggle mTogFZ;
    public UIToggle mTogDayingjia;
    public UIToggle mTogWithOutKing;
    public UIToggle mTogWithKing;
    public UIToggle mTogDrop;
    public UIToggle mTogNoDrop;
    public UIToggle mOneMultiple;
    public UIToggle mTwoMultiple;
    public UIButton mBottonAdd;
    public UIButton mBottonMinus;
    public UILabel mLabelPeople;
    public UIToggle mTogOrder;
    public UIToggle mTogNoOrder;
    public UIToggle mShunqing;
    public UIToggle mSanqing;
    public UIToggle mTogIP;
    public UIToggle mTogNoTime;
    public UIToggle mTogTimeone;
    public UIToggle mTogTimetwo;
    public UILabel mLabelCard;

    private BiJiPrivateRoomModule mPrivateRoomModule;

    public UIButton mButtonDaiKai;
    public UIButton mButtonYiKai;
    public UIToggle mTogSelfOpen;
    public UIToggle mTogHelpOpen;
    string child = "LabelJinYuanZi";
    Dictionary<int, UIToggle> beishuDic = new Dictionary<int, UIToggle>();

    /// <summary>
    /// Cells collected by InitCreateRoomGUI in grid order; cleared and refilled on each rebuild,
    /// then read by the restore, cost-refresh and open-mode code.
    /// </summary>
    private List<BiJiJushuCell> mCreateInningCellGUI = new List<BiJiJushuCell>();

    public override EnumUIType GetUIType()
    {
        return EnumUIType.CreateBiJiPrivateRoomGUI;
    }
    protected override void OnLoad()
    {
        // The create button and, further down, the DaiKai button both route to EventCreateRoom,
        // which reads the settings from the module whichever button fired.
        UIManager.SetButtonEventHandler(mButtonCreateRoom.gameObject, EnumButtonEvent.OnClick, EventCreateRoom, 0, 0);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, EventClose, 0, 0);
        UIManager.SetButtonEventHandler(mTogAA.gameObject, EnumButtonEvent.OnClick, EventAAPay, 0, 0);
        UIManager.SetButtonEventHandler(mTogFZ.gameObject, EnumButtonEvent.OnClick, EventSelfPay, 0, 0);
        UIManager.SetButtonEventHandler(mTogDayingjia.gameObject, EnumButtonEvent.OnClick, EventDaYingJiaPay, 0, 0);
        UIManager.SetButtonEventHandler(mTogWithOutKing.gameObject, EnumButtonEvent.OnClick, EventWithOutKing, 0, 0);
        UIManager.SetButtonEventHandler(mTogWithKing.gameObject, EnumButtonEvent.OnClick, EventWithKing, 0, 0);
        UIManager.SetButtonEventHandler(mTogDrop.gameObject, EnumButtonEvent.OnClick, EventDrop, 0, 0);
        UIManager.SetButtonEventHandler(mTogNoDrop.gameObject, EnumButtonEvent.OnClick, EventNoDrop, 0, 0);
        UIManager.SetButtonEventHandler(mOneMultiple.gameObject, EnumButtonEvent.OnClick, EventOneMultiple, 0, 0);
        UIManager.SetButtonEventHandler(mTwoMultiple.gameObject, EnumButtonEvent.OnClick, EventTwoMultiple, 0, 0);
        UIManager.SetButtonEventHandler(mBottonAdd.gameObject, EnumButtonEvent.OnClick, EventAddPeople, 0, 0);
        UIManager.SetButtonEventHandler(mBottonMinus.gameObject, EnumButtonEvent.OnClick, EventMinusPeople, 0, 0);
        UIManager.SetButtonEventHandler(mTogOrder.gameObject, EnumButtonEvent.OnClick, EventOrder, 0, 0);
        UIManager.SetButtonEventHandler(mTogNoOrder.gameObject, EnumButtonEvent.OnClick, EventNoOrder, 0, 0);
        UIManager.SetButtonEventHandler(mShunqing.gameObject, EnumButtonEvent.OnClick, EventShunQing, 0, 0);
        UIManager.SetButtonEventHandler(mSanqing.gameObject, EnumButtonEvent.OnClick, EventSanQing, 0, 0);
        UIManager.SetButtonEventHandler(mTogIP.gameObject, EnumButtonEvent.OnClick, EventIP, 0, 0);
        UIManager.SetButtonEventHandler(mTogNoTime.gameObject, EnumButtonEvent.OnClick, EventNoTime, 0, 0);
        UIManager.SetButtonEventHandler(mTogTimeone.gameObject, EnumButtonEvent.OnClick, EventTimeOne, 0, 0);
        UIManager.SetButtonEventHandler(mTogTimetwo.gameObject, EnumButtonEvent.OnClick, EventTimeTwo, 0, 0);

        UIManager.SetButtonEventHandler(mButtonDaiKai.gameObject, EnumButtonEvent.OnClick, EventCreateRoom, 0, 0);
        UIManager.SetButtonEventHandler(mButtonYiKai.gameObject, EnumButtonEvent.OnClick, EventYiKai, 0, 0);
        UIManager.SetButtonEventHandler(mTogSelfOpen.gameObject, EnumButtonEvent.OnClick, EventSelfOpen, 0, 0);
        UIManager.SetButtonEventHandler(mTogHelpOpen.gameObject, EnumButtonEvent.OnClick, EventHelpOpen, 0, 0);
        // Subscribed here and removed in OnRelease, so cells re-render on "RS" only while this
        // panel is loaded.
        MessageController.Instance.AddNotification("RS", NotificationRefreshSex);

        // Order matters: Init resets the module, InitCreateRoomGUI fills mCreateInningCellGUI and
        // picks the first ConsumeID, and InitDBCreatRoomData then overrides that choice from saved
        // data, which needs the filled cell list.
        mPrivateRoomModule = ModuleManager.Instance.GetModule<BiJiPrivateRoomModule>();
        mPrivateRoomModule.AAPay = true;
        Init();
        InitCreateRoomGUI();
        RefreshCard();
        InitDBCreatRoomData();
    }
    /// <summary>
    /// Reads the backpack count for item id 5009001 and writes it as text into mLabelCard.
    /// </summary>
    public void RefreshCard()
    {
        BackPackModule mod = ModuleManager.Instance.GetModule<BackPackModule>();
        int num = mod.GetItemCount(5009001);
        mLabelCard.text = num.ToString();
    }
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("RS", NotificationRefreshSex);
    }
    /// <summary>
    /// Re-renders every cell in the form matching SelfOpen: AA-aware costs when opening for
    /// oneself, the DaiKai display otherwise.
    /// </summary>
    private void NotificationRefreshSex(Notification notify)
    {
        if (mPrivateRoomModule.SelfOpen)
        {
            RefreshCellGUI();
        }
        else
        {
            RefreshCellDaiKaiGUI();
        }
    }
    public void Init()
    {
        mPrivateRoomModule.ResetData();
        mPrivateRoomModule.SelfOpen = true;
    }
    /// <summary>
    /// Copies saved choices from CreatRoomModule onto toggles and the module. Integer options other
    /// than 1 or 2 match no branch, leaving both toggle and module field unchanged. The try/catch
    /// only logs, so an exception partway leaves earlier options applied and later ones at their
    /// previous values.
    /// </summary>
    public void InitDBCreatRoomData()
    {
        mPrivateRoomModule.SelfOpen = true;
        CreatRoomModule module = ModuleManager.Instance.GetModule<CreatRoomModule>();
        try
        {
            if (module.AAPay == true)
            {
                mTogAA.Set(true);
                mTogFZ.Set(false);
                mPrivateRoomModule.AAPay = true;
            }
            else
            {
                mTogAA.Set(false);
                mTogFZ.Set(true);
                mPrivateRoomModule.AAPay = false;
            }
            // Refreshed right after AAPay changes so the shown cost follows the restored payment
            // mode.
            RefreshCellGUI();

            // ConsumeID is set here and used by the loop at the end, which toggles on the cell
            // whose data id equals it; if none matches, every cell is toggled off.
            mPrivateRoomModule.ConsumeID = module.ConsumID;
            if (module.GameType == 1)
            {
                mTogWithOutKing.Set(true);
                mTogWithKing.Set(false);
                mPrivateRoomModule.Rule = 1;
            }
            else if (module.GameType == 2)
            {
                mTogWithKing.Set(true);
                mTogWithOutKing.Set(false);
                mPrivateRoomModule.Rule = 2;
            }

            if (module.QiPai == 1)
            {
                mTogDrop.Set(true);
                mTogNoDrop.Set(false);
                mPrivateRoomModule.QiPai = 1;
            }
            else if (module.QiPai == 2)
            {
                mTogDrop.Set(false);
                mTogNoDrop.Set(true);
                mPrivateRoomModule.QiPai = 2;
            }

            if (module.Multiple == 1)
            {
                mOneMultiple.Set(true);
                mTwoMultiple.Set(false);
                mPrivateRoomModule.Multiple = 1;
            }
            else if (module.Multiple == 2)
            {
                mOneMultiple.Set(false);
                mTwoMultiple.Set(true);
                mPrivateRoomModule.Multiple = 2;
            }

            if (module.PaiXu == 1)
            {
                mTogOrder.Set(true);
                mTogNoOrder.Set(false);
                mPrivateRoomModule.SpecialWanfa = 1;
            }
            else if (module.PaiXu == 2)
            {
                mTogOrder.Set(false);
                mTogNoOrder.Set(true);
                mPrivateRoomModule.SpecialWanfa = 2;
            }
            if (module.ShunQing == true)
            {
                mShunqing.Set(true);
                mPrivateRoomModule.Shunqing = true;
            }
            else
            {
                mShunqing.Set(false);
                mPrivateRoomModule.Shunqing = false;
            }
            if (module.SanQing == true)
            {
                mSanqing.Set(true);
                mPrivateRoomModule.Sanqing = true;
            }
            else
            {
                mSanqing.Set(false);
                mPrivateRoomModule.Sanqing = false;
            }

            if (module.IPControl == true)
            {
                mTogIP.Set(true);
                mPrivateRoomModule.IpControl = true;
            }
            else
            {
                mTogIP.Set(false);
                mPrivateRoomModule.IpControl = false;
            }
            // Only 2 and 3 drive toggles here; for 1 or any other value the time toggles keep
            // their state, while SetTime below is copied for every value.
            if (module.SetTime == 2)
            {
                mTogTimeone.Set(true);
                mTogTimetwo.Set(false);
            }
            else if (module.SetTime == 3)
            {
                mTogTimeone.Set(false);
                mTogTimetwo.Set(true);
            }
            mPrivateRoomModule.SetTime = module.SetTime;
            for (int i = 0; i < mCreateInningCellGUI.Count; i++)
            {
                if (mCreateInningCellGUI[i].mCreateRoomData.id == mPrivateRoomModule.ConsumeID)
                {
                    mCreateInningCellGUI[i].GetComponent<UIToggle>().Set(true);
                }
                else
                {
                    mCreateInningCellGUI[i].GetComponent<UIToggle>().Set(false);
                }
            }
        }
        catch (Exception ex)
        {
            GameDebug.Log(ex.Message);
        }
    }
    /// <summary>
    /// Syncs AAPay from the AA toggle's current value, then lets the module build the request from
    /// everything the other handlers stored.
    /// </summary>
    private void EventCreateRoom(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.AAPay = mTogAA.value;

        mPrivateRoomModule.RunFast_CreateRoom();
    }
    /// <summary>
    /// param1 carries the cell's CreateRoomData id, bound in InitCreateRoomGUI. After storing it,
    /// each grid child recolors its text; the method returns at the first child without a
    /// BiJiJushuCell, so later children are not recolored.
    /// </summary>
    private void EventSelectInningNumber(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.ConsumeID = param1;
        int childCount = mInningGrid.GetChildList().Count;
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = mInningGrid.GetChild(i).gameObject;
            if (null == child)
            {
                return;
            }
            BiJiJushuCell cell = child.GetComponent<BiJiJushuCell>();
            if (null == cell)
            {
                return;
            }
            cell.SetTextColor();
        }
    }
    /// <summary>
    /// Rebuilds the cost grid for the current RoomType. Children are only added, never removed:
    /// with 3 existing children and 5 entries, 2 are instantiated from mSpriteInningNumberObj; with
    /// 5 children and 3 entries, the extra 2 stay in the grid, unbound and out of the list.
    /// </summary>
    public void InitCreateRoomGUI()
    {
        mCreateInningCellGUI.Clear();
        List<CreateRoomData> lstData = GameCreateRoomCost.Instance.GetCreateRoomData(mPrivateRoomModule.RoomType);
        // A null or empty list returns before anything else changes, keeping the old ConsumeID and
        // leaving the just-cleared cell list empty.
        if (null == lstData || 0 >= lstData.Count)
        {
            return;
        }
        // Defaults the selection to the first entry, so each rebuild, such as after a player-count
        // change, discards an earlier choice.
        mPrivateRoomModule.ConsumeID = lstData[0].id;

        for (int i = mInningGrid.transform.childCount; i < lstData.Count; i++)
        {
            NGUITools.AddChild(mInningGrid.gameObject, mSpriteInningNumberObj.gameObject);
        }

        for (int i = 0; i < lstData.Count; i++)
        {
            BiJiJushuCell cell = mInningGrid.transform.GetChild(i).GetComponent<BiJiJushuCell>();
            if (null == cell)
            {
                continue;
            }
            mCreateInningCellGUI.Add(cell);
            cell.RefreshGUI(lstData[i]);
            // Binds the entry's id and item id as param1 and param2 of the click handler.
            UIManager.SetButtonEventHandler(cell.gameObject, EnumButtonEvent.OnClick, EventSelectInningNumber, lstData[i].id, lstData[i].item_id);
            if (lstData[i].id != mPrivateRoomModule.ConsumeID)
            {
                continue;
            }
            // Only the cell matching the default ConsumeID is toggled on here; the others keep
            // their current toggle state.
            cell.GetComponent<UIToggle>().value = true;
            cell.SetTextColor();
        }

        // Lays out the grid again so any newly added children are positioned.
        mInningGrid.Reposition();

        if (lstData.Count == 0)
        {
            return;
        }
        // Applies the current AAPay to the cost display of the new cells.
        RefreshCellGUI();
    }
    private void EventClose(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.CreateBiJiPrivateRoomGUI);
    }
    private void EventSelfPay(ButtonScript obj, object args, int param1, int param2)
    {
        // Has no SelfOpen check; in help-open mode RefreshOpenType disables the pay toggles'
        // colliders.
        mPrivateRoomModule.AAPay = false;
        RefreshCellGUI();
    }
    private void EventAAPay(ButtonScript obj, object args, int param1, int param2)
    {
        // Ignored outside self-open mode, where RefreshOpenType forces owner pay.
        if (!mPrivateRoomModule.SelfOpen)
        {
            return;
        }
        mPrivateRoomModule.AAPay = true;
        RefreshCellGUI();
    }
    private void EventDaYingJiaPay(ButtonScript obj, object args, int param1, int param2)
    {

    }
    /// <summary>
    /// Passes the current AAPay to each cell; an empty list is a no-op.
    /// </summary>
    private void RefreshCellGUI()
    {
        if (mCreateInningCellGUI.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < mCreateInningCellGUI.Count; i++)
        {
            mCreateInningCellGUI[i].OnRefresh(mPrivateRoomModule.AAPay);
        }
    }
    /// <summary>
    /// SpecialWanfa uses 1 for order and 2 for no order, the same codes InitDBCreatRoomData
    /// restores from PaiXu.
    /// </summary>
    private void EventNoOrder(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SpecialWanfa = 2;
    }
    private void EventOrder(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SpecialWanfa = 1;
    }
    /// <summary>
    /// Multiple uses 1 and 2, the same codes restored from CreatRoomModule.Multiple.
    /// </summary>
    private void EventOneMultiple(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Multiple = 1;
    }
    private void EventTwoMultiple(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Multiple = 2;
    }
    /// <summary>
    /// QiPai uses 1 for drop and 2 for no drop, matching the restored QiPai values.
    /// </summary>
    private void EventDrop(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.QiPai = 1;
    }
    private void EventNoDrop(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.QiPai = 2;
    }
    /// <summary>
    /// Rule uses 1 without king and 2 with king, matching the restored GameType values.
    /// </summary>
    private void EventWithOutKing(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Rule = 1;
    }
    /// <summary>
    /// Besides storing Rule 2, it switches to the no-drop toggle and QiPai 2, so a with-king room
    /// is stored as no-drop unless drop is clicked afterwards.
    /// </summary>
    private void EventWithKing(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Rule = 2;

        if ((bool)mTogWithKing)
        {
            mTogNoDrop.value = true;
            mPrivateRoomModule.QiPai = 2;
        }
    }
    /// <summary>
    /// These checkbox handlers copy the toggle's value after the click rather than flipping the
    /// module field, keeping toggle and module in step.
    /// </summary>
    private void EventShunQing(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Shunqing = mShunqing.value;
    }
    private void EventSanQing(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.Sanqing = mSanqing.value;
    }
    private void EventIP(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.IpControl = mTogIP.value;
    }
    /// <summary>
    /// SetTime codes 1, 2 and 3 follow mTogNoTime, mTogTimeone and mTogTimetwo; only 2 and 3 are
    /// restored onto toggles at load.
    /// </summary>
    private void EventNoTime(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SetTime = 1;
    }
    private void EventTimeOne(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SetTime = 2;
    }
    private void EventTimeTwo(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SetTime = 3;
    }
    /// <summary>
    /// Clamps to 5 by undoing the step: at 5, mPeople becomes 6 and then 5 again. The grid is
    /// rebuilt either way.
    /// </summary>
    private void EventAddPeople(ButtonScript obj, object args, int param1, int param2)
    {
        mPeople++;
        if (mPeople > 5)
        {
            mPeople = mPeople - 1;
        }
        SetRoomType(mPeople);
        mLabelPeople.text = mPeople.ToString();
    }
    /// <summary>
    /// Same clamp at the lower end: at 2, mPeople drops to 1 and returns to 2.
    /// </summary>
    private void EventMinusPeople(ButtonScript obj, object args, int param1, int param2)
    {
        mPeople--;
        if (mPeople < 2)
        {
            mPeople = mPeople + 1;
        }
        SetRoomType(mPeople);
        mLabelPeople.text = mPeople.ToString();
    }
    /// <summary>
    /// Sets a fixed RoomType and rebuilds the grid, which resets ConsumeID to the first cost entry.
    /// </summary>
    private void SetRoomType(int num)
    {
        mPrivateRoomModule.RoomType = "RF_BJ";
        InitCreateRoomGUI();
    }
    private void EventHelpOpen(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SelfOpen = false;
        RefreshOpenType();
    }
    private void EventSelfOpen(ButtonScript obj, object args, int param1, int param2)
    {
        mPrivateRoomModule.SelfOpen = true;
        RefreshOpenType();
    }
    /// <summary>
    /// Closes this panel before opening HelpCreateRoomGUI, then sends "ZHUAN_JU_HUA" with this
    /// panel as sender and 5 as argument.
    /// </summary>
    private void EventYiKai(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.CreateBiJiPrivateRoomGUI);
        UIManager.GetInstance().OpenUI(EnumUIType.HelpCreateRoomGUI);
        Notification noti = new Notification("ZHUAN_JU_HUA", this, 5);
        noti.Send();
    }
    /// <summary>
    /// Switches between self-open and help-open modes. Self-open sets AA pay, re-enables both pay
    /// toggles and shows only the create button. Help-open forces owner pay and disables the AA
    /// toggle and both pay colliders, so clicks no longer reach the pay handlers, then shows the
    /// DaiKai and YiKai buttons instead.
    /// </summary>
    private void RefreshOpenType()
    {
        if (mPrivateRoomModule.SelfOpen)
        {
            mPrivateRoomModule.AAPay = true;
            mTogFZ.Set(false);
            mTogAA.Set(true);
            mTogAA.enabled = true;
            mTogAA.GetComponent<BoxCollider>().enabled = true;
            mTogFZ.GetComponent<BoxCollider>().enabled = true;
            mButtonCreateRoom.gameObject.SetActive(true);
            mButtonDaiKai.gameObject.SetActive(false);
            mButtonYiKai.gameObject.SetActive(false);
            // Each branch ends with the cell display that NotificationRefreshSex also picks for
            // that mode.
            RefreshCellGUI();
        }
        else
        {
            mPrivateRoomModule.AAPay = false;
            mTogFZ.Set(true);
            mTogAA.Set(false);
            mTogAA.enabled = false;
            mTogAA.GetComponent<BoxCollider>().enabled = false;
            mTogFZ.GetComponent<BoxCollider>().enabled = false;
            mButtonCreateRoom.gameObject.SetActive(false);
            mButtonDaiKai.gameObject.SetActive(true);
            mButtonYiKai.gameObject.SetActive(true);
            RefreshCellDaiKaiGUI();
        }
    }
    /// <summary>
    /// Renders the cells in the DaiKai form, which takes no payment argument; an empty list is a
    /// no-op.
    /// </summary>
    private void RefreshCellDaiKaiGUI()
    {
        if (mCreateInningCellGUI.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < mCreateInningCellGUI.Count; i++)
        {
            mCreateInningCellGUI[i].OnRefreshDaiKai();
        }
    }
}
