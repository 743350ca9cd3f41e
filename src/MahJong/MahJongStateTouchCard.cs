/*
 * Shows a pung meld: entry records the state and sends the touch-card notification with
 * scenes.CurrTouchCard as it stands when entered.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 碰牌：显示碰的组合，去掉被碰的河牌
    /// </summary>
    public class MahJongStateTouchCard : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateTouchCard mInst = null;
        /// <summary>
        /// Returns the one reused instance after replacing its room data; enter does not read that
        /// data.
        /// </summary>
        public static MahJongStateTouchCard Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateTouchCard();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_TOUCH_CARD);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_TOUCH_CARD, scenes.CurrTouchCard);
        }
    }
}
