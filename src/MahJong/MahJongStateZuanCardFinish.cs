/*
 * Ends a zuan meld like the other finish states: the state is recorded, the choice bar hidden,
 * then hand touch re-enabled with true.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 钻牌完成：收起选择栏，可以出牌
    /// </summary>
    public class MahJongStateZuanCardFinish : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateZuanCardFinish mInst = null;
        public static MahJongStateZuanCardFinish Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateZuanCardFinish();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_OPERAT_ZUAN);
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
