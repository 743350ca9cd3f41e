/*
 * Plays a discard: entry records the state and sends the show-outcard notification carrying
 * scenes.CurrOutCard, read when the state is entered.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 玩家出牌：把 CurrOutCard 打到牌河
    /// </summary>
    public class MahJongStateOutCard : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateOutCard mInst = null;
        /// <summary>
        /// Single reused instance; room data passed here is stored but not read by enter.
        /// </summary>
        public static MahJongStateOutCard Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateOutCard();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_OUT_CARD);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_SHOW_OUTCARD, scenes.CurrOutCard);
        }
    }
}
