/*
 * Replaces flowers in the hand: entry records the state and sends the mend-flower effect
 * notification with the scene's CurrMendFlower as payload.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 手牌补花：播放补花效果，刷新花数和剩余牌数
    /// </summary>
    public class MahJongStateHandMendFlower : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateHandMendFlower mInst = null;
        /// <summary>
        /// Same reuse rule as the other states: one object, room data replaced on every call and
        /// not read by enter.
        /// </summary>
        public static MahJongStateHandMendFlower Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateHandMendFlower();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_HAND_MENF_FLOWER);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_PLAY_MEND_FLOWER_EFFECT, scenes.CurrMendFlower);
        }
    }
}
