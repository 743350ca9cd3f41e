/*
 * Holds the options picked for a new private room (room type, tab, consume id, score, AA pay and
 * special-kind flags) and turns them into server requests. CreateRoom first checks the backpack
 * against the room cost. It then sends "PCM", swaps the create window for the ChrysanthemumGUI and
 * sends a countdown notification; JoinPrivateRoom does the same with "EPR". Room-relieve requests
 * go out as "MJ_RE", and the "MJ_NRE" and "MJ_ORE" replies registered in OnLoad are decoded and
 * rebroadcast as notifications under the same keys. The options persist between calls until
 * ResetData or the setters change them.
 */
using Net;
using System.IO;
using ProtoBuf;
using UnityEngine;
using SolnoVia;

/// <summary>
/// 私人房
/// </summary>
public class PrivateRoomModule : BaseObject
{
    public PrivateRoomModule()
    {
        AutoRegisterToModuleManager = true;
    }


    /// <summary>
    /// Fetched in OnLoad; CreatePrivateRoomLimit reads it, so CreateRoom needs OnLoad to have run
    /// first.
    /// </summary>
    private BackPackModule mBackPackModule;

    private TGameRoomKind mSelectPlaying = TGameRoomKind._GameRoomKindScore;

    public TGameRoomKind SelectPlaying
    {
        set { mSelectPlaying = value; }
        get { return mSelectPlaying; }
    }

    private string mRoomType = "RF_BJ";

    /// <summary>
    /// 房间玩法
    /// </summary>
    public string RoomType
    {
        set { mRoomType = value; }
        get { return mRoomType; }
    }

    EnumRoomTab mEnumGameKindTab = EnumRoomTab.BIJI;
    /// <summary>
    /// 房间玩法
    /// </summary>
    public EnumRoomTab EnumGameKindTab
    {
        set { mEnumGameKindTab = value; }
        get { return mEnumGameKindTab; }
    }

    private int mConsumeID = 301;
    /// <summary>
    ///选择房卡数量
    /// </summary>
    public int ConsumeID
    {
        set { mConsumeID = value; }
        get { return mConsumeID; }
    }

    TGameSpecialKind mSpecialKind;
    /// <summary>
    /// 私人房消耗模式
    /// </summary>
    public TGameSpecialKind SpecialKind
    {
        set { mSpecialKind = value; }
        get { return mSpecialKind; }
    }

    bool mHuier = false;
    /// <summary>
    /// 赖子模式
    /// </summary>
    public bool Huier
    {
        set { mHuier = value; }
        get { return mHuier; }
    }

    bool mIsDianPao = false;
    /// <summary>
    /// 点炮包辅助模式
    /// </summary>
    public bool IsDianPao
    {
        set { mIsDianPao = value; }
        get { return mIsDianPao; }
    }

    bool mAAPay = false;
    /// <summary>
    /// AA支付
    /// </summary>
    public bool AAPay
    {
        set { mAAPay = value; }
        get { return mAAPay; }
    }

    uint mScore = 0;


    protected override void OnLoad()
    {
        mBackPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        NetManager.GetInstance().AddCallback("MJ_NRE", RevcNRERelieveRoom);
        NetManager.GetInstance().AddCallback("MJ_ORE", RevcORERelieveRoom);

        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public void ChangeFlowerNumber(int number)
    {
        // Cast to uint and sent by CreateRoom as the room score; a negative number wraps, so -1
        // becomes 4294967295.
        mScore = (uint)number;
    }

    public void InItRoomTab(string type)
    {
        // Every type, known or not, selects the BIJI tab with room type "RF_BJ".
        switch (type)
        {
            case "RF_BJ":
                {
                    mEnumGameKindTab = EnumRoomTab.BIJI;
                    mRoomType = "RF_BJ";
                    break;
                }
            default:
                {
                    mEnumGameKindTab = EnumRoomTab.BIJI;
                    mRoomType = "RF_BJ";
                    break;
                }
        }
    }

    public void SetDianPao()
    {
        // Toggles the flag and keeps mSpecialKind in step: on sets the dian pao kind, and off
        // resets it to none.
        mIsDianPao = !mIsDianPao;

        if (mIsDianPao)
        {
            mSpecialKind = TGameSpecialKind.game_special_kind_setdianpaobaofu;
        }
        else
        {
            mSpecialKind = TGameSpecialKind.game_special_kind_none;
        }
    }

    /// <summary>
    /// 用户选择玩法模式
    /// </summary>
    /// <param name="State"></param>
    public void SelectPlayingMonthed(TGameRoomKind State)
    {
        mSelectPlaying = State;
        // The notification carries no payload; the new value is read through SelectPlaying.
        Notification not = new Notification("REFRESH_SELECT_PLAYING", this, null);
        not.Send();
    }

    public void CreateRoom()
    {
        if (!CreatePrivateRoomLimit())
        {
            return;
        }

        MsgCreatePrivateRoom msgRoom = new MsgCreatePrivateRoom();
        msgRoom.room_type = mRoomType;
        msgRoom.consume_id = (uint)ConsumeID;
        msgRoom.score = mScore;
        // special_kind is built here from none plus the AA-pay flag only; mSpecialKind is not
        // copied into the message.
        msgRoom.special_kind = (uint)TGameSpecialKind.game_special_kind_none;  //初始化赋值
        if (mAAPay)
        {
            msgRoom.special_kind = msgRoom.special_kind | (uint)TGameSpecialKind.game_special_kind_aapay;
        }
        NetManager.GetInstance().SendMsgToServer("PCM", msgRoom);

        UIManager.GetInstance().CloseUI(EnumUIType.CreateMahJongPrivateRoomGUI);
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        // The 5 is the payload of the countdown notification; JoinPrivateRoom sends 3 instead.
        Notification not = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, 5);
        not.Send();
    }


    public void ResetData()
    {
        // These values differ from the field initializers ("HY_GDY" and RunFast instead of "RF_BJ"
        // and BIJI). Huier, IsDianPao and SelectPlaying are left unchanged.
        mRoomType = "HY_GDY";
        mEnumGameKindTab = EnumRoomTab.RunFast;
        mSpecialKind = TGameSpecialKind.game_special_kind_none;
        mScore = 0;
        mConsumeID = 301;
        mAAPay = false;
    }

    /// <summary>
    /// 加入私人房
    /// </summary>
    /// <param name="RoomNumber"></param>
    public void JoinPrivateRoom(int RoomNumber)
    {
        MsgEnterPrivateRoom msgEnter = new MsgEnterPrivateRoom();
        // The int room number is cast to ulong for room_id.
        msgEnter.room_id = (ulong)RoomNumber;
        msgEnter.app_name = Game.Instance.GetAPPName();
        NetManager.GetInstance().SendMsgToServer("EPR", msgEnter);
        UIManager.GetInstance().OpenUI(EnumUIType.ChrysanthemumGUI);
        Notification not = new Notification("ZHUAN_JU_HUA_COUNT_DOWN", this, 3);
        not.Send();
    }

    #region 我要离开房间
    /// <summary>
    /// 请求解散房间
    /// </summary>
    /// <param name="IsRelieve"></param>
    public void SendRequestRelieveRoom(bool IsRelieve)
    {
        MsgBool msg = new MsgBool();
        msg.val = IsRelieve;
        NetManager.GetInstance().SendMsgToServer("MJ_RE", msg);
    }

    /// <summary>
    /// 请求解散房间回调
    /// </summary>
    /// <param name="msg"></param>
    void RevcNRERelieveRoom(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        // The reply body is decoded into MsgInt and forwarded unchanged under "MJ_NRE"; this
        // module keeps no copy.
        MsgInt curData = Game.Serial.Deserialize(stream, null, typeof(MsgInt)) as MsgInt;
        Notification not = new Notification("MJ_NRE", this, curData);
        not.Send();
    }

    /// <summary>
    /// 解散房间状态刷新
    /// </summary>
    /// <param name="msg"></param>
    void RevcORERelieveRoom(Message msg)
    {
        MemoryStream stream = new MemoryStream(msg.ReadBytes());
        MsgRoleStateCount curData = Game.Serial.Deserialize(stream, null, typeof(MsgRoleStateCount)) as MsgRoleStateCount;
        Notification not = new Notification("MJ_ORE", this, curData);
        not.Send();
    }

    #endregion
    //检查钻石是否够用
    private bool CreatePrivateRoomLimit()
    {
        // Compares the room cost for the chosen ConsumeID with the count of the item the private
        // room config points to. A missing config returns false with no message. A shortfall shows
        // a configured message and opens the buy-card window; for example, a cost of 3 with 2 held
        // fails.
        int CardData = GameCreateRoomCost.Instance.GetCreatePrivateRoomCard((uint)ConsumeID);

        PrivateRoomData roomData = ClientConfig.Instance.GetPrivateRoomData();
        if (roomData == null)
        {
            return false;
        }

        int itemCount = mBackPackModule.GetItemCount(roomData.id);
        if (itemCount < CardData)
        {
            GameMessage.ShowMessage(MessageConfig.Instance.GetString(186));
            UIManager.GetInstance().OpenUI(EnumUIType.BuyRoomCardGUI);
            return false;
        }
        return true;
    }

}
