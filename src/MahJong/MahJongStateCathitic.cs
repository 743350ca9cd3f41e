/*
 * Starts the betting step: the state is recorded, then, when room data is present, the scene's
 * player list and seats are rebuilt from it before the betting status display is switched on.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 下注（拱龙）：刷新玩家并显示各座位的拱龙状态
    /// </summary>
    public class MahJongStateCathitic : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateCathitic mInst = null;
        public static MahJongStateCathitic Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateCathitic();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_CATHECTIC);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            // A null room skips only the refresh; the status display is still turned on.
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
            }
            Send(NotificationNames.MAGJONG_SHOW_CATHICSTATE, true);
        }
    }
}
