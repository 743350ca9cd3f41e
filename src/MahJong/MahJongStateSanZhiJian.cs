/*
 * Shows a three-dragons meld: entry records the state and sends its notification with the scene's
 * CurrSZJCard, read at the moment of entry.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 三支箭：显示三支箭的组合
    /// </summary>
    public class MahJongStateSanZhiJian : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateSanZhiJian mInst = null;
        /// <summary>
        /// One shared object per class; the newest room argument replaces the stored one.
        /// </summary>
        public static MahJongStateSanZhiJian Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateSanZhiJian();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_SANZHIJIAN);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_SANZHIJIAN_CARD, scenes.CurrSZJCard);
        }
    }
}
