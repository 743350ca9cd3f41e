/*
 * Deals the opening hand: entry records the state, copies the stored room into the scene through
 * ApplyRoomData, then rebinds seats, shows player heads and triggers the first deal.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 发首牌：记下房间里的手牌、庄家、回儿牌和剩余牌数，再给各座位发牌
    /// </summary>
    public class MahJongStateFirstBrand : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateFirstBrand mInst = null;
        public static MahJongStateFirstBrand Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateFirstBrand();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_FIRST_BRAND);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            scenes.AddExecState(State);
            // Applied before the three notifications, so they are sent only after the scene holds
            // this room's data.
            ApplyRoomData(scenes, mRoomData);
            Send(NotificationNames.MAHJONG_BIND_SEATS, null);
            Send(NotificationNames.MAHJONG_SHOW_STATE_HEAD, true);
            Send(NotificationNames.MAHJONG_SEND_FIRST_BRAND, null);
        }
    }
}
