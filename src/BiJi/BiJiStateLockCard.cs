/*
 * Prepares the card-locking phase. Its singleton, loaded once with CCRS_LOCKCARD, keeps the latest
 * room message. On entry it refreshes players and seats from that message, then sends six
 * notifications in a fixed order before running base.enter. One of them passes CCRS_LOCKCARD as
 * its payload.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateLockCard : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateLockCard mInst = null;
        /// <summary>
        /// Only the first call runs load; each call replaces the room message that enter reads.
        /// </summary>
        public static BiJiStateLockCard Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateLockCard();
                mInst.load(SolnoVia.TCCRoomState.CCRS_LOCKCARD);
            }

            mInst.mRoomData = room;
            return mInst;

        }
        public override void load(SolnoVia.TCCRoomState state)
        {
            base.load(state);
        }

        public override void enter(BiJiGameBaseScene scenes)
        {
            // A null scene stops entry before any notification or base.enter runs.
            if (null == scenes)
            {
                return;
            }

            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
            }
            Notification hideWaitSe = new Notification("BJ_BD_SS", this, null);
            hideWaitSe.Send();

            Notification showOperateExe = new Notification("BJ_GUI_SHOWOPERATEPANLE", this, null);
            showOperateExe.Send();

            // The timer-type notification receives this room state, so listeners can pick the
            // lock-card timing.
            Notification animSt = new Notification("BJ_TM_CT", this, SolnoVia.TCCRoomState.CCRS_LOCKCARD);
            animSt.Send();

            Notification remindActionCard = new Notification("BJ_SS_CT", this, true);
            remindActionCard.Send();

            Notification ResetTableSeat = new Notification("BJ_RF_SE", this, null);
            ResetTableSeat.Send();

            // BiJi_GUI_PEIPAIZHONG is sent with true here, while the show-down, send-card and
            // small show-down states send it with false.
            Notification showTips = new Notification("BiJi_GUI_PEIPAIZHONG", this, true);
            showTips.Send();

            base.enter(scenes);
        }

        public override void execute(BiJiGameBaseScene scenes)
        {
            base.execute(scenes);
        }

        public override void leave(BiJiGameBaseScene scenes)
        {
            base.leave(scenes);
        }
    }
}
