/*
 * Shows the room-dissolve vote: when room data exists the player list is refreshed, then the
 * dissolve window is opened if it is closed, or, if it is already open, a notification with 0 is
 * sent instead of reopening it.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 解散投票中：打开（或刷新）解散界面
    /// </summary>
    public class MahJongStateRelieve : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateRelieve mInst = null;
        public static MahJongStateRelieve Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateRelieve();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_RELIEVE_WAIT);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            // Seats are not rebuilt here, and no state is recorded with the scene.
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
            }
            if (!UIManager.GetInstance().IsOPenState(EnumUIType.DissolveRoomGUI))
            {
                UIManager.GetInstance().OpenUI(EnumUIType.DissolveRoomGUI);
            }
            else
            {
                Send("MJ_DI_SS", 0);
            }
        }
    }
}
