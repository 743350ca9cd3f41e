/*
 * Shows a kong meld: entry records the state with the scene and sends the bar-card notification
 * carrying scenes.CurrBarCard as it stands at entry time.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 杠牌：显示杠的组合
    /// </summary>
    public class MahJongStateBarCard : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateBarCard mInst = null;
        /// <summary>
        /// Reuses a single instance; the room passed last replaces any earlier one.
        /// </summary>
        public static MahJongStateBarCard Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateBarCard();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_BAR_CARD);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_BAR_CARD, scenes.CurrBarCard);
        }
    }
}
