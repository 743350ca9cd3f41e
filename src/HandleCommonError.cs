/*
 * Handles every server "ERR" message in one place. OnLoad fetches the sibling modules it updates
 * and registers handle_common_error for "ERR". Each message starts with an Int32 code cast to
 * TErrorType. The handler logs the code and closes ChrysanthemumGUI. Then, depending on the code,
 * it shows a MessageConfig string, stores extra fields read from the same message into PlayerData,
 * SyncData or MailModule, opens or closes UI, changes scene, or does nothing. Extra fields are
 * read only in the cases that expect them, so each case's reads must follow the server's layout
 * for that code.
 */
using SolnoVia;

public class HandleCommonError: BaseObject
{
    /// <summary>
    /// These are looked up from ModuleManager in OnLoad, so the handler relies on OnLoad having run
    /// and on those modules being registered.
    /// </summary>
    PlayerModule mPlayerModule;
    LoginModule mLoginModule;
    SMSModule mSMSModule;
    PlayerData mPlayerData;
    BackPackModule mBackPackModule;
    SyncData mSyncData;
    MailModule mMailModule;

    public HandleCommonError()
    {
        AutoRegisterToModuleManager = true;
    }

    protected override void OnLoad()
    {
        mPlayerModule = ModuleManager.Instance.GetModule<PlayerModule>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mLoginModule = ModuleManager.Instance.GetModule<LoginModule>();
        mSMSModule = ModuleManager.Instance.GetModule<SMSModule>();
        mBackPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        mSyncData = ModuleManager.Instance.GetModule<SyncData>();
        mMailModule = ModuleManager.Instance.GetModule<MailModule>();
        Net.NetManager.GetInstance().AddCallback("ERR", handle_common_error);
        base.OnLoad();
    }

    //错误码处理函数
    public void handle_common_error(Net.Message msg)
    {
        // The first Int32 is the error code; any remaining fields are specific to that code and
        // are read inside its case, in order.
        TErrorType error_type = (TErrorType)msg.ReadInt32();
        GameDebug.LogR(error_type.ToString());
        // This close runs before the switch, so every code, including those whose case is empty,
        // dismisses ChrysanthemumGUI.
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
        switch (error_type)
        {
            case TErrorType.ERR_NOT_ENOUGH_MONEY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(20));
                // The message carries the player's current money as an Int64 after the code. It is
                // stored before the GameIn check, so the balance updates even when no scene change
                // follows.
                long myMoney = msg.ReadInt64();
                mPlayerData.MONEY = myMoney;
                // Returning here skips the lobby reload: the player is sent to LobbyGUI only while
                // GameIn is true.
                if (!mPlayerData.GameIn){
                    return;
                }
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
                break;
            case TErrorType.ERR_SAFE_NOT_EQUAL:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(162));
                break;
            case TErrorType.ERR_SAFE_NO_SAFE:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(41));
                break;
            case TErrorType.ERR_SAFE_PROTECT:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(46));
                break;
            case TErrorType.ERR_BANK_GOLD_NOT_ENOUGH:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(48));
                break;
            case TErrorType.MALL_BUY_ERR_NOT_ENOUGH_GEM:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(184));
                break;
            case TErrorType.PAYSDK_CHECK_GEM:
                // The checksum arrives as a UInt64 but is cast to uint, so only the low 32 bits
                // are kept; for example 0x100000005 becomes 5.
                ulong gemCheckSum = msg.ReadUInt64();
                mSyncData.ItemCheckSum = (uint)gemCheckSum;

                break;
            // Codes whose case only breaks get no reaction beyond the log and the UI close above,
            // and any extra fields their messages carry are left unread.
            case TErrorType.ERR_SAFE_MOBILE_BIND:
                break;
            case TErrorType.ERR_LOGIN_PWD:
                break;
            case TErrorType.ERR_INCORRECT_TWO_PASSWORD:
                break;
            case TErrorType.ERR_SAME_SAFE:
                break;
            case TErrorType.ERR_INCORRECT_OLD_SAFE:
                break;
            case TErrorType.ERR_MOBILE_BINED:
                break;
            case TErrorType.ERR_MOBILE_BIND:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(304));
                break;
            case TErrorType.ERR_BOARD_IS_FULL:
                break;
            case TErrorType.ERR_PRIMARY_BANK_NOT_MOVE:
                // The money update comes first. Only when the current scene is a MahJongGameScenes
                // is CurrActiveExit set and a bare "LR" sent; the "LR" reply is handled by
                // HallModule's callback.
                long tempMoney = msg.ReadInt64();
                mPlayerData.MONEY = tempMoney;
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(119));
                MahJong.MahJongGameScenes tempMahJongGameScenes = Game.Instance.CurScene as MahJong.MahJongGameScenes;
                if (tempMahJongGameScenes == null)
                {
                    return;
                }
                tempMahJongGameScenes.CurrActiveExit = true;
                Net.NetManager.GetInstance().SendMsgToServer("LR");
                break;
            // Three mail codes carry a UInt64 mail id, and each of them removes that system mail
            // locally through DeleteSystemMail, whether the name says success or failure.
            // COMMON_MAIL_ERR_DELETE_MAIL_FAIL reads nothing.
            case TErrorType.COMMON_MAIL_ERR_DELETE_ATTACHMENT_FAIL:
                ulong deleteAttachmentFail = msg.ReadUInt64();
                mMailModule.DeleteSystemMail(deleteAttachmentFail);
                break;
            case TErrorType.COMMON_MAIL_ERR_DELETE_MAIL_FAIL:
                break;
            case TErrorType.COMMON_MAIL_ERR_DELETE_MAIL_SUCC:
                ulong deleteMailFail = msg.ReadUInt64();
                mMailModule.DeleteSystemMail(deleteMailFail);
                break;
            case TErrorType.COMMON_MAIL_ERR_GET_ATTACHMENT_SUCC:
                ulong getAttachmentFail = msg.ReadUInt64();
                mMailModule.DeleteSystemMail(getAttachmentFail);
                break;
            case TErrorType.ERR_GIVE_HORN_FAIL:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(302));
                break;
            case TErrorType.ERR_ALREADY_IN_ROOM:
                // The AlreadyInRoom flag is set on PlayerModule before the message is shown.
                mPlayerModule.SetFlag(TPlayerFlagBit.AlreadyInRoom);
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(18));
                break;
            case TErrorType.ERR_ROOM_NOT_EXIST:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(17));
                break;
            case TErrorType.MALL_ERR_INTERVAL_NOT_ENOUGH:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(129));
                break;
            case TErrorType.ERR_ITEM_FEW:
                break;
            case TErrorType.ERR_ITEM_FULL:
                break;
            case TErrorType.ERR_GIVE_ITEM_NUM:
                break;
            case TErrorType.ERR_NOT_ENOUGH_ITEM:
                break;
            case TErrorType.ERR_NO_THIS_LV_ROOM:
                break;
            case TErrorType.ERR_NO_THIS_AVATAR:
                break;
            case TErrorType.ERR_NOT_MONEY_AVATAR:
                break;
            case TErrorType.ERROR_MONEY_AVATAR:
                break;
            case TErrorType.MALL_BUY_ERR_NOT_ENOUGH_HORN:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(303));
                break;
            case TErrorType.MALL_BUY_ERR_EXCEED_MAX_COUNT:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(204));
                // This follows the same GameIn rule as ERR_NOT_ENOUGH_MONEY but reads no money
                // field.
                if (!mPlayerData.GameIn)
                {
                    return;
                }
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
                break;
            case TErrorType.ERR_OTHER_LOGIN:
                // No message is shown here: MahJongGameGUI is closed and LobbyGUI is loaded
                // whatever GameIn is.
                UIManager.GetInstance().CloseUI(EnumUIType.MahJongGameGUI);
                Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
                break;
            case TErrorType.ERR_RELOGIN:
                // Sends the same "ZHUAN_JU_HUA" notification with 5 as HallModule.OnEnter, then
                // calls SelectServer and CreateReloginTimer, in that order.
                Notification notify = new Notification("ZHUAN_JU_HUA", this, 5);
                notify.Send();
                mLoginModule.SelectServer();
                mLoginModule.CreateReloginTimer();
                break;
            case TErrorType.TARGET_IS_NOT_ONLINE:
                GameDebug.Log("Target is not online ");
                break;
            case TErrorType.NOT_HAS_ADD_FRIEND:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(11));
                break;
            case TErrorType.NOT_ENOUGH_CANDY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(12));
                break;
            case TErrorType.HAS_SEND_CANDY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(13));
                break;
            case TErrorType.HAS_GIVE_UP_FRIEND:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(14));
                break;
            case TErrorType.MOBILE_BIND_TIMEOUT:
                GameDebug.Log("TErrorType.MOBILE_BIND_TIMEOUT");
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(110));
                break;
            case TErrorType.MOBILE_BIND_ITEM_NOT_ENOUGH:
                break;
            case TErrorType.MOBILE_BIND_ERROR:
                GameDebug.Log("TErrorType.MOBILE_BIND_ERROR");
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(43));
                break;
            case TErrorType.ACTIVITY_FINAL_ACTIVE_GET_FALSE:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(107));
                break;
            case TErrorType.ACTIVITY_CHEQUE_CLOSE:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(108));
                break;
            case TErrorType.ACTIVITY_CHEQUE_EXIST:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(121));
                break;
            case TErrorType.NOT_ENOUGH_FRIENDLY_VALUE:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(100));
                break;
            case TErrorType.ACTIVITY_FLOP_NO_SURPLUS:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(148));
                break;
            case TErrorType.HELP_BANKRUPTCY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(307));
                break;
            case TErrorType.ALREADY_HELP_BANKRUPTCY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(306));
                break;
            case TErrorType.SHOP_ROLE_SEND_MAIL_SUCC:
                // The mail id becomes the content of "SEND_MAIL". A "HALL_SHOW_FRIEND_RED_POINT"
                // notification with null content follows it.
                ulong mailId = msg.ReadUInt64();
                Notification removeWaitLoop = new Notification("SEND_MAIL", this, mailId);
                removeWaitLoop.Send();

                Notification removeFriendView = new Notification("HALL_SHOW_FRIEND_RED_POINT", this, null);
                removeFriendView.Send();
                break;
            case TErrorType.PRIVATE_ROOM_RETURN_FAILED:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(305));
                break;
            case TErrorType.ERROR_MONEY:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(10));
                break;
            case TErrorType.CREATE_PRIVATE_ROOM:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(168));
                break;
            case TErrorType.ERROR_MPMS:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(169));
                break;
            case TErrorType.ERROR_JOIN_MPMS:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(170));
                break;
            case TErrorType.JOIN_PRIVATE_ROOM_ERR:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(171));
                // Besides the message, listeners are told through "JOIN_PRIVATE_ROOM_ERR" with
                // null content.
                Notification joinRoomErr = new Notification("JOIN_PRIVATE_ROOM_ERR", this, null);
                joinRoomErr.Send();
                break;
            case TErrorType.CONNOT_JOIN_OWN_MPMS:
                // This case and PRIVATE_ROOM_IN_GAME show fixed text rather than a MessageConfig
                // entry.
                GameMessage.ShowMessage("不能进入自己代开的房间");
                break;
            case TErrorType.CONNOT_JOIN_OTHER_GAME:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(172));
                break;
            case TErrorType.CONNOT_USE_THIS_MPMSTYPE:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(173));
                break;
            case TErrorType.CONNOT_CHANGE_ROOM_CARD:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(175));
                break;
            case TErrorType.ENOUGH_ROOM_CARD:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(186));
                // After message 186 the BuyRoomCardGUI is opened for the player.
                UIManager.GetInstance().OpenUI(EnumUIType.BuyRoomCardGUI);
                break;
            case TErrorType.PRIVATE_ROOM_IN_GAME:
                GameMessage.ShowMessage("游戏已经开始！");
                break;
            case TErrorType.ERR_NOT_ENOUGH_ENDOW:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(247));
                break;
            case TErrorType.SAFE_NOT_ENOUGH:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(246));
                // This repeats the ChrysanthemumGUI close already done before the switch.
                UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
                break;
            case TErrorType.TASK_ACTIVE_ERR_ACTIVE_LACK:
                GameMessage.ShowMessage(MessageConfig.Instance.GetString(707));
                break;
            // Unlisted codes end after the log and the UI close.
            default:
                break;
        }
    }
}
