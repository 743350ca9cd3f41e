/*
 * Handles a drawn flower tile: on entry the state is recorded with the scene, then the flower
 * effect notification is sent with the scene's AholdCard as its payload.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 摸到花牌补花：播放补花效果，去掉摸到的花牌
    /// </summary>
    public class MahJongStateAholdMendFlower : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateAholdMendFlower mInst = null;
        /// <summary>
        /// Room data is stored here but enter reads only scene fields.
        /// </summary>
        public static MahJongStateAholdMendFlower Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateAholdMendFlower();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_AHOLD_MENG_FLOWER);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            Send(NotificationNames.MAGJONG_PLAY_AHOLD_FLOWER_EFFECT, scenes.AholdCard);
        }
    }
}
