/*
 * Shows the meld held in scenes.CurrZuanCard: entry records the state and sends the zuan-card
 * notification with that value as read at entry.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 钻牌：显示钻的组合
    /// </summary>
    public class MahJongStateZuanCard : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateZuanCard mInst = null;
        /// <summary>
        /// Reuses one instance per class; the newest room replaces the stored one.
        /// </summary>
        public static MahJongStateZuanCard Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateZuanCard();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_ZUAN_CARD);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_USER_ZUAN_CARD, scenes.CurrZuanCard);
        }
    }
}
