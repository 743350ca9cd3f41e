/*
 * Handles dissolving the room. On entry it sets the game count to the total so the run counts as
 * finished. It then sends three notifications, one carrying the scene's CurrShowDown, and calls
 * base.enter. The stored room message is not read.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateRelieveRoom: BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateRelieveRoom mInst = null;
        /// <summary>
        /// The first call creates the instance and loads it with CCRS_RELIEVE_ROOM. Every call
        /// replaces the room message.
        /// </summary>
        public static BiJiStateRelieveRoom Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateRelieveRoom();
                mInst.load(SolnoVia.TCCRoomState.CCRS_RELIEVE_ROOM);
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
            // A null scene ends entry before the count change and before base.enter.
            if (null == scenes)
            {
                return;
            }

            // A dissolved room counts as played out, so the result goes on to the final summary; the
            // summary's round count row reads the rounds played from the message.
            scenes.CurrGameCount = scenes.CurrAllGameCount;
            Notification hideWaitSe = new Notification("BJ_BD_SS", this, null);
            hideWaitSe.Send();

            // The result notification receives the scene's current show-down data as its payload.
            Notification showResultUi = new Notification("BJ_GU_SD", this, scenes.CurrShowDown);
            showResultUi.Send();

            Notification resetIntroduction = new Notification("BJ_SH_EH", this, null);
            resetIntroduction.Send();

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
