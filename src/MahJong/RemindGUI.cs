/*
 * Shows the start-limit reminder and lets the local player respond to it. Two notification
 * handlers are registered on load and removed on release. One rebuilds the list of hosted players'
 * names from a MsgRoleHostCount; the other applies a new role state to the local player and
 * re-evaluates which buttons to show. Leaving sends RRM to the server, and continuing sends the
 * cancel request before changing local state. The local player is looked up each time through the
 * current scene by PlayerData's PID, so outside a mahjong scene the state and name updates stop
 * early.
 */
using Net;
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 限制开局的提醒：列出被托管的玩家；本家被限制开局时可以离开房间或继续
    /// </summary>
    public class RemindGUI : BaseUI
    {
        public UISprite mButtonLeaveRoom;   // 离开房间
        public UISprite mButtonContiniu;    // 继续游戏
        public UILabel mLabelRemind;        // 提示
        public UILabel mLabelHostName;      // 托管的玩家
        public UILabel mSystemText;

        private MahJongRemind mRemindModule;
        private PlayerData mPlayerData;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.RemindGUI;
        }

        protected override void OnLoad()
        {
            mRemindModule = ModuleManager.Instance.GetModule<MahJongRemind>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            UIManager.SetButtonEventHandler(mButtonLeaveRoom.gameObject, EnumButtonEvent.OnClick, EventLeaveRoom, 0, 0);
            UIManager.SetButtonEventHandler(mButtonContiniu.gameObject, EnumButtonEvent.OnClick, EventContiniu, 0, 0);
            MessageController.Instance.AddNotification("MJ_SGC", NotifiRefreshGUI);
            MessageController.Instance.AddNotification("MJ_SGRE", NotifyRefreshRoleState);
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            // These must pair with the registrations in OnLoad so that a released panel is no
            // longer called back.
            MessageController.Instance.RemoveNotification("MJ_SGC", NotifiRefreshGUI);
            MessageController.Instance.RemoveNotification("MJ_SGRE", NotifyRefreshRoleState);
            base.OnRelease();
        }

        private void EventLeaveRoom(ButtonScript obj, object args, int param1, int param2)
        {
            NetManager.GetInstance().SendMsgToServer("RRM");
        }

        // 取消限制开局，先在本地去掉状态
        private void EventContiniu(ButtonScript obj, object args, int param1, int param2)
        {
            // The request goes out even when the local player cannot be found; only the local
            // update is skipped.
            mRemindModule.SendCancelLimitStartGame();
            MahJongPlayer player = GetSelf();
            if (player == null)
            {
                return;
            }
            // Clears only bit 128 and keeps every other state bit; for example, state 130 becomes
            // 2.
            player.State &= ~128;
            RefreshRoleStateGUI();
        }

        private MahJongPlayer GetSelf()
        {
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == scenes)
            {
                return null;
            }
            return scenes.GetRolePlayer(mPlayerData.PID);
        }

        private void RefreshRoleStateGUI()
        {
            MahJongPlayer player = GetSelf();
            if (player == null)
            {
                return;
            }
            // Both buttons follow the limit flag together. The system text changes to a configured
            // message only when the limit is off; when the limit is on, the text is left as it
            // was.
            bool limit = player.IsLimitStart();
            mButtonLeaveRoom.gameObject.SetActive(limit);
            mButtonContiniu.gameObject.SetActive(limit);
            if (!limit)
            {
                mSystemText.text = MessageConfig.Instance.GetString(190);
            }
        }

        // 托管的玩家名字
        private void NotifiRefreshGUI(Notification notify)
        {
            MsgRoleHostCount msg = notify.Content as MsgRoleHostCount;
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == msg || null == scenes)
            {
                return;
            }
            HeadPoolModule headPool = ModuleManager.Instance.GetModule<HeadPoolModule>();
            string names = string.Empty;
            // Ids not found in the current scene are skipped. Names are joined with newlines, so
            // three found players give three lines, and an empty host list leaves the label empty.
            for (int i = 0; i < msg.host_list.Count; i++)
            {
                MahJongPlayer player = scenes.GetRolePlayer(msg.host_list[i].role_id);
                if (player == null)
                {
                    continue;
                }
                WeChatData data = headPool.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
                names += (names.Length > 0 ? "\n" : string.Empty) + (data == null ? player.PlayerInfo.name : data.Name);
            }
            mLabelRemind.text = MessageConfig.Instance.GetString(166);
            mLabelHostName.text = names;
        }

        private void NotifyRefreshRoleState(Notification notify)
        {
            MsgRoleHostCount msg = notify.Content as MsgRoleHostCount;
            MahJongPlayer player = GetSelf();
            if (null == msg || player == null)
            {
                return;
            }
            // Applies the server's state before re-evaluating the buttons, so button visibility
            // follows what the server sent.
            player.RefreshRoleState((int)msg.role_state);
            RefreshRoleStateGUI();
        }
    }
}
