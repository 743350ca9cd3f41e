/*
 * Defines the room-state objects that BiJiStateMachine switches between. BiJiState records its
 * TCCRoomState in load and offers empty enter, execute and leave hooks that take the scene.
 * BiJiStateAction is one such state, kept as a single shared instance whose enter refreshes the
 * table from its stored room data.
 */
using UnityEngine;
using SolnoVia;

namespace BiJi
{
    public class BiJiState
    {
        protected string mParameter;

        /// <summary>
        /// 房间状态
        /// </summary>
        private TCCRoomState mState;
        public TCCRoomState State
        {
            get { return mState; }
            set { mState = value; }
        }

        public BiJiState()
        {

        }

        public virtual void load(TCCRoomState state)
        {
            mState = state;
        }
        public virtual void enter(BiJiGameBaseScene scenes) { }

        public virtual void execute(BiJiGameBaseScene scenes) { }

        public virtual void leave(BiJiGameBaseScene scenes) { }
    }

    public class BiJiStateAction : BiJiState
    {
        private MsgCCRoomInfo mRoomData;
        private static BiJiStateAction mInst = null;
        /// <summary>
        /// The instance is built and loaded with Room_Action once. Every call overwrites mRoomData,
        /// so enter uses the room from the latest caller.
        /// </summary>
        public static BiJiStateAction Instance(MsgCCRoomInfo room)
        {
            if (mInst == null)
            {
                mInst = new BiJiStateAction();
                mInst.load(TCCRoomState.Room_Action);
            }
            mInst.mRoomData = room;
            return mInst;
        }

        public override void load(TCCRoomState state)
        {
            base.load(state);
        }

        public override void enter(BiJiGameBaseScene scenes)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownCoinEffectGUI);
            Notification coinEffectNotice = new Notification("BJ_RF_EF", this, false);
            // Reads mRoomData.player_list, so the room passed to Instance must be non-null.
            // Players, seats and hands are refreshed after the coin effect panel is closed and
            // BJ_RF_EF is sent with false.
            coinEffectNotice.Send(); scenes.RefreshPlayerlist(mRoomData.player_list);
            scenes.RefreshSeats();
            scenes.RefreshHandCard(mRoomData.player_list);

            Notification refreshTipsNotice = new Notification("BJ_RF_TIPS", this, MessageConfig.Instance.GetString(619));
            refreshTipsNotice.Send();

            UIManager.GetInstance().CloseUI(EnumUIType.BiJiGrabBankerGUI);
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
