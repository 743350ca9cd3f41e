/*
 * Shows a four-winds meld: entry records the state and sends its notification with the scene's
 * CurrSXFCard as the payload at entry time.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 四喜风：显示四喜风的组合
    /// </summary>
    public class MahJongStateSiXiFeng : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateSiXiFeng mInst = null;
        /// <summary>
        /// Each call reuses the one instance and overwrites room data that enter ignores.
        /// </summary>
        public static MahJongStateSiXiFeng Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateSiXiFeng();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_SIXIFENG);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_SIXIFENG_CARD, scenes.CurrSXFCard);
        }
    }
}
