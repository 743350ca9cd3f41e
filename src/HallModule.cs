/*
 * Handles entering and leaving games from the lobby. OnEnter looks up a room config, and for
 * mahjong rooms it records the chosen game and room in PlayerData, sends an "EG" request and sends
 * a "ZHUAN_JU_HUA" notification with value 5. Each "LR" server reply is decoded as an MsgInt and
 * forwarded as a game-specific notification, chosen by the PlayerData.SelectGame value set
 * earlier. "NMTT" notifications are turned into a "SAY_HELLO" notification carrying MessageConfig
 * string 158.
 */
using System.IO;
using System.Text;
using SolnoVia;

public class HallModule : BaseObject
{
    private PlayerData mPlayerData;

    public HallModule()
    {
        AutoRegisterToModuleManager = true;
    }
    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        Net.NetManager.GetInstance().AddCallback("LR", RevcLeaveGame);
        MessageController.Instance.AddNotification("NMTT", NotifyNetTimeOut);
        MessageController.Instance.AddNotification("MJ_HALL_FOCUS", NotifyHallFocusState);

        // The "LR" callback added here is not removed in OnRelease.
        base.OnLoad();
    }
    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("NMTT", NotifyNetTimeOut);
        MessageController.Instance.RemoveNotification("MJ_HALL_FOCUS", NotifyHallFocusState);

        base.OnRelease();
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="room_type"></param>
    public void OnEnter(string room_type)
    {
        RoomData roomData = GameConfig.Instance.GetRoomConfig(room_type);
        // An unknown room type ends the call silently, with no request and no wait notification.
        if (roomData == null)
        {
            return;
        }

        // Only mahjong rooms are handled, so any other game_type falls through and nothing is
        // sent.
        if (EnumGameType.MahJong.ToString() == roomData.game_type)
        {
            SendEnterMahJongGame(room_type);
            Notification waitNotify = new Notification("ZHUAN_JU_HUA", this, 5);
            waitNotify.Send();
        }
    }

    public void SendGoBackGame()
    {
        Net.NetManager.GetInstance().SendMsgToServer("GoBackGame");
    }

    /// <summary>
    /// 进入麻将游戏
    /// </summary>
    private void SendEnterMahJongGame(string room_type)
    {
        mPlayerData.SelectGame = EnumGameType.MahJong.ToString();
        mPlayerData.SelectRoom = room_type;

        MsgEnterGame msg = new MsgEnterGame();
        // The request always carries "MJ_7" whatever room_type was passed in; the argument only
        // ends up in SelectRoom.
        msg.room_type = "MJ_7";
        Net.NetManager.GetInstance().SendMsgToServer("EG", msg);
    }

    private void RevcLeaveGame(Net.Message msg)
    {
        MemoryStream ms;
        byte[] tempBuff = msg.ReadBytes();
        ms = new MemoryStream(tempBuff);
        // The payload is deserialized before the null and empty checks, so the message is consumed
        // even when nothing is forwarded.
        MsgInt leaveGame = Game.Serial.Deserialize(ms, null, typeof(MsgInt)) as MsgInt;
        if (mPlayerData == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mPlayerData.SelectGame))
        {
            return;
        }
        // The notification name follows SelectGame: MahJong gives "MJ_LE", BIJI gives "CC_RRM" and
        // BlackJack gives "BJ_LE". Any other value drops the reply.
        if (mPlayerData.SelectGame.CompareTo(EnumGameType.MahJong.ToString()) == 0)
        {
            Notification tempNotify = new Notification(
                    "MJ_LE", this, leaveGame);
            tempNotify.Send();
        }
        else if (mPlayerData.SelectGame.CompareTo(EnumGameType.BIJI.ToString()) == 0)
        {
            Notification tempNotify = new Notification(
                    "CC_RRM", this, leaveGame);
            tempNotify.Send();
        }
        else if (mPlayerData.SelectGame.CompareTo(EnumGameType.BlackJack.ToString()) == 0)
        {
            Notification tempNotify = new Notification(
                    "BJ_LE", this, leaveGame);
            tempNotify.Send();
        }
    }

    private void NotifyNetTimeOut(Notification notify)
    {
        Notification tempNotify = new Notification(
                        "SAY_HELLO", this, MessageConfig.Instance.GetString(158));
        tempNotify.Send();
    }

    private void NotifyHallFocusState(Notification notify)
    {
    }

}
