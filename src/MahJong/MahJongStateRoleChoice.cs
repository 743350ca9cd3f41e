/*
 * Offers the local player a claim on another player's discard: entry records the state, shows the
 * choice bar and sends the refresh-time notification with this state as payload.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 别人出牌后本家可以吃碰杠胡：显示选择栏
    /// </summary>
    public class MahJongStateRoleChoice : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateRoleChoice mInst = null;
        /// <summary>
        /// Reuses one object; each call replaces its room data, which enter never uses.
        /// </summary>
        public static MahJongStateRoleChoice Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateRoleChoice();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_ROLE_SELECT);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_SHOW_USER_CHOICE, null);
            Send(NotificationNames.MAHJONG_REFRESH_TIME, State);
        }
    }
}
