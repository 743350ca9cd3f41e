/*
 * Closes a kong: after recording the state it hides the choice bar and then re-enables hand touch
 * by sending true, the same steps each finish state here takes.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 杠牌完成：收起选择栏，可以出牌
    /// </summary>
    public class MahJongStateBarFinish : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateBarFinish mInst = null;
        public static MahJongStateBarFinish Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateBarFinish();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_OPERAT_BAR);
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
