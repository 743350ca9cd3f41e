/*
 * One row of the room history. It shows the game number and each player's scores. Clicking its
 * info button opens the detail screen for that game and passes the row's copy of the card logs
 * through a notification.
 */
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

public class BiJiRoomInfoItemGUI : MonoBehaviour
{
    public List<BiJiRoomInfoPeopleGUI> peopleList;
    public UILabel mlableCount;

    public UISprite mButtonInfo;

    private List<MsgCCPlayerCardLog> list_log;

    void Awake()
    {
        UIManager.SetButtonEventHandler(mButtonInfo.gameObject, EnumButtonEvent.OnClick, ButtonInfo);
    }

    private void ButtonInfo(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().OpenUI(EnumUIType.BiJiRoomPeopleDetailGUI);
        if(list_log != null)
        {
            // The notification name ends in a space and must match the listener in
            // BiJiRoomPeopleDetailGUI exactly. The screen is opened before the send because that
            // listener is added in the screen's OnLoad.
            Notification notify = new Notification("BJ_GUI_ROOMUSERDETAIL ", this, list_log);
            notify.Send();
        }
    }

    public void RefreshInfo(int index,List<MsgCCPlayerCardLog> logs)
    {
        // Keeps its own copy of the list for the info button. The game number is one-based, so
        // index 0 shows as 第1把.
        list_log = new List<MsgCCPlayerCardLog>(logs);
        mlableCount.text = "第" + (index+1).ToString() + "把";
        if (logs != null)
        {
            for (int i = 0; i < logs.Count; i++)
            {
                // Score slots follow log order, so peopleList needs at least as many entries as
                // the log has.
                if (logs[i] != null && peopleList[i] != null)
                {
                    peopleList[i].RefreshScore(logs[i].happy_card_type, logs[i].score,logs[i].happy_score,logs[i].show_down_score);
                }
            }
        }
    }
}
