/*
 * Ends a chow: the state is recorded, the choice bar is hidden and hand touch is switched back on
 * with true, in that order.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 吃牌完成：收起选择栏，可以出牌
    /// </summary>
    public class MahJongStateEatFinish : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateEatFinish mInst = null;
        public static MahJongStateEatFinish Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateEatFinish();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_OPERAT_EAT);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_HIDE_USER_CHOICE, null);
            Send(NotificationNames.MAHJONG_REFRESH_TOUCH, true);
        }
    }
}
