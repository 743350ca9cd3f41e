/*
 * Detail screen for one game of the room history. It listens for BJ_GUI_ROOMUSERDETAIL, a name
 * ending in a space. For each player card log it receives, it adds a cell to the grid and sets the
 * player's name when the scene knows the action_id. It then fills that cell's cards and happy
 * types.
 */
using System.Collections.Generic;
using UnityEngine;
using BiJi;
using SolnoVia;

public class BiJiRoomPeopleDetailGUI : BaseUI
{
    public UISprite mSpriteClose;

    public UIGrid mGrid;

    public GameObject objItem;

    public BiJiModule mBiJiModule;

    public BiJiGameScene mBiJiGameScene;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiRoomPeopleDetailGUI;
    }

    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("BJ_GUI_ROOMUSERDETAIL ", InitRoomUserDetail);
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, CloseUI);
        
        mBiJiGameScene = Game.Instance.CurScene as BiJiGameScene;
    }

    //关闭界面
    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomPeopleDetailGUI);
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("BJ_GUI_ROOMUSERDETAIL ", InitRoomUserDetail);
        base.OnRelease();
    }

    /// <summary>
    /// Each notification adds cells without clearing the grid, and the grid is not repositioned
    /// here.
    /// </summary>
    private void InitRoomUserDetail(Notification notify)
    {
        if (null == notify)
        {
            return;
        }
        if (null == notify.Content)
        {
            return;
        }

        List<MsgCCPlayerCardLog> list_log = notify.Content as List<MsgCCPlayerCardLog>;

        if (null == list_log)
        {
            return;
        }
        for (int i = 0; i < list_log.Count; i++)
        {
            GameObject item = NGUITools.AddChild(mGrid.gameObject, objItem);
            if (null == item)
            {
                continue;
            }
            BiJiRoomPeopleDetailCellGUI itemgui = item.GetComponent<BiJiRoomPeopleDetailCellGUI>();
            if (null == itemgui)
            {
                continue;
            }
            
            BiJiPlayer player = mBiJiGameScene.GetRolePlayer(list_log[i].action_id);
            // An action_id the scene does not know leaves StrName at its default, so the name
            // label gets that default.
            if (player != null)
            {
                itemgui.StrName = player.PlayerInfo.name;
            }
            itemgui.ResetPeopleDetailCell(list_log[i]);
        }
    }
}
