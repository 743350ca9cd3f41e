/*
 * Resets the table and deals a new hand. On entry it closes the show-down window and sends
 * notifications that clear cards and effects. Next it rebuilds players, seats and hand cards from
 * the stored room message. It then sends the deal notifications followed by another set of UI
 * resets, and finally calls base.enter. Debug logs bracket the clearing and dealing steps.
 */
using UnityEngine;

namespace BiJi
{
    public class BiJiStateSendFirstCard : BiJiState
    {
        private SolnoVia.MsgCCRoomInfo mRoomData;
        private static BiJiStateSendFirstCard mInst = null;
        /// <summary>
        /// Loaded with CCRS_OUTCARD on the first call, the same state value that BiJiStateOutCard
        /// loads. Each call replaces the room message.
        /// </summary>
        public static BiJiStateSendFirstCard Instance(SolnoVia.MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateSendFirstCard();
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

            // The scene is used without a null check, so it must be non-null.
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);

            GameDebug.Log("删除手牌之前");

            Notification hideHand = new Notification("BJ_WT_SE", this, false);
            hideHand.Send();

            Notification destoryCard = new Notification("BJ_RE_CD", this, null);
            destoryCard.Send();

            Notification clear = new Notification("BJ_RF_EF", this, false);
            clear.Send();

            Notification alpha = new Notification("BJ_GA_CO", this, null);
            alpha.Send();

            // mRoomData is read without a null check, so Instance must have been given a non-null
            // room. The refresh sits between the clearing notifications above and the deal
            // notifications below.
            scenes.RefreshPlayerlist(mRoomData.player_list);
            scenes.RefreshSeats();
            scenes.RefreshHandCard(mRoomData.player_list);

            Notification hideRound = new Notification("BJ_HD_RD", this, false);
            hideRound.Send();

            Notification hideSe = new Notification("BJ_BD_SS", this, null);
            hideSe.Send();

            GameDebug.Log("删除手牌之后");

            // MJ_CT_HD and then BJ_FT_CD are the two sends between the second and third debug
            // logs, in that order.
            Notification exeCt = new Notification("MJ_CT_HD", this, null);
            exeCt.Send();

            GameDebug.Log("发送手牌");

            Notification exeSt = new Notification("BJ_FT_CD", this, null);
            exeSt.Send();

            GameDebug.Log("发送手牌之后");

            Notification destoryEf = new Notification("BJ_SC_SE", this, null);
            destoryEf.Send();

            Notification showCoin = new Notification("BJ_HB_HD", this, null);
            showCoin.Send();

            Notification destoryHand = new Notification("BJ_RF_SE", this, null);
            destoryHand.Send();

            Notification alphaShowDown = new Notification("BJ_SS_CT", this, false);
            alphaShowDown.Send();

            Notification showhand = new Notification("BJ_SS_HD", this, true);
            showhand.Send();

            Notification closeLock = new Notification("MJ_ST_TO", this, false);
            closeLock.Send();

            // BiJi_GUI_PEIPAIZHONG is sent with false, the opposite of the value the lock-card
            // state sends.
            Notification showTips = new Notification("BiJi_GUI_PEIPAIZHONG", this, false);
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
