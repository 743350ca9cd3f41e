/*
 * Waits for a round to start: the settlement window is closed, the player list, seats and room id
 * are refreshed from room data, the local player is marked ready if needed, and the table is reset
 * and rebound. No state is recorded with the scene.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 等待开局：关掉结算，清桌，重新绑定座位并显示头像
    /// </summary>
    public class MahJongStateWait : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateWait mInst = null;
        public static MahJongStateWait Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateWait();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_WAIT_START);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                scenes.CurrRoomId = mRoomData.room_id;
                // 牌桌起来了：还没准备就准备，四人都准备了服务器才开局
                MsgMahJongPlayer self = mRoomData.player_list.Find(p => p.player_info.pid == scenes.CurrPlayerData.PID);
                // Bit 0 clear means not ready: state 2 (binary 10) sends ready, state 3 does not.
                if (null != self && (self.state & 1) == 0)
                {
                    ModuleManager.Instance.GetModule<MahJongModule>().SendUserReady();
                }
            }
            Send(NotificationNames.MAHJONG_HIDE_USER_CHOICE, null);
            // 清桌：头像回到等待的位置
            Send(NotificationNames.MAHJONG_RESET_DATA, true);
            Send(NotificationNames.MAHJONG_BIND_SEATS, null);
            Send(NotificationNames.MAHJONG_SHOW_STATE_HEAD, true);
        }
    }
}
