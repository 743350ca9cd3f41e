/*
 * Shows a countdown for the current room state and a tip line in the table center. RefreshTime
 * takes the configured time for the state, subtracts the time the room has already spent in it,
 * writes the result to the label and registers one repeating GAMETimer event that counts it down
 * to 0. OnDestroy removes that event.
 */
using System;
using UnityEngine;
using SolnoVia;
namespace BiJi
{
	public class BiJiCenterHint : MonoBehaviour
	{
		public UILabel mTimeLabel;
		public UILabel mLableTips;
		public TweenScale mTopTween;
		private int mTimerID;
		private int mTimeTotal;
		private int mTime;
		private PlayerData mPlayerData;
		private BiJiGameScene mGameScenes;
		private BiJiSeats mRunFastSeats;
		private ulong userID;
		private bool startTimer;
		private string infoTex = string.Empty;
		private void Start()
		{
			this.mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
			this.mGameScenes = (Game.Instance.CurScene as BiJiGameScene);
		}
		private void OnDestroy()
		{
			this.Destory();
		}
		private void Destory()
		{
			GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(this.mTimerID);
			this.mTimerID = 0;
		}
		public void RefreshTime(TCCRoomState state)
		{
			this.mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
			this.mGameScenes = (Game.Instance.CurScene as BiJiGameScene);
			int num = BiJiConfig.Instance.GetStateTime(state);
			// The rest state uses 30 instead of the configured time when the room has at least six
			// other_info_kind entries and entry 5 has bit value 2 set.
			if (state == TCCRoomState.TRS_REST && this.mGameScenes != null && this.mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count >= 6 && (this.mGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[5].info & 2u) > 0u)
			{
				num = 30;
			}
			// Example: a configured 15 with state_time 4 shows 11.
			this.mTimeTotal = num - (int)this.mGameScenes.CurrMsgPrivateRoom.state_time;
            this.ShowTimeState(true);
			this.mTimeLabel.text = this.mTimeTotal.ToString();
			// The timer is added only once; later calls just reset mTimeTotal, and the running
			// event keeps counting it down.
			if (0 == this.mTimerID)
			{
				this.mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(new Action(this.RefreshSurplusTime), 1, true);
			}
		}
		public void ShowTimeState(bool state)
		{
			this.mTimeLabel.alpha = (!state) ? 0 : 1;
		}
		public void SetInfo(string info)
		{
			this.mLableTips.text = info;
		}
		private void RefreshSurplusTime()
		{
			// Stops at 0, so the label never goes negative.
			if (this.mTimeTotal <= 0)
			{
				return;
			}
			this.mTimeTotal--;
			this.mTime = this.mTimeTotal;
			this.mTimeLabel.text = this.mTimeTotal.ToString();
		}
		public void ResetTimer()
		{
			this.mGameScenes = (Game.Instance.CurScene as BiJiGameScene);
			if (this.mGameScenes == null)
			{
				return;
			}
			if (this.mGameScenes.LastPlayerPutOutCards.Count == 0)
			{
				this.startTimer = false;
			}
		}
		public void SetCenterState(bool state)
		{
			this.mTimeLabel.alpha = (!state) ? 0 : 1;
		}
	}
}
