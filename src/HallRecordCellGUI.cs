/*
 * Fills one row of the fight-record list from a MsgFightingRecord: game name, zero-padded room ID,
 * time, and the players parsed from the record's JSON content. While parsing, it keeps the local
 * player's score in scoreData. Checking or unchecking the row's toggle adds or removes the row
 * through the parent HallRecordGUI, whose selection list HallStatistics later sums. Clicking the
 * info sprite requests the record's detail and opens the room-info window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SolnoVia;

public class HallRecordCellGUI : MonoBehaviour {

    public UILabel mLabelCircle;
    public UILabel mLabelRoomID;
    public UILabel mLabelTime;
    public UILabel mLabelGameType;
	public List<HallPeopleList>  mLabelPeopleList;
	public UIToggle mTogSelect;
    public MsgFightingRecord msgRecordData;
	private RecordModule mRecordModule;
	private HallRecordGUI myParentGUI;
	public UISprite mSpriteInfo;
	public int scoreData = 0;
    public string roomID;
	public string timeData = string.Empty;

	void Start () {
		mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
		
		UIManager.SetButtonEventHandler(mSpriteInfo.gameObject, EnumButtonEvent.OnClick, OpenRecord, 0, 0);
		UIManager.SetButtonEventHandler(mTogSelect.gameObject, EnumButtonEvent.OnClick, EventTogSelect, 0, 0);
	}
	//使用单选框单选方式
	public void EventTogSelect(ButtonScript obj, object args, int param1, int param2)
    {
		// myParentGUI is set only by ShowInfo, so a row that was never shown ignores toggle
		// clicks.
		if(myParentGUI == null)
		{
			return;
		}
		if(mTogSelect.value)
		{
			myParentGUI.AddCellToList(this);
		}
		else
		{
			myParentGUI.RemoveCellToList(this);
		}
	}
	
	private void OpenRecord(ButtonScript obj, object args, int param1, int param2)
	{
		// Uses msgRecordData from the last ShowInfo call that got past its early returns.
		mRecordModule.SendRecordNodeInfo(msgRecordData.record_id);
		UIManager.GetInstance().OpenUI(EnumUIType.HallRecordRoomInfoGUI);
	}
	
	public void SetTogFalse()
	{
		// SetTogFalse always hides the toggle, while TogEnable hides or shows it by its argument;
		// both uncheck it first.
		mTogSelect.value = false;
		mTogSelect.gameObject.SetActive(false);
	}
	public void TogEnable(bool enable)
	{
		mTogSelect.value = false;
		mTogSelect.gameObject.SetActive(enable);
	}

    public void ShowInfo(MsgFightingRecord RecordData,HallRecordGUI gui)
	{
		// Score and room ID are reset before any early return, so a reused row never keeps an
		// earlier record's values.
		scoreData = 0;
		roomID = string.Empty;
		mTogSelect.value = false;
		mTogSelect.gameObject.SetActive(true);
		mTogSelect.value = false;
		myParentGUI = gui;
		RecordModule recordmodule = ModuleManager.Instance.GetModule<RecordModule>();
		if(recordmodule.RecordInfoList.Count == 0)
		{
			return;
		}
	
		if(RecordData == null)
		{
			return;
		}
		msgRecordData = RecordData;
		PlayerData playerdata = ModuleManager.Instance.GetModule<PlayerData>();
		if(playerdata == null)
		{
			return;
		}

		RoomData roomdata = GameConfig.Instance.GetRoomConfig(RecordData.room_type);
		if(roomdata == null)
		{
			return;
		}

		mLabelGameType.text = roomdata.game_name;
		// Example: room_id 42 shows as "000042".
		mLabelRoomID.text = RecordData.room_id.ToString().PadLeft(6,'0');
		mLabelTime.text = Utilities.getDateAndTimeText(RecordData.time);
		
		ResetPeoplelist();
		bool ok = true;
		try
		{
			// Any failure here, such as content that is not a JSON object, a non-numeric score or
			// type, or a failed cast, is caught and logged, leaving the rows filled so far.
			Hashtable table = (Hashtable)MiniJSON.jsonDecode(RecordData.content);

			if(table.ContainsKey("info"))
			{
				ArrayList plist = (ArrayList)table["info"];
                GameDebug.Log(plist.Count);
				for(int i = 0; i < plist.Count; ++i)
				{
					string name = string.Empty;
					string id = string.Empty;
					int score = 0;
					string type = string.Empty;
					int my_score = 0;
					
					// Missing keys keep their defaults: empty name and id, and score 0.
					Hashtable rinfo = (Hashtable)plist[i];
					
					if(rinfo.ContainsKey("name"))
					{
						name = rinfo["name"].ToString();
					}
					if(rinfo.ContainsKey("id"))
					{
						id = rinfo["id"].ToString();
					}
					if(rinfo.ContainsKey("score"))
					{
						score = int.Parse(rinfo["score"].ToString());
						my_score = score;
					}
					if(rinfo.ContainsKey("type"))
					{
						type = rinfo["type"].ToString();
					}
					// The local player is found by comparing the id text with PID, so only that
					// entry sets scoreData.
					if(id == playerdata.PID.ToString())
					{
						scoreData = my_score;
					}
					// Rows are matched by position: entry i fills mLabelPeopleList[i].
					mLabelPeopleList[i].RefreshGUI(name,id, score);
					if(string.IsNullOrEmpty(type) == false)
					{
						// Each entry with a type overwrites the circle label, so the last such
						// entry wins.
						mLabelCircle.text =  GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(uint.Parse(type)).ToString().ToString();
					}
				}
			}
		}
		catch(Exception ex)
		{
			GameDebug.Log(ex.Message);
			ok = false;
		}
	}
	
	private void ResetPeoplelist()
	{
		// Every people row is cleared before parsing, so a record with fewer players leaves no
		// names from the previous one.
		for(int i = 0; i < mLabelPeopleList.Count; ++i)
        {
			mLabelPeopleList[i].ResetGUI();
        }
	}
}
