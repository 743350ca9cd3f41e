/*
 * Drives the reminder popup for players in the AUTO state, and BiJiRemindGUICellGUI turns one role
 * id into a display name. CC_SGC notifications add host_id/role_id pairs to mHostRole, and
 * RefreshRoleHostGUI walks that map alongside the mHostGUI panels, creating one name cell per role
 * id. MJ_SGRE notifications apply a new state to the local player, then re-evaluate whether the
 * leave and continue buttons are shown. Pressing continue sends a cancel request, clears the AUTO
 * state locally and re-evaluates the buttons the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
using NetProto;
using Net;

namespace BiJi
{
    public class BiJiRemindGUI : BaseUI
    {
        public UISprite mButtonLeaveRoom;  //离开房间
        
        public UISprite mButtonContiniu;  //继续游戏

        public UILabel mLabelRemind; //提示
        
        public UILabel mSystemText;

        /// <summary>
        /// Prefab instantiated once per role id under a panel's grid; without a
        /// BiJiRemindGUICellGUI component the cell stays blank.
        /// </summary>
        public GameObject mCellPrefab = null;

        private BiJiRemind mRemindModule;
        
        private PlayerData mPlayerData;

        /// <summary>
        /// Panels are handed to mHostRole groups in order, so groups beyond this list's length are
        /// not shown.
        /// </summary>
        public List<BiJiRemindRoleHost> mHostGUI = new List<BiJiRemindRoleHost>();

        /// <summary>
        /// Maps each host_id to the role ids reported under it. Entries build up across CC_SGC
        /// messages and are cleared only in OnLoad.
        /// </summary>
        private Dictionary<uint, List<ulong>> mHostRole = new Dictionary<uint, List<ulong>>();

        public override EnumUIType GetUIType()
        {
            return EnumUIType.BiJiRemindGUI;
        }

        protected override void OnLoad()
        {
            mRemindModule = ModuleManager.Instance.GetModule<BiJiRemind>();
            mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
            
            //离开按钮
            UIManager.SetButtonEventHandler(mButtonLeaveRoom.gameObject, EnumButtonEvent.OnClick, EventLeaveRoom);
            //继续按钮
            UIManager.SetButtonEventHandler(mButtonContiniu.gameObject, EnumButtonEvent.OnClick, EventContiniu);
            
            // Both handlers are removed in OnRelease with the same names, which must match exactly
            // for the removal to apply.
            MessageController.Instance.AddNotification("CC_SGC", NotifiRefreshGUI);
            //更新房主准备状态
            MessageController.Instance.AddNotification("MJ_SGRE", NotifyRefreshRoleState);
            
            mHostRole.Clear();
            
            base.OnLoad();
        }

        protected override void OnRelease()
        {
            MessageController.Instance.RemoveNotification("CC_SGC", NotifiRefreshGUI);
            MessageController.Instance.RemoveNotification("MJ_SGRE", NotifyRefreshRoleState);
            base.OnRelease();
        }
        
        private void EventLeaveRoom(ButtonScript obj, object args, int param1, int param2)
        {
            //离开房间
            NetManager.GetInstance().SendMsgToServer("CC_RRM");
        }

        /// <summary>
        /// Sends the cancel request first, then clears the AUTO state locally so the buttons update
        /// at once. If the scene or local player cannot be found, the request is still sent but
        /// nothing local changes.
        /// </summary>
        private void EventContiniu(ButtonScript obj, object args, int param1, int param2)
        {
            mRemindModule.SendCancelLimitStartGame();
            BiJiGameScene GameScene = Game.Instance.CurScene as BiJiGameScene;
            if (null == GameScene)
            {
                return;
            }
            BiJiPlayer player = GameScene.GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }
            player.RemoveRoleState(TCCPlayerState.CCPLAYER_STATE_AUTO);
            RefreshRoleStateGUI();
        }
        
        //刷新界面
        private void RefreshRoleHostGUI()
        {
            // Sets the reminder text and dims both buttons before the panels are filled;
            // RefreshRoleStateGUI restores full alpha when the player is still limited.
            int index = 0;
            mLabelRemind.text = MessageConfig.Instance.GetString(166);
            mButtonLeaveRoom.alpha = BiJiGlobal.MinAlpha;
            mButtonContiniu.alpha = BiJiGlobal.MinAlpha;
            // Panels are assigned in the dictionary's enumeration order. The walk stops entirely,
            // rather than skipping ahead, at the first missing panel or empty group.
            IDictionaryEnumerator e = mHostRole.GetEnumerator();
            while (e.MoveNext())
            {
                if (index >= mHostGUI.Count)
                {
                    return;
                }
                BiJiRemindRoleHost HostGUI = mHostGUI[index++];
                if (null == HostGUI)
                {
                    return;
                }
                List<ulong> RoleHostIDList = e.Value as List<ulong>;
                if (RoleHostIDList.Count <= 0)
                {
                    return;
                }
                HostGUI.ShowRoleHostGUI();
                // A panel that already has name cells is treated as done; ids added to its group
                // later never appear.
                if (HostGUI.mGrid.transform.childCount > 0)
                {
                    //如果已经生成了，就不再生成了
                    continue;
                }
                //刷新托管玩家名字
                for (int i = 0; i < RoleHostIDList.Count; i++)
                {
                    GameObject cellGUICellObj = NGUITools.AddChild(HostGUI.mGrid.gameObject, mCellPrefab);
                    if (null == cellGUICellObj)
                    {
                        continue;
                    }
                    BiJiRemindGUICellGUI cellGUICell = cellGUICellObj.GetComponent<BiJiRemindGUICellGUI>();
                    if (null == cellGUICell)
                    {
                        continue;
                    }
                    cellGUICell.RefreshGUI(RoleHostIDList[i]);
                }
                // Asks the NGUI grid to lay out the newly added cells.
                HostGUI.mGrid.repositionNow = true;
            }
        }
        
        //刷新玩家准备状态
        private void RefreshRoleStateGUI()
        {
            BiJiGameScene GameScene = Game.Instance.CurScene as BiJiGameScene;
            if (null == GameScene)
            {
                return;
            }
            BiJiPlayer player = GameScene.GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }
            if (player.IsLimitStart())
            {
                mButtonLeaveRoom.alpha = BiJiGlobal.MaxAlpha;
                mButtonContiniu.alpha = BiJiGlobal.MaxAlpha;
                mButtonLeaveRoom.gameObject.SetActive(true);
                mButtonContiniu.gameObject.SetActive(true);
            }
            else
            {
                mButtonLeaveRoom.alpha = BiJiGlobal.MinAlpha;
                mButtonContiniu.alpha = BiJiGlobal.MinAlpha;
                mButtonLeaveRoom.gameObject.SetActive(false);
                mButtonContiniu.gameObject.SetActive(false);
                mSystemText.text = MessageConfig.Instance.GetString(190);
            }
        }
        
        /// <summary>
        /// Appends every pair without filtering duplicates. If the same role id arrives twice under
        /// one host before that panel is first filled, it gets two name cells.
        /// </summary>
        private void NotifiRefreshGUI(Notification notify)
        {
            if (null == notify)
            {
                return;
            }
            if (null == notify.Content)
            {
                return;
            }
            // Content that is not a MsgRoleHostCount is ignored.
            MsgRoleHostCount msg = notify.Content as MsgRoleHostCount;
            if (null == msg)
                return;
            for (int i = 0; i < msg.host_list.Count; i++)
            {
                MsgRoleHost roleHost = msg.host_list[i];
                if (null == roleHost)
                    continue;
                if (!mHostRole.ContainsKey(roleHost.host_id))
                {
                    List<ulong> RoleIDList = new List<ulong>();
                    RoleIDList.Add(roleHost.role_id);
                    mHostRole.Add(roleHost.host_id, RoleIDList);
                }
                else
                {
                    mHostRole[roleHost.host_id].Add(roleHost.role_id);
                }
            }

            RefreshRoleHostGUI();
        }
        
        /// <summary>
        /// MJ_SGRE also carries a MsgRoleHostCount, but only its role_state is read. That state is
        /// applied to the local player before the buttons are re-evaluated.
        /// </summary>
        private void NotifyRefreshRoleState(Notification notify)
        {
            if (null == notify)
            {
                return;
            }
            if (null == notify.Content)
            {
                return;
            }
            MsgRoleHostCount msg = notify.Content as MsgRoleHostCount;
            if (null == msg)
            {
                return;
            }

            BiJiGameScene GameScene = Game.Instance.CurScene as BiJiGameScene;
            if (null == GameScene)
            {
                return;
            }

            BiJiPlayer player = GameScene.GetRolePlayer(mPlayerData.PID);
            if (player == null)
            {
                return;
            }
            player.RefreshRoleState((int)msg.role_state);
            RefreshRoleStateGUI();
        }
    }
    
    /// <summary>
    /// Name cell for one role id; it stays blank when the scene, the player or the head pool module
    /// cannot be found.
    /// </summary>
    public class BiJiRemindGUICellGUI : MonoBehaviour
    {
        public UILabel mLabelName;

        public void RefreshGUI(ulong RoleID)
        {
            BiJiGameScene BiJiGameScene = Game.Instance.CurScene as BiJiGameScene;
            if (null == BiJiGameScene)
            {
                return;
            }
            BiJiPlayer player = BiJiGameScene.GetRolePlayer(RoleID);
            if (player == null)
            {
                return;
            }
            HeadPoolModule LocalData = ModuleManager.Instance.GetModule<HeadPoolModule>();
            if (null == LocalData)
            {
                return;
            }
            // Uses the same name choice as the showdown row: the cached profile name first,
            // otherwise the name in the player info.
            WeChatData wechatData = LocalData.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
            if (wechatData == null)
            {
                mLabelName.text = player.PlayerInfo.name;
            }
            else
            {
                mLabelName.text = wechatData.Name;
            }
        }
    }
}
