/*
 * Sets up the table for the final showdown. Its singleton keeps the latest room message. On entry
 * it rebuilds players, seats and hand cards from that message, then sends a fixed run of
 * notifications: the one tagged BJ_GU_SD carries the scene's CurrShowDown. It then closes the two
 * room-info windows and hands control to the base state.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateBigShowDown : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateBigShowDown mInst = null;
        /// <summary>
        /// Every call returns the same instance, and only the first call runs load. Each call
        /// replaces the stored room message, so enter reads whatever message was passed most
        /// recently.
        /// </summary>
        public static BiJiStateBigShowDown Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateBigShowDown();
                mInst.load(SolnoVia.TCCRoomState.CCRS_SHOWDOWM);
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
            // A null scene returns at once, before any notification and before base.enter.
            if (null == scenes)
            {
                return;
            }

            // With no room message, the refresh is skipped but the notifications still go out.
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                scenes.RefreshHandCard(mRoomData.player_list);
            }

            Notification delSeat = new Notification("BJ_BD_SS", this, null);
            delSeat.Send();

            Notification doShowDown = new Notification("BJ_GU_SD", this, scenes.CurrShowDown);
            doShowDown.Send();

            Notification resetTableSeat = new Notification("BJ_RF_SE", this, null);
            resetTableSeat.Send();

            Notification dissHander = new Notification("BJ_HD_RD", this, false);
            dissHander.Send();

            Notification clearShowDown = new Notification("MJ_ST_TO", this, false);
            clearShowDown.Send();

            Notification hideEffectScore = new Notification("BiJi_GUI_PEIPAIZHONG", this, false);
            hideEffectScore.Send();

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomInfoGUI);
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomPeopleDetailGUI);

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
