/*
 * Drives the fight-record window. On load it requests the records, and each "REFRESH_RECORD_INFO"
 * notification resizes the grid to one HallRecordCellGUI per entry in RecordModule.RecordInfoList
 * and refills every cell. The selection lives in RecordModule.RecordCellInfoList: cells change it
 * through AddCellToList and RemoveCellToList, and the select-all toggle rebuilds it. The confirm
 * button opens HallStatistics, which reads that same list, but only when the list holds at least
 * one cell.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SolnoVia;
using MahJong;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

public class HallRecordGUI : BaseUI {

    public UIGrid mGridCell;
    public UIButton mButtonReturn;
    public ButtonScript mBackgroundCloseUI;

    public GameObject mObjCell;
	public UIToggle mTogSelect;
	private RecordModule mRecordModule;
	public GameObject mButtonSure;

    //UI类型
    public override EnumUIType GetUIType()
    {
        return EnumUIType.HallRecordGUI;
    }
    //加载
    protected override void OnLoad()
    {
		mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
		UIManager.SetButtonEventHandler(mBackgroundCloseUI.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
		UIManager.SetButtonEventHandler(mTogSelect.gameObject, EnumButtonEvent.OnClick, EventSelect, 0, 0);
		UIManager.SetButtonEventHandler(mButtonSure.gameObject, EnumButtonEvent.OnClick, EventSure, 0, 0);
		// The handler is added before the request is sent, so the refresh sent in reply finds it;
		// OnRelease removes it.
		MessageController.Instance.AddNotification("REFRESH_RECORD_INFO",NoticeRefreshCell);
		RequestRecordInfo();
        base.OnLoad();
    }
    //释放
    protected override void OnRelease()
    {
		MessageController.Instance.RemoveNotification("REFRESH_RECORD_INFO",NoticeRefreshCell);
        base.OnRelease();
    }
            

	private void RequestRecordInfo()
	{
		mRecordModule.SendRequestRecordInfo();
	}
	void NoticeRefreshCell(Notification notify)
	{
		int totalCellNumber = mRecordModule.RecordInfoList.Count;
		
		
		// Example: 5 records and 3 children add 2 cells, leaving childNumber at 5.
		int childNumber = mGridCell.GetChildList().Count;
		for (; childNumber < totalCellNumber; ++childNumber)
		{
			GameObject childObject = NGUITools.AddChild(mGridCell.gameObject, mObjCell);
			if (null == childObject)
			{
				return;
			}
		}
		// Example: 2 records and 5 children destroy the last three. Destroy takes effect at the
		// end of the frame, so the children stay in the grid meanwhile and index childNumber-1
		// still reaches the next one to remove.
		for (; (totalCellNumber < childNumber); --childNumber)
		{
			GameObject childObject = mGridCell.GetChild(childNumber-1).gameObject;
			if (null == childObject)
			{
				return;
			}
			GameObject.Destroy(childObject);
		}
		// Only indices below the final childNumber are filled, which skips children being
		// destroyed above them.
		for (int i = 0; i < childNumber; ++i)
		{
			GameObject childObject = (mGridCell.GetChild(i)).gameObject;
			if (null == childObject)
			{
				return;
			}
			HallRecordCellGUI component = childObject.GetComponent<HallRecordCellGUI>();
			if (null == component)
			{
				return;
			}
			component.ShowInfo(mRecordModule.RecordInfoList[i],this);
		}
		// Reposition lays the grid out again after cells were added or removed.
		mGridCell.Reposition();
	}


	public void AddCellToList(HallRecordCellGUI cell)
	{
		// The Contains check keeps a cell from being listed twice.
		if(!mRecordModule.RecordCellInfoList.Contains(cell))
		{
			mRecordModule.RecordCellInfoList.Add(cell);
		}
	}
	public void RemoveCellToList(HallRecordCellGUI cell)
	{
		if(mRecordModule.RecordCellInfoList.Contains(cell))
		{
			mRecordModule.RecordCellInfoList.Remove(cell);
		}
	}
	
	//统计
	private void EventSure(ButtonScript obj, object args, int param1, int param2)
	{
		// With nothing selected, the message from MessageConfig entry 300 is shown instead of the
		// statistics window.
		if(mRecordModule.RecordCellInfoList.Count <= 0)
		{
			GameMessage.ShowMessage(MessageConfig.Instance.GetString(300));
			return;
		}

		UIManager.GetInstance().OpenUI(EnumUIType.HallStatistics);
    }
	
	//选择
	private void EventSelect(ButtonScript obj, object args, int param1, int param2)
	{
		// When the toggle reads false, every cell is checked and added to the cleared list; when
		// it reads true, every cell is unchecked and the list stays empty.
		if(!mTogSelect.value)
		{
			mRecordModule.RecordCellInfoList.Clear();
			int totalCellNumber = mGridCell.GetChildList().Count;
			for (int i = 0; i < totalCellNumber; ++i)
			{
				GameObject childObject = (mGridCell.GetChild(i)).gameObject;
				if (null == childObject)
				{
					return;
				}
				// A child without a row component ends the handler early, leaving the list with
				// the cells handled so far.
				HallRecordCellGUI component = childObject.GetComponent<HallRecordCellGUI>();
				if (null == component)
				{
					return;
				}
				component.mTogSelect.value = true;
				mRecordModule.RecordCellInfoList.Add(component);
			}
			mGridCell.gameObject.SetActive(false);
			mGridCell.gameObject.SetActive(true);
			mGridCell.Reposition();
		}
		else
		{
			mRecordModule.RecordCellInfoList.Clear();
			int totalCellNumber = mGridCell.GetChildList().Count;
			for (int i = 0; i < totalCellNumber; ++i)
			{
				GameObject childObject = (mGridCell.GetChild(i)).gameObject;
				if (null == childObject)
				{
					return;
				}
				HallRecordCellGUI component = childObject.GetComponent<HallRecordCellGUI>();
				if (null == component)
				{
					return;
				}		
				component.mTogSelect.value = false;
			}
			mGridCell.gameObject.SetActive(false);
			mGridCell.gameObject.SetActive(true);
			mGridCell.Reposition();
		}
	}
	//关闭界面事件
	private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
	{
		UIManager.GetInstance().CloseUI( EnumUIType.HallRecordGUI );
	}
}
