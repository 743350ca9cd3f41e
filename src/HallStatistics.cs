/*
 * Shows the local player's name and ID with the summed score of the rows selected in
 * HallRecordGUI, read from RecordModule.RecordCellInfoList; the window closes itself when nothing
 * is selected.
 */
using System;
using UnityEngine;
using SolnoVia;
using MahJong;
using GAMEScoreAnimation;

public class HallStatistics : BaseUI
{
	public UISprite mButtonReturn;
	public UILabel mLableName;
	public UILabel mLableID;
	public UILabel mLableFenShu;
	public GameObject parentObj;

	RecordModule mRecordModule;

	Vector3 v1 = new Vector3(0, -40, 0);
	Vector3 v2 = new Vector3(0, 0, 0);
	
	//UI类型
	public override EnumUIType GetUIType()
	{
		return EnumUIType.HallStatistics;
	}
	//加载
	protected override void OnLoad()
	{
		mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
		UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, EventCloseGUI, 0, 0);
		InitData();
	}
	
	void InitData()
	{
		if(mRecordModule.RecordCellInfoList.Count <= 0)
		{
			UIManager.GetInstance().CloseUI(EnumUIType.HallStatistics);
			return;
		}

		int totalScore = 0;
		PlayerData mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
		mLableName.text = mPlayerData.NAME;
		mLableID.text = "ID:"+mPlayerData.PID;
		foreach(HallRecordCellGUI it in mRecordModule.RecordCellInfoList)
		{
			// Null entries are skipped, which also passes over rows whose GameObject was
			// destroyed, since Unity objects then compare equal to null.
			if(it != null)
			{
				totalScore += it.scoreData;
			}
		}
		// Only a positive total goes through format string 68; for example, 25 is formatted into
		// it. A total of 0 or less is shown as the bare number.
		mLableFenShu.text = totalScore>0?string.Format(MessageConfig.Instance.GetString(68),totalScore):totalScore.ToString();
	}


	//关闭界面事件
	private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
	{
		UIManager.GetInstance().CloseUI( EnumUIType.HallStatistics );
	}
}
