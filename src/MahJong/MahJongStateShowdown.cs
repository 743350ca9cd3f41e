/*
 * Settles a round: entry records the state, hides the choice bar and switches hand touch off with
 * false, then sends the showdown notification only if the settlement module exists and already
 * holds entries.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 结算：停掉出牌和选择栏；本局结算数据已到就打开结算
    /// </summary>
    public class MahJongStateShowdown : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateShowdown mInst = null;
        public static MahJongStateShowdown Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateShowdown();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_SHOW_WIN);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAHJONG_HIDE_USER_CHOICE, null);
            Send(NotificationNames.MAHJONG_REFRESH_TOUCH, false);
            ShowDownModule showDown = ModuleManager.Instance.GetModule<ShowDownModule>();
            // A missing module or empty list sends nothing here; the start-game state clears this
            // list for the next round.
            if (null != showDown && showDown.ShowDownlist.Count > 0)
            {
                Send(NotificationNames.MAHJONG_SHOWDOWN, null);
            }
        }
    }
}
