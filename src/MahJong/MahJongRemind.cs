/*
 * Listens for the server's "MJ_SGC" message while a mahjong game is in progress but not yet
 * started. It decodes the message as MsgRoleHostCount and hands it to the RemindGUI through
 * notifications. SendCancelLimitStartGame sends "MJ_CLG" back.
 */
using UnityEngine;
using System.IO;
using ProtoBuf;
using SolnoVia;

namespace MahJong
{
	public class MahJongRemind : BaseObject
	{
		private PlayerData mPlayerData;
		public MahJongRemind()
		{
			AutoRegisterToModuleManager = true;
		}

		protected override void OnLoad()
		{
			mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
			Net.NetManager.GetInstance().AddCallback("MJ_SGC", RevcLimitStartGame);
			base.OnLoad();
		}

		protected override void OnRelease()
		{
			base.OnRelease();
		}

		/// <summary>
		/// 取消限制开始游戏
		/// </summary>
		public void SendCancelLimitStartGame()
		{
			Net.NetManager.GetInstance().SendMsgToServer("MJ_CLG");
		}


		void RevcLimitStartGame(Net.Message msg)
		{
			if (!mPlayerData.IsMahJongGameIng())
			{
				return;
			}
			if (!mPlayerData.GameIn)
			{
				return;
			}
			MahJongGameScenes gameScene = Game.Instance.CurScene as MahJongGameScenes;
			if (gameScene == null)
			{
				return;
			}
			// Once the game has started, the reminder window is closed and the message is ignored
			// without being decoded.
			if (gameScene.IsStartGame())
			{
				UIManager.GetInstance().CloseUI(EnumUIType.RemindGUI);
				return;
			}
			MemoryStream stream = new MemoryStream(msg.ReadBytes());

			MsgRoleHostCount curData = Game.Serial.Deserialize(stream, null, typeof(MsgRoleHostCount)) as MsgRoleHostCount;
			bool bState = UIManager.GetInstance().IsOPenState(EnumUIType.RemindGUI);

			// If the window is already open, only "MJ_SGRE" is sent. Otherwise the window is
			// opened first, then "MJ_SGC" and "MJ_SGRE" are sent in that order with the same data.
			if (bState)
			{
				Notification noti = new Notification("MJ_SGRE", this, curData);
				noti.Send();
			}
			else
			{
				UIManager.GetInstance().OpenUI(EnumUIType.RemindGUI);
				Notification notion = new Notification("MJ_SGC", this, curData);
				notion.Send();
				Notification noti = new Notification("MJ_SGRE", this, curData);
				noti.Send();

			}
		}




	}
}
