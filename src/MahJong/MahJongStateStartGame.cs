/*
 * Starts a new round: the previous round's scene data is cleared before this state is recorded,
 * the player list, seats and round count are taken from room data, stale settlement entries and
 * windows are dropped, and the table is reset and rebound through notifications.
 */
using SolnoVia;

namespace MahJong
{
    /// <summary>
    /// 开始游戏：清掉上局结算数据，刷新玩家和座位，头像移到牌桌上
    /// </summary>
    public class MahJongStateStartGame : MahJongState
    {
        private MsgMahJongRoom mRoomData;
        private static MahJongStateStartGame mInst = null;
        public static MahJongStateStartGame Instance(MsgMahJongRoom room)
        {
            if (mInst == null)
            {
                mInst = new MahJongStateStartGame();
            }
            // 场景会改写当前状态的 State，每次取用时重新记录
            mInst.load(TMahJongState.EM_MAHJONG_STATE_START_GAME);
            mInst.mRoomData = room;
            return mInst;
        }

        public override void enter(MahJongGameScenes scenes)
        {
            // 没点继续就开了下一局：上一局的状态和牌桌也清掉
            scenes.ClearPrivateGameScenesData();
            // Recorded after the clear, so the new entry is not wiped along with the old ones.
            scenes.AddExecState(State);
            if (null != mRoomData)
            {
                scenes.RefreshPlayerlist(mRoomData.player_list);
                scenes.RefreshSeats();
                scenes.CurrGameCount = mRoomData.game_count;
            }
            ShowDownModule showDown = ModuleManager.Instance.GetModule<ShowDownModule>();
            if (null != showDown)
            {
                // Clearing here keeps the showdown state from reopening last round's results.
                showDown.ShowDownlist.Clear();
            }
            UIManager.GetInstance().CloseUI(EnumUIType.RemindGUI);
            UIManager.GetInstance().CloseUI(EnumUIType.ShowDownGUI);
            // Sends false where the waiting state sends true.
            Send(NotificationNames.MAHJONG_RESET_DATA, false);
            Send(NotificationNames.MAHJONG_BIND_SEATS, null);
            Send(NotificationNames.MAHJONG_SHOW_STATE_HEAD, true);
            Send(NotificationNames.MAHJONG_STATE_START_GAME, null);
        }
    }
}
