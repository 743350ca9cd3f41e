/*
 * Base class for mahjong game states. The state machine calls enter, execute and leave with the
 * scene, and each does nothing unless a subclass overrides it. The room state value is stored here
 * and can be changed through load or the State setter. Subclasses call ApplyRoomData to copy a
 * room message onto the scene, and Send to post named notifications.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 麻将状态基类：State 是房间状态（场景会直接改写它），enter/execute/leave 由状态机调用
    /// </summary>
    public class MahJongState
    {
        /// <summary>
        /// 房间状态
        /// </summary>
        private TMahJongState mState;
        public TMahJongState State
        {
            get { return mState; }
            set { mState = value; }
        }

        public virtual void load(TMahJongState state)
        {
            mState = state;
        }

        public virtual void enter(MahJongGameScenes scenes) { }

        public virtual void execute(MahJongGameScenes scenes) { }

        public virtual void leave(MahJongGameScenes scenes) { }

        /// <summary>
        /// 发牌时服务器带来的房间数据：玩家、座位、本家手牌、庄家、回儿牌、剩余牌数
        /// </summary>
        protected static void ApplyRoomData(MahJongGameScenes scenes, MsgMahJongRoom room)
        {
            // A null room returns at once and leaves every scene field unchanged.
            if (null == room)
            {
                return;
            }
            scenes.CurrRoomId = room.room_id;
            scenes.CurrGameCount = room.game_count;
            scenes.CurrGameCircle = room.game_circle;
            scenes.CurrBankerId = room.banker_id;
            scenes.CurrActionUser = room.action_id;
            scenes.CurrMsgPrivateRoom = room.private_room;
            scenes.CurrHuiPiCard = room.hui_card;
            // 回儿牌由回儿皮推出来，要在 CurrHuiPiCard 之后
            scenes.CurrHuiCard = scenes.GetHuiErCard();
            scenes.CurrSurplusCount = room.surplus_hand_num;
            // The flip count reads the message's generic param1 field.
            scenes.RefreshHuangFanCount(room.param1);
            scenes.RefreshBaseFlowerCount(room.base_flower);
            // The player list is replaced before the seats are refreshed, and hand cards are
            // applied last.
            scenes.RefreshPlayerlist(room.player_list);
            scenes.RefreshSeats();
            scenes.RefreshHandCard(room.hand_card);
        }

        // 发给界面的通知
        protected void Send(string name, object content)
        {
            // The notification names this state as its sender.
            Notification notify = new Notification(name, this, content);
            notify.Send();
        }
    }
}
