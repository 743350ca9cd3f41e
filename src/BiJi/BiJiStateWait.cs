/*
 * Puts the table into its waiting state between games. On entry it closes the two show-down
 * windows and refreshes players and seats. It also copies the room id into the scene. It then
 * sends eight notifications and calls base.enter: one carries that room id and one carries the
 * text of message 616.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateWait : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateWait mInst = null;
        /// <summary>
        /// The first call creates the instance and loads it with CCRS_WAIT. Every call replaces the
        /// room message.
        /// </summary>
        public static BiJiStateWait Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateWait();
                mInst.load(SolnoVia.TCCRoomState.CCRS_WAIT);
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
            // The windows close before the scene is used. The scene has no null check, so it must
            // be non-null.
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownCoinEffectGUI);

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);

            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                // Set only when a room message exists. The room-id notification below then sends
                // whichever id the scene holds.
                scenes.CurrRoomId = mRoomData.room_id;
            }

            Notification hideWaitSe = new Notification("BJ_BD_SS", this, null);
            hideWaitSe.Send();

            Notification showWait = new Notification("BJ_SS_HD", this, true);
            showWait.Send();

            Notification hideInvite = new Notification("BJ_WT_SE", this, true);
            hideInvite.Send();

            Notification showRound = new Notification("BJ_HD_RD", this, true);
            showRound.Send();

            Notification showRomId = new Notification("BJ_RE_RD", this, scenes.CurrRoomId);
            showRomId.Send();

            Notification destroyCut = new Notification("BJ_RF_SE", this, null);
            destroyCut.Send();

            Notification resetNorTips = new Notification("BJ_HIDE_TIPS", this, false);
            resetNorTips.Send();

            // The tip text is resolved from message id 616 on every entry.
            Notification resetNorMessageTips = new Notification("BJ_RF_TIPS", this, MessageConfig.Instance.GetString(616));
            resetNorMessageTips.Send();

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
