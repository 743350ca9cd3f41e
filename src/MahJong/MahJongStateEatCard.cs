/*
 * Shows a chow meld: entry records the state and sends the eat-card notification with
 * scenes.CurrEatCard as it stands at that moment.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 吃牌：显示吃的组合
    /// </summary>
    public class MahJongStateEatCard : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateEatCard mInst = null;
        /// <summary>
        /// One instance per class is reused; each call overwrites mRoomData, which enter never
        /// reads.
        /// </summary>
        public static MahJongStateEatCard Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateEatCard();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_EAT_CARD);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_EAT_CARD, scenes.CurrEatCard);
        }
    }
}
