/*
 * Enters the player-action step: the shared instance records its state with the scene, then sends
 * the action-user notification with no payload.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 玩家行动：摸牌、提示操作、轮到谁出牌
    /// </summary>
    public class MahJongStateAction : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateAction mInst = null;
        /// <summary>
        /// Returns one reused object per class, and each call overwrites its room data for every
        /// holder.
        /// </summary>
        public static MahJongStateAction Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateAction();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_INTER_ACTION);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_ACTION_USER, null);
        }
    }
}
