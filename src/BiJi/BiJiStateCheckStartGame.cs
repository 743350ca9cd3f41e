/*
 * Holds the check-start state. Each override only defers to BiJiState, and the stored room message
 * is never read here.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateCheckStartGame : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateCheckStartGame mInst = null;
        /// <summary>
        /// The first call creates the instance and loads it with CCRS_All_CHECKSTART. Later calls
        /// only swap the room message.
        /// </summary>
        public static BiJiStateCheckStartGame Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateCheckStartGame();
                mInst.load(SolnoVia.TCCRoomState.CCRS_All_CHECKSTART);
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
