/*
 * Shows the per-round result. On entry it rebuilds players, seats and hand cards and closes the
 * card-setting window. It then sends eight notifications in order and calls base.enter. Unlike the
 * big show-down, which sends BJ_GU_SD, the result notification here is BJ_GU_SSD, still carrying
 * the scene's CurrShowDown.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateSmallShowDown : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateSmallShowDown mInst = null;
        /// <summary>
        /// Only the first call runs load with CCRS_SHOWDOWM; each call replaces the room message.
        /// </summary>
        public static BiJiStateSmallShowDown Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateSmallShowDown();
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
            // A null scene returns before the window is closed and before base.enter runs.
            if (null == scenes)
            {
                return;
            }

            // Without a room message the refresh is skipped, but the window close and every
            // notification still run.
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                scenes.RefreshHandCard(mRoomData.player_list);
            }

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);

            Notification hideWaitSe = new Notification("BJ_BD_SS", this, null);
            hideWaitSe.Send();

            // The scene's current show-down data is the payload here.
            Notification showResultUi = new Notification("BJ_GU_SSD", this, scenes.CurrShowDown);
            showResultUi.Send();

            Notification resetTableSeat = new Notification("BJ_SH_EH", this, null);
            resetTableSeat.Send();

            Notification dissHander = new Notification("BiJi_GUI_OPENCARDEFFECT", this, null);
            dissHander.Send();

            Notification hideRound = new Notification("BJ_HD_RD", this, false);
            hideRound.Send();

            Notification clearShowDown = new Notification("MJ_ST_TO", this,false);
            clearShowDown.Send();

            Notification hideshowhand = new Notification("BJ_SS_CT", this, false);
            hideshowhand.Send();

            Notification hideEffectScore = new Notification("BiJi_GUI_PEIPAIZHONG", this, false);
            hideEffectScore.Send();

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
