/*
 * Builds the final settlement panel for a private room. On load it caches the current scene as
 * MahJongGameScenes; if that cast fails, neither refresh runs and only the hidden template
 * remains. RefreshGUI first picks the winner index, then clones the template row under the grid
 * once per player and repositions the grid. RefreshOtherGUI fills in the room id, round count and
 * pay type from the scene's private-room message. The share button sets a share id on ShareModule
 * before opening the share panel, and the leave button builds the lobby scene.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 总结算的一行：名字、ID、总分，大赢家打标记
    /// </summary>
    public class PrivateShowDownCellGUI : MonoBehaviour
    {
        public UILabel mLabelName;
        public UILabel mLabelID;
        public UILabel mLabelScore;
        public UISprite mSpriteWin;

        public void RefreshPlayerInfo(MahJongPlayer player, bool win)
        {
            HeadPoolModule headPool = ModuleManager.Instance.GetModule<HeadPoolModule>();
            WeChatData data = headPool.GetWeChatBaseData(player.PlayerInfo.username, player.PlayerInfo.pid);
            mLabelName.text = data == null ? player.PlayerInfo.name : data.Name;
            mLabelID.text = player.ID.ToString();
            mLabelScore.text = player.PlayerInfo.money.ToString();
            // The win marker is set on or off on every call, so a row never keeps a mark from an
            // earlier refresh.
            mSpriteWin.gameObject.SetActive(win);
        }
    }

    /// <summary>
    /// 私人房打完所有局后的总结算：每人一行，房间号、局数、付费方式；可以分享或回大厅
    /// </summary>
    public class PrivateShowDownGUI : BaseUI
    {
        public UIButton mButtonFlaunt;
        public UIButton mButtonLeaveRoom;
        public UIGrid mCellGrid;
        public GameObject mCellGUIObj;
        public UILabel mLabelRoomId;
        public UILabel mLabelQuanCount;
        public UILabel mLablePayType;

        private MahJongGameScenes mGameScenes;

        public override EnumUIType GetUIType()
        {
            return EnumUIType.PrivateShowDownGUI;
        }

        protected override void OnLoad()
        {
            mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            UIManager.SetButtonEventHandler(mButtonFlaunt.gameObject, EnumButtonEvent.OnClick, EventFlaunt, 0, 0);
            UIManager.SetButtonEventHandler(mButtonLeaveRoom.gameObject, EnumButtonEvent.OnClick, EventLeaveRoom, 0, 0);
            // The template itself stays inactive; each clone is activated one by one in
            // RefreshGUI.
            mCellGUIObj.SetActive(false);
            if (null != mGameScenes)
            {
                RefreshGUI();
                RefreshOtherGUI();
            }
            base.OnLoad();
        }

        private void EventFlaunt(ButtonScript obj, object args, int param1, int param2)
        {
            ShareModule module = ModuleManager.Instance.GetModule<ShareModule>();
            module.CurrentShareID = 12000007;
            UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI);
        }

        private void EventLeaveRoom(ButtonScript obj, object args, int param1, int param2)
        {
            Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene), null);
        }

        // 分数最高（大于0）的是大赢家，同分取先出现的
        private void RefreshGUI()
        {
            List<MahJongPlayer> roleList = mGameScenes.CurrRoleList;
            int winIndex = -1;
            // Starting at 0 means only a strictly positive score can win. For example, scores -20,
            // 50, 50, -80 mark index 1, while all scores at 0 or below leave winIndex at -1 and no
            // row shows the marker.
            long maxScore = 0;
            for (int i = 0; i < roleList.Count; i++)
            {
                if (roleList[i].PlayerInfo.money > maxScore)
                {
                    maxScore = roleList[i].PlayerInfo.money;
                    winIndex = i;
                }
            }
            for (int i = 0; i < roleList.Count; i++)
            {
                // Rows are appended without clearing earlier children; OnLoad is the only caller
                // shown.
                GameObject cellObj = NGUITools.AddChild(mCellGrid.gameObject, mCellGUIObj);
                cellObj.SetActive(true);
                PrivateShowDownCellGUI cell = cellObj.GetComponent<PrivateShowDownCellGUI>();
                if (null == cell)
                {
                    // A clone without the row component stays active but its labels are not
                    // filled.
                    continue;
                }
                cell.RefreshPlayerInfo(roleList[i], i == winIndex);
            }
            // Lays out the grid once, after all clones have been added.
            mCellGrid.Reposition();
        }

        private void RefreshOtherGUI()
        {
            // Pads to six digits, so room 4321 shows as 004321; ids longer than six digits are not
            // cut.
            mLabelRoomId.text = mGameScenes.CurrRoomId.ToString().PadLeft(6, '0');
            // Without the private-room message, the round count and pay type labels keep their
            // prefab text.
            if (null == mGameScenes.CurrMsgPrivateRoom)
            {
                return;
            }
            // The total number of rounds comes from the cost table, keyed by the room's consume
            // id, and is then formatted into a configured message string.
            int allCount = GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(mGameScenes.CurrMsgPrivateRoom.consume_id);
            mLabelQuanCount.text = string.Format(MessageConfig.Instance.GetString(506), allCount);
            // 0x2000：AA 付费
            mLablePayType.text = MessageConfig.Instance.GetString((mGameScenes.CurrMsgPrivateRoom.special_kind & 0x2000) > 0 ? 219 : 218);
        }
    }
}
