/*
 * Starts a new game. On entry it clears the scene's per-game data and closes the show-down and
 * remind windows. It then refreshes players and seats and sends six reset notifications. Next it
 * may log analytics for the room's first game, and finally it calls base.enter. The analytics step
 * runs only for the room owner, only on the first game, and only when the current room tab is
 * BIJI.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BiJi
{
    public class BiJiStateStartGame : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateStartGame mInst = null;
        /// <summary>
        /// Created and loaded with CCRS_INIT on the first call; each call replaces the room
        /// message.
        /// </summary>
        public static BiJiStateStartGame Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateStartGame();
                mInst.load(SolnoVia.TCCRoomState.CCRS_INIT);
            }

            mInst.mRoomData = room;
            return mInst;

        }
        public override void load(SolnoVia.TCCRoomState state)
        {
            base.load(state);
        }

        public override void enter(BiJiGameBaseScene scenes)
        {
            // Clearing runs first, before the refresh and notifications below.
            scenes.ClearNormalGameScenesData();

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);

            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
            }

            Notification hideWaitSe = new Notification("BJ_WT_SE", this, false);
            hideWaitSe.Send();

            // The timer-type notification receives CCRS_INIT as its payload.
            Notification machCard = new Notification("BJ_TM_CT", this, SolnoVia.TCCRoomState.CCRS_INIT);
            machCard.Send();

            Notification recoveryDa = new Notification("BJ_RT_DA", this, null);
            recoveryDa.Send();

            Notification resetTableSeat = new Notification("BJ_BD_SS", this, null);
            resetTableSeat.Send();

            Notification hideUpCard = new Notification("BJ_HD_RD", this, false);
            hideUpCard.Send();

            Notification resetCoin = new Notification("BJ_GA_CO", this, null);
            resetCoin.Send();

            // Runs after the reset notifications and before base.enter.
            TDMahJongConsumeRoomID(scenes);

            base.enter(scenes);
        }

        public override void execute(BiJiGameBaseScene scenes)
        {
            base.execute(scenes);
        }

        public override void leave(BiJiGameBaseScene scenes)
        {
            base.leave(scenes);
        }

        /// <summary>
        /// Each guard returns silently. The analytics are recorded only when the game count is 0 or
        /// below, the local player is found by the PlayerData PID and owns the room, the
        /// PrivateRoomModule exists, and its tab is BIJI.
        /// </summary>
        private void TDMahJongConsumeRoomID(BiJiGameBaseScene scenes)
        {
            if (scenes == null)
            {
                return;
            }
            if (scenes.CurrGameCount <= 0)
            {
                PlayerData data = ModuleManager.Instance.GetModule<PlayerData>();
                if (data == null)
                {
                    return;
                }
                BiJiPlayer maje = scenes.GetRolePlayer(data.PID);
                if (maje == null)
                {
                    return;
                }
                if (maje.IsOwenrRoom())
                {
                    PrivateRoomModule roomModule = ModuleManager.Instance.GetModule<PrivateRoomModule>();
                    if (roomModule == null)
                    {
                        return;
                    }

                    EnumRoomTab roomType = roomModule.EnumGameKindTab;
                    if (roomType != EnumRoomTab.BIJI)
                    {
                        return;
                    }
                    TDStartGame(scenes, roomModule, "(牛牛)");
                }
            }
        }

        /// <summary>
        /// Looks up the room-card cost from the module's ConsumeID and records it as a spend, with
        /// the given name appended to the item label. It then sends two TalkingDataGA events. The
        /// first holds the total round count formatted through message 198, so a total of 10 puts
        /// "10" into that format string. The second records a count of 1.
        /// </summary>
        private void TDStartGame(BiJiGameBaseScene scenes, PrivateRoomModule privateRoomModule, string name)
        {
            int costRoomCard = GameCreateRoomCost.Instance.GetCreatePrivateRoomCard((uint)privateRoomModule.ConsumeID);
            TalkingDataManager.TDSaveMySpendMoneyForUseItem("房卡" + name, costRoomCard);
            //游戏进行类型选择项
            Dictionary<string, object> paraMap = new Dictionary<string, object>();
            int currRoundValue = (int)scenes.CurrAllGameCount;
            paraMap.Add("把数选择", string.Format(MessageConfig.Instance.GetString(198), currRoundValue.ToString()));
            TalkingDataGA.OnEvent("玩家游戏类型选择" + name, paraMap);
            //跑的快私人房，开始的游戏个数
            Dictionary<string, object> paraMapri = new Dictionary<string, object>();
            paraMapri.Add("开始游戏房间数" + name, 1);
            TalkingDataGA.OnEvent("跑得快私人房" + name, paraMapri);
        }
    }
}
