/*
 * One row in the list of rooms opened for others. ShowInfo clears the row, then fills in the time,
 * the padded room id, the game count and the player slots. NiuNiuInfo then builds the rule text
 * from bit flags and shows or hides the controls depending on whether any game has been played.
 * Invite shares the room id, read back from its label, along with the rule text. Dissolve sends
 * the stored roomID to RecordModule.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
using MessageID;
using Common_DS.UI_DS;

public class HelpCreatRoomCellGUI : MonoBehaviour
{
    public UILabel mLabelGameType;
    public UILabel mLabelRoomID;
    public UILabel mLabelTime;
    public UILabel mLableBaShu;
    public UILabel mLableBa;
    public UIButton mButtonInvite;
    public UIButton mButtonDissRoom;
    public GameObject mObj;
    public UILabel mLableNowQuanShu;

    /// <summary>
    /// Set by ShowInfo and read by EventDissRoom. It stays 0 until a non-null info has been shown.
    /// </summary>
    private long roomID;

    public List<HelpCreatRoomPeopleGUI> peopleList;
    public MsgTempRoomInfo msgTempRoomInfo;

    private RecordModule mRecordModule;

    private void Start()
    {
        mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
        UIManager.SetButtonEventHandler(mButtonInvite.gameObject, EnumButtonEvent.OnClick, EventInvite, 0, 0);
        UIManager.SetButtonEventHandler(mButtonDissRoom.gameObject, EnumButtonEvent.OnClick, EventDissRoom, 0, 0);
    }
    // 重置数据
    private void ResetData()
    {
        mLabelGameType.text = string.Empty;
        mLabelRoomID.text = string.Empty;
        mLabelTime.text = string.Empty;
        mLableBaShu.text = string.Empty;
        mLableBa.text = string.Empty;
        mLableNowQuanShu.text = string.Empty;
        // After the reset, every player slot is visible but empty.
        for (int i = 0; i < peopleList.Count; i++)
        {
            peopleList[i].Reset();
            peopleList[i].gameObject.SetActive(true);
        }
    }

    // 显示信息
    public void ShowInfo(MsgTempRoomInfo info)
    {
        ResetData();
        // Null info leaves the row blank but keeps the previous msgTempRoomInfo and roomID.
        if (info == null) return;
        msgTempRoomInfo = info;
        mLabelTime.text = Utilities.getDateAndTimeText(info.game_time);
        // The id is padded to six digits, so 4213 becomes "004213". EventInvite parses this text
        // back, giving 4213.
        mLabelRoomID.text = info.room_id.ToString().PadLeft(6, '0');
        roomID = info.room_id;
        mLableBaShu.text = info.game_count.ToString();
        // Slots are indexed by player position, so player_info must not hold more entries than
        // peopleList.
        for (int i = 0; i < info.player_info.Count; i++)
        {
            peopleList[i].gameObject.SetActive(true);
            // Entries that are null or have id 0 leave their slot visible but blank.
            if (info.player_info[i] != null && info.player_info[i].id != 0 && peopleList[i] != null)
                peopleList[i].RefreshGUI(info.player_info[i].name, info.player_info[i].id, info.player_info[i].usename);

        }

        NiuNiuInfo(info);
    }
    // 显示牛牛房间信息
    private void NiuNiuInfo(MsgTempRoomInfo info)
    {
        // Flags are read in a fixed order: entry 0, 2, 1, 3, 4 and then 6. Entry 5 is not read.
        // Each set bit appends one message string. Only the two entry 0 strings are appended
        // without a comma. For example, entry 0 with value 1 and entry 2 with value 2 give message
        // 600, then ",", then message 605.
        string mGameLabel = string.Empty;
        // Entries up to index 6 of other_info_kind are read, so the rule text is built only when
        // the list holds at least seven entries.
        if (info.other_info_kind.Count > 6)
        {
            if ((info.other_info_kind[0].info & 1) > 0)
                mGameLabel += MessageConfig.Instance.GetString(600);
            if ((info.other_info_kind[0].info & 2) > 0)
                mGameLabel += MessageConfig.Instance.GetString(601);
            if ((info.other_info_kind[2].info & 1) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(604);
            }
            if ((info.other_info_kind[2].info & 2) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(605);
            }
            if ((info.other_info_kind[1].info & 1) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(602);
            }
            if ((info.other_info_kind[1].info & 2) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(603);
            }
            if ((info.other_info_kind[3].info & 1) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(606);
            }
            if ((info.other_info_kind[3].info & 2) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(607);
            }
            if ((info.other_info_kind[3].info & 4) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(608);
            }
            if ((info.other_info_kind[4].info & 1) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(609);
            }
            if ((info.other_info_kind[4].info & 2) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(610);
            }
            if ((info.other_info_kind[6].info & 1) > 0)
            {
                mGameLabel += ",";
                mGameLabel += MessageConfig.Instance.GetString(708);
            }
        }
        // A comma is added only if some rule text came before, so with no flags set the text is
        // just the game count followed by 把.
        if (mGameLabel != string.Empty)
            mGameLabel += ",";
        mGameLabel += GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(info.consume_id);
        mGameLabel += "把";
        mLabelGameType.text = mGameLabel;
        // A positive game_count means play has started. mObj is hidden, "played / total" is shown,
        // and both button sprites get alpha 0. Otherwise the sprites get alpha 1 and the progress
        // text is cleared.
        if (info.game_count > 0)
        {
            mObj.SetActive(false);
            mLableNowQuanShu.text = info.game_count + " / " + GameCreateRoomCost.Instance.GetCreateRoomBureauNumber(info.consume_id) + "把";
            mButtonInvite.tweenTarget.GetComponent<UISprite>().alpha = 0f;
            mButtonDissRoom.tweenTarget.GetComponent<UISprite>().alpha = 0f;
        }
        else
        {
            mObj.SetActive(true);
            mLableNowQuanShu.text = string.Empty;
            mButtonInvite.tweenTarget.GetComponent<UISprite>().alpha = 1f;
            mButtonDissRoom.tweenTarget.GetComponent<UISprite>().alpha = 1f;
        }
    }
    // 邀请
    private void EventInvite(ButtonScript obj, object args, int param1, int param2)
    {
        // 邀请玩家
        ShareModule mShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        if (mShareModule == null) return;
        int msgID = 12000008;
        // int.Parse reads back the zero-padded label text written by ShowInfo.
        mShareModule.OpenDaiKai(msgID, int.Parse(mLabelRoomID.text), mLabelGameType.text);

        // GetCurrentShare is read after OpenDaiKai, and that share data is the notification
        // content.
        Notification notify1 = new Notification("SHARE_DAIKAI_WECHAT", this, mShareModule.GetCurrentShare());
        notify1.Send();

    }
    // 解散房间
    private void EventDissRoom(ButtonScript obj, object args, int param1, int param2)
    {
        RecordModule mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
        // The room sent is the one from the last ShowInfo call with a non-null info.
        mRecordModule.SendDissHelpRoom(roomID);


        Notification notify3 = new Notification("ZHUAN_JU_HUA", this, 5);
        notify3.Send();
    }
}
