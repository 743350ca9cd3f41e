/*
 * Rolls the dice to pick the dealer: entry records two states with the scene, the plain
 * make-banker value first and then this step's own value, and starts the dice turn with that own
 * value.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 摇色子定庄：庄家和点数已由场景记下，这里播放色子
    /// </summary>
    public class MahJongStateMakeBanker : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateMakeBanker mInst = null;
        public static MahJongStateMakeBanker Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateMakeBanker();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_BUREAU_MAKE_BANKER);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(TMahJongState.EM_MAHJONG_STATE_MAKE_BANKER);
            scenes.AddExecState(State);
            // The payload is the recorded state value, not a die result.
            Send(NotificationNames.MAHJONG_DICE_START_TURN, State);
        }
    }
}
