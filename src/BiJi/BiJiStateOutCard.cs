/*
 * Updates the table after a card is played. On entry it finds the acting player and refreshes that
 * player's hand count from the scene's CurUserOutCard. It then checks that the local player is
 * seated, and only then sends four notifications and calls base.enter. Either lookup failing ends
 * entry early, so base.enter is skipped.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateOutCard : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateOutCard mInst = null;
        /// <summary>
        /// Created and loaded with CCRS_OUTCARD on the first call only; each call replaces the room
        /// message.
        /// </summary>
        public static BiJiStateOutCard Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateOutCard();
                mInst.load(SolnoVia.TCCRoomState.CCRS_OUTCARD);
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
            // The scene must be non-null, because there is no null check before this call.
            BiJiPlayer ply = scenes.GetRolePlayer(scenes.CurrActionUser);
            if (ply == null)
            {
                return;
            }

            // This runs before the local-player check, so the hand count is still updated when
            // that check later returns.
            ply.RefreshHandCount(scenes.CurUserOutCard.hand_count);

            // The local player is found by the PID in CurrPlayerData.
            BiJiPlayer mine = scenes.GetRolePlayer(scenes.CurrPlayerData.PID);
            if (mine == null)
            {
                return;
            }

            Notification remindActionCard = new Notification("BJ_SS_CT", this, true);
            remindActionCard.Send();

            Notification outcard = new Notification("BJ_OTC_SE", this, null);
            outcard.Send();

            Notification showDown = new Notification("BJ_RF_EF", this, true);
            showDown.Send();

            Notification alpha = new Notification("BJ_PL_OL", this, null);
            alpha.Send();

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
