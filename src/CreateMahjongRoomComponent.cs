/*
 * A create-room panel built from the fixed cost list "MJ_15", written as a plain component whose
 * public OnLoad and OnRelease are called by its owner. OnLoad binds the buttons, resolves the
 * modules, resets PrivateRoomModule and builds one grid cell per cost entry. Ceiling toggles write
 * a flower number, meng toggles write a SpecialKind, and the pay sprites write AAPay, all into the
 * shared PrivateRoomModule that CreateRoom uses. Each toggle group is kept exclusive by clearing
 * its siblings and then setting the clicked toggle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

public class CreateMahjongRoomComponent: MonoBehaviour
{
	public GameObject mSpriteInningNumberObj;
	public UIButton mButtonCreateRoom;
	public UIButton mButtonClose;
    public UIButton mButtonHelp;
	public ButtonScript mBackgroundCloseUI;
	public UIGrid mInningGrid;
    public UIToggle mToggleHaoHuaQing;
    public UIToggle mToggleChaoHaoHuaQing;
    public UIToggle mToggleWuXianZhi;
    public UIToggle mToggleLiangMeng;
    public UIToggle mToggleSiMeng;
    public UIToggle mToggleLingMeng;
    public UIToggle mToggleCathen;
    public UILabel mLabelJiaMeng;
    public UILabel mLabelPrompt;
    public GameObject mCangZhouObj;
    public GameObject mRenQiuObj;
    public GameObject ObjMeng;
    public GameObject ObjFengDing;
    public GameObject ObjDianPao;    
	private PrivateRoomModule mPrivateRoomModule;
	private SettingModule mSettingModule;
    private NoticeModule mNoticeModule;

    public UISprite mSpriteSelfPay;
    public UISprite mSpriteAAPay;
	public UILabel mLabelRoomCard;


	/// <summary>
	/// Cells built by InitCreateRoomGUI; RefreshCellGUI pushes the pay mode to each of them.
	/// </summary>
	private List<BiJiJushuCell> mCreateInningCellGUI = new List<BiJiJushuCell>();

	public void OnLoad()
	{
		// Every handler here carries zero params; only the grid cells carry an entry id and item
		// id.
		UIManager.SetButtonEventHandler(mButtonCreateRoom.gameObject,EnumButtonEvent.OnClick,EventCreateRoom,0,0);
		UIManager.SetButtonEventHandler(mButtonClose.gameObject,EnumButtonEvent.OnClick,EventCloseUI,0,0);
		UIManager.SetButtonEventHandler(mBackgroundCloseUI.gameObject,EnumButtonEvent.OnClick,EventCloseUI,0,0);
        UIManager.SetButtonEventHandler(mToggleHaoHuaQing.gameObject, EnumButtonEvent.OnClick, EventHaoHuaQing, 0, 0);
        UIManager.SetButtonEventHandler(mToggleChaoHaoHuaQing.gameObject, EnumButtonEvent.OnClick, EventChaoHaoHuaQing, 0, 0);
        UIManager.SetButtonEventHandler(mToggleWuXianZhi.gameObject, EnumButtonEvent.OnClick, EventWuXianZhi, 0, 0);
        UIManager.SetButtonEventHandler(mToggleLiangMeng.gameObject, EnumButtonEvent.OnClick, EventLiangMeng, 0, 0);
        UIManager.SetButtonEventHandler(mToggleSiMeng.gameObject, EnumButtonEvent.OnClick, EventSiMeng, 0, 0);
        UIManager.SetButtonEventHandler(mToggleLingMeng.gameObject, EnumButtonEvent.OnClick, EventLingMeng, 0, 0);
        UIManager.SetButtonEventHandler(mToggleCathen.gameObject, EnumButtonEvent.OnClick, EventCathen, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteAAPay.gameObject, EnumButtonEvent.OnClick, EventAAPay, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteSelfPay.gameObject, EnumButtonEvent.OnClick, EventSelfPay, 0, 0);
        UIManager.SetButtonEventHandler(mButtonHelp.gameObject, EnumButtonEvent.OnClick, EventHelp, 0, 0);

		// The module fields must be set before ResetData and InitCreateRoomGUI, both of which use
		// mPrivateRoomModule.
		mPrivateRoomModule 		= ModuleManager.Instance.GetModule<PrivateRoomModule>();
		mSettingModule 			= ModuleManager.Instance.GetModule<SettingModule>();
        mNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
		// No saved room type or pay mode is applied after the reset, so the module's defaults
		// stand.
		mPrivateRoomModule.ResetData();
		InitCreateRoomGUI();
	}

	public void OnRelease()
	{
	}
    /// <summary>
    /// 分显示与隐藏豪华清、超豪华清和无限制
    /// </summary>
    /// <param name="button"></param>
    private void ShowAndHideOtherFengDing(UIToggle button)
    {
        // Makes the three ceiling toggles exclusive by value, not by visibility: all are cleared,
        // then the clicked one is set; button must not be null.
        mToggleHaoHuaQing.value = false;
        mToggleChaoHaoHuaQing.value = false;
        mToggleWuXianZhi.value = false;
        button.value = true;
    }
    /// <summary>
    /// 分显示两个蒙与四个蒙
    /// </summary>
    /// <param name="button"></param>
    private void ShowAndHideOtherMengShu(UIToggle button)
    {
        // Applies the same exclusive pattern to the three meng toggles: two, four and none.
        mToggleLiangMeng.value = false;
        mToggleSiMeng.value = false;
        mToggleLingMeng.value = false;
        button.value = true;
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
		// Closes the CreateMahJongPrivateRoomGUI window type through the UI manager.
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
		// param1 is the entry id bound to the cell in InitCreateRoomGUI.
		mPrivateRoomModule.ConsumeID = param1;
    } 
    /// <summary>
    /// 点击豪华清
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventHaoHuaQing(ButtonScript obj, System.Object args, int param1, int param2)
    {
        // Ceiling choices map to flower numbers 8, 16 and 0 for hao hua qing, chao hao hua qing
        // and no limit. In each handler the module is updated before the toggles.
        mPrivateRoomModule.ChangeFlowerNumber(8);
        ShowAndHideOtherFengDing(mToggleHaoHuaQing);
    }
    /// <summary>
    /// 点击超豪华清
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventChaoHaoHuaQing(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.ChangeFlowerNumber(16);
        ShowAndHideOtherFengDing(mToggleChaoHaoHuaQing);
    }
    /// <summary>
    /// 点击无限制
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventWuXianZhi(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.ChangeFlowerNumber(0);
        ShowAndHideOtherFengDing(mToggleWuXianZhi);
    }
    /// <summary>
    /// 点击两蒙
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventLiangMeng(ButtonScript obj, System.Object args, int param1, int param2)
    {
        // Each meng handler casts one SpecialKind value to TGameSpecialKind, stores it, and then
        // makes its own toggle exclusive.
        mPrivateRoomModule.SpecialKind = (TGameSpecialKind)SpecialKind.SpecialKind_meng_two;
        ShowAndHideOtherMengShu(mToggleLiangMeng);
    }
    /// <summary>
    /// 点击四蒙
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventSiMeng(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.SpecialKind = (TGameSpecialKind)SpecialKind.SpecialKind_meng_four;
        ShowAndHideOtherMengShu(mToggleSiMeng);
    }
    /// <summary>
    /// 点击不带蒙
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventLingMeng(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.SpecialKind = (TGameSpecialKind)SpecialKind.SpecialKind_meng_zero;
        ShowAndHideOtherMengShu(mToggleLingMeng);
    }
    /// <summary>
    /// 点击可拆蒙
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventCathen(ButtonScript obj, System.Object args, int param1, int param2)
    {	
    }
    /// <summary>
    /// 点击Aa支付
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
	private void EventAAPay(ButtonScript obj, System.Object args, int param1, int param2)
	{
		// Setting the flag alone would leave the cells showing the old cost, so RefreshCellGUI
		// pushes the new value to each cell.
		mPrivateRoomModule.AAPay = true;
		RefreshCellGUI();
	}
    /// <summary>
    /// 点击个人支付
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventSelfPay(ButtonScript obj, System.Object args, int param1, int param2)
    {
        mPrivateRoomModule.AAPay = false;
        RefreshCellGUI();
    }
    /// <summary>
    /// 点击帮助按钮
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventHelp(ButtonScript obj, System.Object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.MahJongRuleGUI);
    }
	/// <summary>
	/// 创建界面zJushuCell的数量
	/// </summary>
	public void InitCreateRoomGUI()
	{
		// The cost list key is fixed to "MJ_15" and does not depend on PrivateRoomModule.RoomType.
		mCreateInningCellGUI.Clear();
        List<CreateRoomData> createRoomDataList = GameCreateRoomCost.Instance.GetCreateRoomData("MJ_15");
		// ConsumeID is not assigned here. A cell starts selected only if its id equals the
		// ConsumeID left by ResetData; otherwise no cell is on.
		for (int i = 0; i < createRoomDataList.Count; i++)
		{
			// A clone lacking BiJiJushuCell stays in the grid but is not tracked or bound.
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
			UIManager.SetButtonEventHandler(cell.gameObject, EnumButtonEvent.OnClick, EventSelectInningNumber, createRoomDataList[i].id, createRoomDataList[i].item_id);
			if (createRoomDataList[i].id != mPrivateRoomModule.ConsumeID)
			{
				continue;
			}
			//是否为选择状态
			cell.GetComponent<UIToggle>().value = true;
		}
		//UIGrid会重新调整孩子的出现位置
		mInningGrid.Reposition();
		// With an empty list, the grid is still repositioned, but the card label keeps its
		// previous text.
		if (createRoomDataList.Count == 0)
		{
			return;
		}
		//默认第一项数据,只需要传递一个ItemID。
		RefreshCardNumber(createRoomDataList[0].item_id);
	}
	/// <summary>
	/// 刷新Cell的数据
	/// </summary>
	private void RefreshCellGUI()
	{
		// An empty list returns early; otherwise each cell receives the current AAPay flag.
		if (mCreateInningCellGUI.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < mCreateInningCellGUI.Count; i++)
		{
			mCreateInningCellGUI[i].OnRefresh(mPrivateRoomModule.AAPay);
		}
	}

	private void RefreshCardNumber(int itemID)
	{
		// Shows how many of the given item BackPackModule reports, written into mLabelRoomCard.
		BackPackModule backPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
		int itemCount = backPackModule.GetItemCount(itemID);
		mLabelRoomCard.text = itemCount.ToString();
	}

}
