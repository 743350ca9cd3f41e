/*
 * Reacts to a player leaving, using the scene's CurrLeaveData: if the leaver is the local player
 * the lobby scene is created, otherwise that player is removed from the role and PID lists and the
 * seat and head views are rebound. No state is recorded with the scene here.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 有人离开房间：自己离开就回大厅，别人离开就空出座位
    /// </summary>
    public class MahJongStateLeaveGame : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateLeaveGame mInst = null;
        public static MahJongStateLeaveGame Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateLeaveGame();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_LEAVE_GAME);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            MsgInt leave = scenes.CurrLeaveData;
            if (null == leave)
            {
                return;
            }
            // PID is widened to long to compare with leave.value; a match returns before the
            // remind window is closed.
            if ((long)scenes.CurrPlayerData.PID == leave.value)
            {
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene), null);
                return;
            }
            // Removes only the first role whose ID matches and then breaks, so the index shift
            // from RemoveAt never affects the loop; no match still closes the remind window.
            for (int i = 0; i < scenes.CurrRoleList.Count; i++)
            {
                MahJongPlayer player = scenes.CurrRoleList[i];
                if (player == null || (long)player.ID != leave.value)
                {
                    continue;
                }
                scenes.CurrRoleList.RemoveAt(i);
                scenes.CurrPIDlist.Remove(player.ID);
                Send(NotificationNames.MAHJONG_BIND_SEATS, null);
                Send(NotificationNames.MAHJONG_SHOW_STATE_HEAD, true);
                break;
            }
            UIManager.GetInstance().CloseUI(EnumUIType.RemindGUI);
        }
    }
}
