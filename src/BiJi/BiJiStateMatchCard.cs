/*
 * Starts the card-matching phase. On entry it closes the coin-effect window and sends seven
 * notifications in a fixed order. One carries NNRCS_MATCHCARD and another carries message 613. It
 * then calls base.enter. Neither the scene's data nor the stored room message is read before that
 * call.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateMatchCard : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateMatchCard mInst = null;
        /// <summary>
        /// Instance does not call load here, unlike the other states. It creates the singleton once
        /// and replaces the room message on every call.
        /// </summary>
        public static BiJiStateMatchCard Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateMatchCard();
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
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownCoinEffectGUI);

            Notification clear = new Notification("BJ_RF_EF", this, false);
            clear.Send();

            Notification hideShowOutUI = new Notification("BJ_SH", this, null);
            hideShowOutUI.Send();

            Notification stopClick = new Notification("MJ_ST_TO", this, true);
            stopClick.Send();

            // This payload comes from TNNRCState, not TCCRoomState, so listeners receive that enum
            // value.
            Notification machCard = new Notification("BJ_TM_CT", this, SolnoVia.TNNRCState.NNRCS_MATCHCARD);
            machCard.Send();

            Notification showNorTips = new Notification("BJ_HIDE_TIPS", this, true);
            showNorTips.Send();

            // The tip text comes from message id 613 and is resolved on every entry.
            Notification updateNorTips = new Notification("BJ_RF_TIPS", this, MessageConfig.Instance.GetString(613));
            updateNorTips.Send();

            Notification delTips = new Notification("BJ_SS_CT", this, true);
            delTips.Send();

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
