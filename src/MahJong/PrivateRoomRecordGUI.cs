/*
 * Shows the room scoreboard using a fixed set of pre-placed row widgets. On load, RefreshGUI hides
 * every row and copies the scene's role list. It moves the local player to the front, then fills
 * rows in order until it runs out of players or rows. Each row takes its display name from
 * HeadPoolModule, uses the player's own name when there is no entry, and shows money as the score.
 * The close button and the background both close the panel. The dissolve button sends the request
 * with true and closes the panel at once, without waiting for a reply.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 房间战绩的一行：名字和分数
    /// </summary>
    public class PrivateRoomRecordCellGUI : MonoBehaviour
    {
        public UILabel mLabelName;
        public UILabel mLabelScore;

        public void RefreshGUI(MahJongPlayer player)
        {
            // Rows start hidden by the panel's RefreshGUI, so filling a row is also what makes it
            // visible again.
            gameObject.SetActive(true);
            HeadPoolModule headPool = ModuleManager.Instance.GetModule<HeadPoolModule>();
            WeChatData data = headPool.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
            mLabelName.text = data == null ? player.PlayerInfo.name : data.Name;
            mLabelScore.text = player.PlayerInfo.money.ToString();
        }
    }

    /// <summary>
    /// 房间战绩：本家排第一，可以发起解散
    /// </summary>
    public class PrivateRoomRecordGUI : BaseUI
    {
        public UIButton mButtonCloseUI;
        public UISprite mButtonBackGround;
        public UIButton mButtonRecordRoom;
        public List<PrivateRoomRecordCellGUI> mPrivateRoomRecordCellGUIList;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.PrivateRoomRecordGUI;
        }

        protected override void OnLoad()
        {
            UIManager.SetButtonEventHandler(mButtonCloseUI.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonBackGround.gameObject, EnumButtonEvent.OnClick, EventCloseUI, 0, 0);
            UIManager.SetButtonEventHandler(mButtonRecordRoom.gameObject, EnumButtonEvent.OnClick, EventRecordRoom, 0, 0);
            RefreshGUI();
            base.OnLoad();
        }

        private void EventCloseUI(ButtonScript obj, object args, int param1, int param2)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.PrivateRoomRecordGUI);
        }

        // 提交解散请求
        private void EventRecordRoom(ButtonScript obj, object args, int param1, int param2)
        {
            ModuleManager.Instance.GetModule<PrivateRoomModule>().SendRequestRelieveRoom(true);
            UIManager.GetInstance().CloseUI(EnumUIType.PrivateRoomRecordGUI);
        }

        private void RefreshGUI()
        {
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (scenes == null)
            {
                return;
            }
            for (int i = 0; i < mPrivateRoomRecordCellGUIList.Count; i++)
            {
                mPrivateRoomRecordCellGUIList[i].gameObject.SetActive(false);
            }
            // A new list is built here so that reordering it does not change the order of the
            // scene's own role list.
            List<MahJongPlayer> roleList = new List<MahJongPlayer>(scenes.CurrRoleList);
            // The local player is matched by PID; when it is not in the list, the original order
            // is kept.
            MahJongPlayer self = roleList.Find(x => x.ID == scenes.CurrPlayerData.PID);
            if (self != null)
            {
                roleList.Remove(self);
                roleList.Insert(0, self);
            }
            // Players beyond the number of rows are not shown, and unused rows stay hidden; for
            // example, 3 players and 4 rows leave the last row off.
            for (int i = 0; i < roleList.Count && i < mPrivateRoomRecordCellGUIList.Count; i++)
            {
                mPrivateRoomRecordCellGUIList[i].RefreshGUI(roleList[i]);
            }
        }
    }
}
