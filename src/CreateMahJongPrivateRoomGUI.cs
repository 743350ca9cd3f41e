/*
 * Builds the create-room window for a mahjong private room. OnLoad copies the saved room type from
 * SettingModule into the shared PrivateRoomModule and syncs the variant and pay toggles from it.
 * It then fills a grid with one selectable cell per cost entry that GameCreateRoomCost returns for
 * that type. Click handlers write each choice (room type, pay mode, consume id, flower number,
 * dian pao) into PrivateRoomModule, which CreateRoom then acts on. Switching variant shows or
 * hides option groups and rebinds the existing cells to the new type's entries rather than
 * creating new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
public class CreateMahJongPrivateRoomGUI:BaseUI
{
	public GameObject 		mSpriteInningNumberObj;
	public UIButton			mButtonCreateRoom;
	public UIButton			mButtonClose;
	public ButtonScript 	mBackgroundCloseUI;
	public UIGrid			mInningGrid;
    public UIToggle mToggleHuangHuang;
    public UIToggle mToggleHongZhong;
    public UIToggle mToggleZhuanZhuan;
    public UIToggle mToggleSelfPay;
    public UIToggle mToggleAAPay;
    public UIToggle mToggleDianPao;
	public UIToggle 		mToggleQiangGang;
	public UIToggle 		mToggleZhuangXian;
	public UIToggle 		mToggleTwoHorse;
	public UIToggle 		mToggleThreeHorse;
	public UIToggle 		mToggleFourHorse;
	public UIToggle 		mToggleAHorseInFull;
	public UILabel 			mLabelCardNumber;
	public UIToggle 		mToggleThreePeople;
	public UIToggle 		mToggleFourPeople;
    public GameObject mObjWanFa;
    public GameObject mObjMaiMa;
    public GameObject mObjRenShu;
	/// <summary>
	/// Every choice made on this window is written into this module; apart from the toggles and
	/// cells, nothing is stored locally.
	/// </summary>
	private PrivateRoomModule 	mPrivateRoomModule;
	private SettingModule 		mSettingModule;
	/// <summary>
	/// Cells are created once by InitCreateRoomGUI, and cell i shows cost entry i of the current
	/// room type. Variant switches reuse these same objects through RefreshCellButtonEvent.
	/// </summary>
	private List<BiJiJushuCell> 	mCreateInningCellGUI = new List<BiJiJushuCell>();
	public override EnumUIType GetUIType ()
	{
		return EnumUIType.CreateMahJongPrivateRoomGUI;
	}
	protected override void OnLoad()
	{
        // These handlers are all bound with zero params; only the grid cells, bound later, carry
        // an entry id and item id in param1 and param2.
        UIManager.SetButtonEventHandler(mToggleHuangHuang.gameObject, EnumButtonEvent.OnClick, EventHuangHuang, 0, 0);
        UIManager.SetButtonEventHandler(mToggleHongZhong.gameObject, EnumButtonEvent.OnClick, EventHongZhong, 0, 0);
        UIManager.SetButtonEventHandler(mToggleZhuanZhuan.gameObject, EnumButtonEvent.OnClick, EventZhuanZhuan, 0, 0);
        UIManager.SetButtonEventHandler(mToggleSelfPay.gameObject, EnumButtonEvent.OnClick, EventSelfPay, 0, 0);
        UIManager.SetButtonEventHandler(mToggleAAPay.gameObject, EnumButtonEvent.OnClick, EventAAPay, 0, 0);
		UIManager.SetButtonEventHandler(mButtonCreateRoom.gameObject,EnumButtonEvent.OnClick,EventCreateRoom,0,0);
		UIManager.SetButtonEventHandler(mButtonClose.gameObject,EnumButtonEvent.OnClick,EventCloseUI,0,0);
		UIManager.SetButtonEventHandler(mBackgroundCloseUI.gameObject,EnumButtonEvent.OnClick,EventCloseUI,0,0);
		UIManager.SetButtonEventHandler(mToggleDianPao.gameObject, EnumButtonEvent.OnClick, EventDianPao, 0, 0);
		UIManager.SetButtonEventHandler(mToggleQiangGang.gameObject, EnumButtonEvent.OnClick, EventQiangGang, 0, 0);
		UIManager.SetButtonEventHandler(mToggleZhuangXian.gameObject, EnumButtonEvent.OnClick, EventZhuangXian, 0, 0);
		UIManager.SetButtonEventHandler(mToggleTwoHorse.gameObject,EnumButtonEvent.OnClick,EventTwoHorse,0,0);
		UIManager.SetButtonEventHandler(mToggleThreeHorse.gameObject,EnumButtonEvent.OnClick,EventThreeHorse,0,0);
		UIManager.SetButtonEventHandler(mToggleFourHorse.gameObject,EnumButtonEvent.OnClick,EventFourHorse,0,0);
		UIManager.SetButtonEventHandler(mToggleAHorseInFull.gameObject,EnumButtonEvent.OnClick,EventAHorseInFull,0,0);
		UIManager.SetButtonEventHandler(mToggleThreePeople.gameObject,EnumButtonEvent.OnClick,EventThreePeople,0,0);
		UIManager.SetButtonEventHandler(mToggleFourPeople.gameObject,EnumButtonEvent.OnClick,EventFourPeople,0,0);
		// The module fields must be set here, because ResetData, RefreshData and InitCreateRoomGUI
		// all read them.
		mPrivateRoomModule 		= ModuleManager.Instance.GetModule<PrivateRoomModule>();
		mSettingModule 			= ModuleManager.Instance.GetModule<SettingModule>();
		// ResetData runs first, so the module starts from its defaults before RefreshData applies
		// the saved room type.
		mPrivateRoomModule.ResetData();
		RefreshData();
		// InitCreateRoomGUI must follow RefreshData, because it fetches cost entries for the
		// RoomType that RefreshData has just set.
		InitCreateRoomGUI();
		base.OnLoad();
	}
	protected override void OnRelease()
	{
		base.OnRelease();
	}
 
    private void EventHuangHuang(ButtonScript obj, System.Object args, int param1, int param2)
    {
        // Each variant handler sets its room type code and tab, then rebuilds the option groups.
        // RoomType must be assigned first, because the init methods end in RefreshCellButtonEvent,
        // which fetches entries for it.
        mPrivateRoomModule.RoomType = "MJ_202";
        mPrivateRoomModule.EnumGameKindTab = EnumRoomTab.RunFast;
        ShowTrueTabAndPage((int)EnumRoomTab.RunFast);
    }
    private void EventHongZhong(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.RoomType = "MJ_203";
        mPrivateRoomModule.EnumGameKindTab = EnumRoomTab.RunFast;
        ShowTrueTabAndPage((int)EnumRoomTab.RunFast);
    }
    private void EventZhuanZhuan(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.RoomType = "MJ_204";
        mPrivateRoomModule.EnumGameKindTab = EnumRoomTab.RunFast;
        ShowTrueTabAndPage((int)EnumRoomTab.RunFast);
    }

 
    //显示相应页数和选项卡
    private void ShowTrueTabAndPage(int enumType)
    {
        // Dispatch is on the enum's integer value. CangZhou runs the HuangHuang setup, RenQiu the
        // HongZhong setup and BIJI the ZhuanZhuan setup; any other value closes this window.
        switch (enumType)
        {
            case (int)EnumRoomTab.CangZhou:
                HuangHuangInit();
                break;
            case (int)EnumRoomTab.RenQiu:
                HongZhongInit();
                break;
            case (int)EnumRoomTab.BIJI:
                ZhuanZhuanInit();
                break;
            default:
                UIManager.GetInstance().CloseUI(EnumUIType.CreateMahJongPrivateRoomGUI);
                break;
        }
    }
    /// <summary>
    /// 黄黄初始化
    /// </summary>
    private void HuangHuangInit()
    {
        // Flower number 0 is used here, and the play, horse and player-count groups are all
        // hidden, so none of their toggles apply to this variant.
        mPrivateRoomModule.ChangeFlowerNumber(0);
        mObjWanFa.SetActive(false);
        mObjMaiMa.SetActive(false);
        mObjRenShu.SetActive(false);
        RefreshCellButtonEvent();
    }
    /// <summary>
    /// 红中初始化
    /// </summary>
    private void HongZhongInit()
    {
        // HongZhong shows all three groups but hides the dian pao and zhuang xian toggles, and
        // shows the one-horse-in-full toggle.
        mObjWanFa.SetActive(true);
        mObjMaiMa.SetActive(true);
        mObjRenShu.SetActive(true);
        mToggleDianPao.gameObject.SetActive(false);
        mToggleZhuangXian.gameObject.SetActive(false);
        mToggleAHorseInFull.gameObject.SetActive(true);
        // Flower number 2 matches the two-horse toggle selected just below, which is the same
        // value EventTwoHorse writes, so module and UI agree.
        mPrivateRoomModule.ChangeFlowerNumber(2);
        // Passing null clears every play toggle and leaves none selected.
        SetWanFaToggle(null);
        SetMaiMaToggle(mToggleTwoHorse);
        RefreshCellButtonEvent();
    }
    private void ZhuanZhuanInit()
    {
        // ZhuanZhuan mirrors HongZhong for the optional toggles: dian pao and zhuang xian are
        // shown, while one-horse-in-full and the player-count group are hidden.
        mObjWanFa.SetActive(true);
        mObjMaiMa.SetActive(true);
        mObjRenShu.SetActive(false);
        mToggleDianPao.gameObject.SetActive(true);
        mToggleZhuangXian.gameObject.SetActive(true);
        mToggleAHorseInFull.gameObject.SetActive(false);
        mPrivateRoomModule.ChangeFlowerNumber(2);
        SetWanFaToggle(null);
        SetMaiMaToggle(mToggleTwoHorse);
        RefreshCellButtonEvent();
    }

	/// <summary>
	/// Refreshs the data.
	/// 刷新界面数据
	/// </summary>
	private void RefreshData()
	{
		// The saved room type overwrites whatever ResetData left. InItRoomTab receives it before
		// the tab switch below reads EnumGameKindTab.
		mPrivateRoomModule.RoomType = mSettingModule.RoomTypeSettingState;

		mPrivateRoomModule.InItRoomTab(mPrivateRoomModule.RoomType);
		// The pay toggles are set as an exclusive pair from the module flag, so the window opens
		// showing the stored pay mode.
		if (mPrivateRoomModule.AAPay) 
		{
			mToggleAAPay.value = true;
			mToggleSelfPay.value = false;
		}
		else
		{
			mToggleAAPay.value = false;
			mToggleSelfPay.value = true;
		}
        // Tabs map to toggles as follows: CangZhou and any unlisted tab select HuangHuang, BIJI
        // selects HongZhong, and RenQiu selects ZhuanZhuan. This only sets toggle state; it does
        // not run the variant's init method.
        switch (mPrivateRoomModule.EnumGameKindTab)
        {
            case EnumRoomTab.CangZhou:
                SetTabToggle(mToggleHuangHuang);
                break;
            case EnumRoomTab.BIJI:
                SetTabToggle(mToggleHongZhong);
                break;
            case EnumRoomTab.RenQiu:
                SetTabToggle(mToggleZhuanZhuan);
                break;
            default:
                SetTabToggle(mToggleHuangHuang);
                break;
        }
	}
 
	private void SetTabToggle(UIToggle toggle)
	{
        // Clears all three variant toggles, then sets the given one, so exactly one is on; toggle
        // must not be null.
        mToggleHuangHuang.value = false;
        mToggleHongZhong.value = false;
        mToggleZhuanZhuan.value = false;
		toggle.value = true;
	}
 
	/// <summary>
	/// 设置玩法toggle公共方法
	/// </summary>
	/// <param name="toggle"></param>
	private void SetWanFaToggle(UIToggle toggle = null)
	{
		// Clears the three play toggles; with a null argument nothing is selected afterwards.
		mToggleDianPao.value = false;
		mToggleQiangGang.value = false;
		mToggleZhuangXian.value = false;
		if (null != toggle)
		{
			toggle.value = true;
		}
	}
	/// <summary>
	/// 设置买马Toggle的公共方法
	/// </summary>
	/// <param name="toggle"></param>
	private void SetMaiMaToggle(UIToggle toggle)
	{
		// Uses the same clear-then-set pattern over the four horse toggles. Unlike SetWanFaToggle,
		// there is no null check, so the argument must be a toggle.
		mToggleTwoHorse.value = false;
		mToggleThreeHorse.value = false;
		mToggleFourHorse.value = false;
		mToggleAHorseInFull.value = false;
		toggle.value = true;
	}
	private void SetPeopleNumToggle(int num)
	{
	}



	/// <summary>
	/// 点击创建房间按钮
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventCreateRoom(ButtonScript obj, System.Object args, int param1, int param2)
	{
		mPrivateRoomModule.CreateRoom();
	}
	/// <summary>
	/// 点击关闭页面按钮
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventCloseUI(ButtonScript obj, System.Object args, int param1, int param2)
	{
		UIManager.GetInstance().CloseUI(EnumUIType.CreateMahJongPrivateRoomGUI);
	}
	/// <summary>
	/// 点击局数
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventSelectInningNumber(ButtonScript obj, System.Object args, int param1, int param2)
	{
		// param1 is the cost entry id bound to this cell in InitCreateRoomGUI or
		// RefreshCellButtonEvent. param2, the item id, is not used here.
		mPrivateRoomModule.ConsumeID = param1;
	}
	/// <summary>
	/// 点击抢杠
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventQiangGang(ButtonScript obj, System.Object args, int param1, int param2)
	{
	}
	/// <summary>
	/// 点击点炮
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventDianPao(ButtonScript obj, System.Object args, int param1, int param2)
	{
		// The toggle's value is not passed in, so the module keeps its own dian pao state.
		mPrivateRoomModule.SetDianPao();
	}
	/// <summary>
	/// 点击庄闲
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventZhuangXian(ButtonScript obj, System.Object args, int param1, int param2)
	{
	}
	/// <summary>
	/// 点击两马
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventTwoHorse(ButtonScript obj, System.Object args, int param1, int param2)
	{
		// The horse toggles map to flower numbers 2, 4 and 6 for two, three and four horses, and
		// to 1 for one horse in full. These handlers change only the module.
		mPrivateRoomModule.ChangeFlowerNumber(2);
	}
	/// <summary>
	/// 点击四马Toggle
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventThreeHorse(ButtonScript obj, System.Object args, int param1, int param2)
	{
		mPrivateRoomModule.ChangeFlowerNumber(4);
	}
	/// <summary>
	/// 点击六马Toggle
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventFourHorse(ButtonScript obj, System.Object args, int param1, int param2)
	{
		mPrivateRoomModule.ChangeFlowerNumber(6);
	}
	private void EventAHorseInFull(ButtonScript obj, System.Object args, int param1, int param2)
	{
		mPrivateRoomModule.ChangeFlowerNumber(1);
	}
	/// <summary>
	/// 个人付款
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventSelfPay(ButtonScript obj, System.Object args, int param1, int param2)
	{
		// Sets the flag and then pushes it to every cell, so each cell's shown cost follows the
		// pay mode.
		mPrivateRoomModule.AAPay = false;
		RefreshCellGUI();
	}
	/// <summary>
	/// AA付款
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventAAPay(ButtonScript obj, System.Object args, int param1, int param2)
	{
		mPrivateRoomModule.AAPay = true;
		RefreshCellGUI();
	}
	/// <summary>
	/// 点击三人Toggle
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventThreePeople(ButtonScript obj, System.Object args, int param1, int param2)
	{
	}
	/// <summary>
	/// 点击四人Toggle
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="args"></param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	private void EventFourPeople(ButtonScript obj, System.Object args, int param1, int param2)
	{
	}
	/// <summary>
	/// 创建页面的按钮
	/// </summary>
	public void InitCreateRoomGUI()
	{
		// Clearing the list does not remove grid children created earlier; within this class, only
		// OnLoad calls this method.
		mCreateInningCellGUI.Clear();
		List<CreateRoomData> createRoomDataList = GameCreateRoomCost.Instance.GetCreateRoomData(mPrivateRoomModule.RoomType);
		// If the room type has no cost entries, the grid stays empty. Later variant switches then
		// skip rebinding, because RefreshCellButtonEvent returns on an empty cell list.
		if (null == createRoomDataList || createRoomDataList.Count <= 0)
		{
			return;
		}
		//页面初始时默认选择消费项为第一个
		mPrivateRoomModule.ConsumeID = createRoomDataList[0].id;
		for (int i = 0; i < createRoomDataList.Count; i++)
		{
			// Each cell is cloned from the template under the grid. A clone without a
			// BiJiJushuCell stays in the grid but is not tracked.
			GameObject obj = NGUITools.AddChild(mInningGrid.gameObject, mSpriteInningNumberObj.gameObject);
			if (null == obj)
			{
				continue;
			}
			BiJiJushuCell cell = obj.GetComponent<BiJiJushuCell>();
			if (null == cell)
			{
				continue;
			}
			mCreateInningCellGUI.Add(cell);
			cell.RefreshGUI(createRoomDataList[i]);
			// The entry's id and item id reach EventSelectInningNumber as param1 and param2.
			UIManager.SetButtonEventHandler(cell.gameObject, EnumButtonEvent.OnClick, EventSelectInningNumber, createRoomDataList[i].id, createRoomDataList[i].item_id);
			if (createRoomDataList[i].id != mPrivateRoomModule.ConsumeID)
			{
				continue;
			}
			cell.GetComponent<UIToggle>().value = true;
		}
		// Reposition lays out the newly added children in the grid.
		mInningGrid.Reposition();
		if (createRoomDataList.Count == 0)
		{
			return;
		}
		//默认第一项数据
		RefreshCardNumber(createRoomDataList[0].item_id);
	}
	/// <summary>
	/// Looks up how many of the given item BackPackModule reports and shows that count as plain
	/// text.
	/// </summary>
	private void RefreshCardNumber(int itemID)
	{
		BackPackModule backPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
		int itemCount = backPackModule.GetItemCount(itemID);
		mLabelCardNumber.text = itemCount.ToString();
	}
	/// <summary>
	/// 刷新Cell的数据
	/// </summary>
	private void RefreshCellGUI()
	{
		// With no cells there is nothing to refresh; otherwise every cell receives the current
		// AAPay flag.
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
	/// Rebinds the cells after a variant switch and reselects the first entry. It indexes the new
	/// list by cell position; cells beyond the new list are hidden.
	/// </summary>
	private void RefreshCellButtonEvent()
	{
		// Returns when InitCreateRoomGUI created no cells. The loop below runs over cells, not
		// entries: with 3 cells and 5 entries, entries 3 and 4 get no cell.
		if (mCreateInningCellGUI.Count <= 0)
		{
			return;
		}
		List<CreateRoomData> createRoomDataList = GameCreateRoomCost.Instance.GetCreateRoomData(mPrivateRoomModule.RoomType);

		if (null == createRoomDataList || createRoomDataList.Count <= 0)
		{
			return;
		}
		//页面初始时默认选择消费项为第一个
		mPrivateRoomModule.ConsumeID = createRoomDataList[0].id;
		for (int i = 0; i < mCreateInningCellGUI.Count; i++)
		{
			// Example: 3 cells and 2 entries give hasData values of true, true, false, so the
			// third cell is hidden.
			bool hasData = i < createRoomDataList.Count;
			mCreateInningCellGUI[i].gameObject.SetActive(hasData);
			if (!hasData)
			{
				continue;
			}
			mCreateInningCellGUI[i].RefreshGUI(createRoomDataList[i]);
			mCreateInningCellGUI[i].OnRefresh(mPrivateRoomModule.AAPay);
			// Old handlers are removed before rebinding, so each cell carries only its new entry's
			// id and item id.
			UIManager.RemoveButtonAllEventHandler(mCreateInningCellGUI[i].gameObject);
			UIManager.SetButtonEventHandler(mCreateInningCellGUI[i].gameObject, EnumButtonEvent.OnClick, EventSelectInningNumber, createRoomDataList[i].id, createRoomDataList[i].item_id);
			if (createRoomDataList[i].id != mPrivateRoomModule.ConsumeID)
			{
				continue;
			}
			mCreateInningCellGUI[i].GetComponent<UIToggle>().value = true;
		}
		mInningGrid.Reposition();
	}
}
