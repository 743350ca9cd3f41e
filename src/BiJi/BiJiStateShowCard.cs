/*
 * Prepares the card-showing phase. On entry it refreshes players and seats and copies the room id
 * into the scene. It then sends three notifications, the last carrying CCRS_SHOWDOWM, and calls
 * base.enter.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateShowCard : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateShowCard mInst = null;
        /// <summary>
        /// Only the first call runs load with CCRS_SHOWDOWM, the same value the big and small
        /// show-down states load. Each call replaces the room message.
        /// </summary>
        public static BiJiStateShowCard Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateShowCard();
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
            // A null scene stops entry before any refresh or notification.
            if (null == scenes)
            {
                return;
            }

            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                // The room id is updated only when a room message is present. Otherwise the scene
                // keeps its previous id.
                scenes.CurrRoomId = mRoomData.room_id;
            }

            Notification dismanage = new Notification("BJ_BD_SS", this, null);
            dismanage.Send();

            Notification hideCoin = new Notification("BJ_SS_CT", this,true);
            hideCoin.Send();

            Notification static_play = new Notification("BJ_TM_CT", this, SolnoVia.TCCRoomState.CCRS_SHOWDOWM);
            static_play.Send();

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
