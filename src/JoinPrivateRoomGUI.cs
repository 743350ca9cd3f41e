/*
 * A keypad for joining a private room by a six-digit number. Each key click appends its digit to
 * mRoomNumber and fills the next display cell, and the sixth digit calls JoinPrivateRoom at once.
 * The join button does the same, but only when six digits are present. Delete and cancel undo one
 * digit or all of them. A join error notification removes the last digit after one second, using a
 * coroutine started by name so that OnRelease can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class JoinPrivateRoomGUI:BaseUI
{
    public UIButton mButtonJoinRoom;
    public UIButton mButtomCancel;
    public UIButton mButtomDelete;
    public UIButton mButtonClose;
    public ButtonScript mButtonBackgroundCloseUI;
    public List<GameObject> mJoinRoomCellGUIList;
    public List<RoomNumberCellGUI> mRoomNumberCell;
    /// <summary>
    /// Index of the last filled display cell. A value of -1 means no digits, and the value stays
    /// equal to mRoomNumber.Length - 1.
    /// </summary>
    public int mRoomNumberIndex = -1;
    public StringBuilder mRoomNumber = new StringBuilder();
    private PrivateRoomModule mPrivateRoomMoudle;
    

    public override EnumUIType GetUIType()
	{
        return EnumUIType.JoinPrivateRoomGUI;
	}
	protected override void OnLoad()
	{
        UIManager.SetButtonEventHandler(mButtonJoinRoom.gameObject, EnumButtonEvent.OnClick, EvnetAddRoom, 0, 0);
        UIManager.SetButtonEventHandler(mButtomCancel.gameObject, EnumButtonEvent.OnClick, EventCancel, 0, 0);
        UIManager.SetButtonEventHandler(mButtomDelete.gameObject, EnumButtonEvent.OnClick, EvenetDelete, 0, 0);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mButtonBackgroundCloseUI.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);

        for (int i = 0; i < mJoinRoomCellGUIList.Count; i++)
        {
            // Key i is bound with param1 = i, so a key's position in the list is the digit it
            // enters.
            UIManager.SetButtonEventHandler(mJoinRoomCellGUIList[i].gameObject, EnumButtonEvent.OnClick, EventClickNumber, i, i);
        }
        mPrivateRoomMoudle = ModuleManager.Instance.GetModule<PrivateRoomModule>();
        MessageController.Instance.AddNotification(NotificationNames.JOIN_PRIVATE_ROOM_ERR, NotificationJoinRoomErr);
	}
	
	protected override void OnRelease()
	{
        MessageController.Instance.RemoveNotification(NotificationNames.JOIN_PRIVATE_ROOM_ERR, NotificationJoinRoomErr);
        StopCoroutine("delayEventDelete");
		base.OnRelease();
	}

    private void EventClickNumber(ButtonScript obj, System.Object args, int param1, int param2)
	{
        // Once the last display cell is filled, further key presses are ignored.
        if (mRoomNumberIndex >= mRoomNumberCell.Count - 1)
        {
            return;
        }
        mRoomNumberIndex++;
        mRoomNumberCell[mRoomNumberIndex].RefreshGUI(param1,true);
        mRoomNumber.Append(param1);
        // Example: after "12345" the index is 4. Pressing 6 moves it to 5 and appends the digit,
        // the length reaches 6, and "123456" is parsed and sent.
        if (mRoomNumber.Length < 6)
		{
			return;
		}
		int roomNumber = 0;
		roomNumber = Convert.ToInt32(mRoomNumber.ToString());
		mPrivateRoomMoudle.JoinPrivateRoom(roomNumber);
    }
    private void EvnetAddRoom(ButtonScript obj, System.Object args, int param1, int param2)
	{
		int roomNumber = 0;
		// Message 174 is shown when fewer than six digits have been entered.
		if (mRoomNumber.Length < 6)
		{
			GameMessage.ShowMessage(MessageConfig.Instance.GetString(174));
			return;
		}
		roomNumber = Convert.ToInt32(mRoomNumber.ToString());
		mPrivateRoomMoudle.JoinPrivateRoom(roomNumber);
    }
    private void EventCloseUI(ButtonScript obj, System.Object args, int param1, int param2)
    {
		UIManager.GetInstance().CloseUI(EnumUIType.JoinPrivateRoomGUI);
    }
    private void EventCancel(ButtonScript obj, System.Object args, int param1, int param2)
    {
        // Resets the index and buffer, then blanks every cell. Each cell is given its own index as
        // text but is hidden.
        mRoomNumberIndex = -1;
		mRoomNumber.Remove(0,mRoomNumber.Length);
        for (int i = 0; i < mRoomNumberCell.Count; i++)
        {
            RoomNumberCellGUI numberCell = mRoomNumberCell[i];
            if (null == numberCell)
            {
                continue;
            }
            numberCell.RefreshGUI(i, false);
        }
    }
    private void EvenetDelete(ButtonScript obj, System.Object args, int param1, int param2)
    {
        // Nothing to delete when no digits have been entered.
        if (mRoomNumberIndex == -1)
        {
            return;
        }
        // Hides the last filled cell and removes the character at its index. That is the final
        // character, because the index equals the length minus one.
        mRoomNumberCell[mRoomNumberIndex].RefreshGUI(param1, false);
        mRoomNumber.Remove(mRoomNumberIndex, 1);
        mRoomNumberIndex--;
    }
    private void NotificationJoinRoomErr(Notification notifi)
    {
        // Started by name because Unity can stop a coroutine by string only if it was started with
        // that string, and OnRelease relies on this.
        StartCoroutine("delayEventDelete");
    }
    private IEnumerator delayEventDelete()
    {
        yield return new WaitForSeconds(1.0f);
        // Reuses the delete handler with param1 set to 0; the removed cell is hidden, so the 0 is
        // never shown.
        EvenetDelete(mButtomDelete.GetComponent<ButtonScript>(), null, 0, 0);
    }
}
