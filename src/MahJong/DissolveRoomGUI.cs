/*
 * Runs the dissolve-room vote window. DissolveRoomCellGUI shows one player's name, taken from the
 * head-pool WeChat data when present, and whether that player has agreed. DissolveRoomGUI listens
 * for "MJ_DI_SS" and also sends it on load with content 0. Each notification refreshes the cells
 * against the scene's CurrRoleList, dims the vote buttons once the local player has agreed, and
 * starts a one-second countdown from the configured relieve time minus the elapsed seconds it
 * carries. Votes go to PrivateRoomModule; closing clears every player's RoleRelieve state and
 * removes the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

namespace MahJong
{
	public class DissolveRoomCellGUI : MonoBehaviour
	{
		public UILabel mLabelName;
		public UISprite mUISpriteAgree;
		public UISprite mUISpriteNoVote;

		//刷新
		public void RefreshCellGUI(MahJongPlayer player)
		{
			if(null == player)
			{
				return;
			}

			HeadPoolModule module = ModuleManager.Instance.GetModule<HeadPoolModule>();
			if(null == module)
			{
				return;
			}

			WeChatData wechatData = module.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
			if(null == wechatData)
			{
				mLabelName.text = player.PlayerInfo.name;
			}
			else
			{
				mLabelName.text = wechatData.Name;
			}

			// Only one of the two marks is visible: the agree mark at full alpha when IsRelieve is
			// true, the no-vote mark otherwise.
			if(player.IsRelieve())
			{
				mUISpriteAgree.alpha = 1.0f;
				mUISpriteNoVote.alpha = 0.0f;
			}
			else
			{
				mUISpriteNoVote.alpha = 1.0f;
				mUISpriteAgree.alpha = 0.0f;
			}
		}
	}
}

public class DissolveRoomGUI : BaseUI
{
	public List<MahJong.DissolveRoomCellGUI> mDissList;
	public UISprite mButtonRefuse;
	public UISprite mButtonAgreed;
	public UILabel mLabelRemind;
	public UILabel mLabelTimer;

	private int mTimeTotal = 0;
	private int mTimerID = 0;

	private MahJong.MahJongGameScenes mGameScnes = null;
	private PrivateRoomModule mPrivateRoomModule = null;
	private PlayerData mPlayerData = null;

	//UI类型
	public override EnumUIType GetUIType()
	{
		return EnumUIType.DissolveRoomGUI;
	}
	
	//加载
	protected override void OnLoad()
	{
		mGameScnes = Game.Instance.CurScene as MahJong.MahJongGameScenes;

		mPrivateRoomModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();

		mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();

        UIManager.SetButtonEventHandler(mButtonRefuse.gameObject, EnumButtonEvent.OnClick, EventRefuse, 0, 0);
        UIManager.SetButtonEventHandler(mButtonAgreed.gameObject, EnumButtonEvent.OnClick, EventAgreed, 0, 0);
		MessageController.Instance.AddNotification("MJ_DI_SS", NotifiRefreshDissMissGUI);

		mLabelRemind.text = MessageConfig.Instance.GetString(167);

		//发送广播
		Notification notify = new Notification("MJ_DI_SS", this, 0);
		notify.Send();
		
		base.OnLoad();
	}
	
	//释放
	protected override void OnRelease()
	{
		if(null == mGameScnes)
		{
			return;
		}

		for(int i = 0; i < mGameScnes.CurrRoleList.Count; ++i)
		{
			MahJong.MahJongPlayer player = mGameScnes.CurrRoleList[i];
			if(null == player)
			{
				continue;
			}

			// RoleRelieve is removed from every player in the scene when the window is released.
			player.RemoveRoleState(SolnoVia.TMahJongRoleState.RoleRelieve);
		}

		MessageController.Instance.RemoveNotification("MJ_DI_SS", NotifiRefreshDissMissGUI);

		//删除时间定时器
		GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
		
		base.OnRelease();
	}
	
	//关闭界面事件
	private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
	{
		UIManager.GetInstance().CloseUI( EnumUIType.DissolveRoomGUI );
	}
	
	//拒绝
	void EventRefuse(ButtonScript obj, object args, int param1, int param2)
	{
		mPrivateRoomModule.SendRequestRelieveRoom(false);
	}
	
	//同意
	void EventAgreed(ButtonScript obj, object args, int param1, int param2)
	{
		mPrivateRoomModule.SendRequestRelieveRoom(true);
	}

	//创建一个时间定时器
	void CreateTimer(int time)
	{
		if(null == mGameScnes)
		{
			return;
		}

		//如果计时器已经存在
		if(0 != mTimerID)
		{
			return;
		}
		
		mTimeTotal = (int)MahJongConfig.Instance.GetStateTime(TMahJongState.MahjongRelieve, mPlayerData.SelectRoom);

		// Example: a configured relieve time of 60 and 15 elapsed seconds leave 45; 60 or more
		// elapsed seconds close the window at once.
		if(mTimeTotal - time <= 0)
		{
			//关闭解散房间界面
			UIManager.GetInstance().CloseUI(EnumUIType.DissolveRoomGUI);
			return;
		}
		
		mTimeTotal = mTimeTotal - time;
		mLabelTimer.text = Utilities.toTimeString(mTimeTotal);
		
		//创建一个timer
		mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(RefreshTimer, 1, true);
	}
	
	//刷新时间
	void RefreshTimer()
	{
		// The label reaches 0 one tick before the window closes: starting from 45, 45 ticks count
		// down to 0 and the 46th closes the window.
		if(mTimeTotal <= 0)
		{
			mLabelTimer.alpha = 0f;
			
			//关闭解散房间界面
			UIManager.GetInstance().CloseUI(EnumUIType.DissolveRoomGUI);
			
			//删除timer
			GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
		}
		else
		{
			mTimeTotal--;
			mLabelTimer.text = Utilities.toTimeString(mTimeTotal);
		}
	}

	//刷新解散房间状态
	public void NotifiRefreshDissMissGUI(Notification notify)
	{
		if(null == notify)
		{
			return;
		}
		
		if(null == notify.Content)
		{
			return;
		}
		
		// The content is the elapsed time in seconds, which is passed on to CreateTimer.
		uint time = Convert.ToUInt32(notify.Content);
		
		if(null == mGameScnes)
		{
			return;
		}
		
		for(int i = 0; i < mGameScnes.CurrRoleList.Count; ++i)
		{
			MahJong.MahJongPlayer role = mGameScnes.CurrRoleList[i];
			if(null == role)
			{
				continue;
			}
			
			// Cells are matched to players by position, so mDissList needs an entry for every
			// index of CurrRoleList.
			MahJong.DissolveRoomCellGUI cell = mDissList[i];
			if(null == cell)
			{
				continue;
			}

			cell.RefreshCellGUI(role);

			// Only the local player's entry can change the buttons.
			if(role.PlayerInfo.pid != mPlayerData.PID)
			{
				continue;
			}
			
			//我解散了房间
			if(role.IsRelieve())
			{
				// Once the local player has agreed, both buttons are dimmed to MinAlpha.
				mButtonAgreed.alpha = MahJongGlobal.MinAlpha;
				mButtonRefuse.alpha = MahJongGlobal.MinAlpha;
			}
					
		}
		
		CreateTimer((int)time);
	}
}
