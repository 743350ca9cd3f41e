/*
 * Shows the per-game history of a BiJi room as a list. On load it asks BiJiModule for the room's
 * player logs and sends a ZHUAN_JU_HUA notification. When BJ_GUI_REFRESH_ROOMUSERINFO arrives, it
 * closes ChrysanthemumGUI and puts player names from the first log into header labels. It then
 * grows or shrinks the grid to one item per log and fills each item with its game's card logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;
using NetProto;
using NetPool;
using Net;

public class BiJiRoomInfoGUI : BaseUI
{
    public UISprite mSpriteClose;
    
    public UIButton mButtonClose;

    public UIGrid mGrid;

    public BiJiModule mBiJiModule;

    public BiJi.BiJiGameScene mBiJiGameScene;

    public GameObject objItem;

    /// <summary>
    /// Header labels indexed by position in the first game's play_card_log; there must be at least
    /// as many labels as that log has entries.
    /// </summary>
    public List<UILabel> mLableList; 
    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiRoomInfoGUI;
    }

    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("BJ_GUI_REFRESH_ROOMUSERINFO", InitRoomUserInfo);
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, CloseUI);
        mBiJiModule = ModuleManager.Instance.GetModule<BiJiModule>();
        mBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (mBiJiModule != null)
        {
            // Only sends the request; InitRoomUserInfo runs when BJ_GUI_REFRESH_ROOMUSERINFO is
            // posted, not here.
            mBiJiModule.SendBiJiRoomUserInFo();
            Notification notify = new Notification("ZHUAN_JU_HUA", this, 5);
            notify.Send();
        }
    }
    
    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRoomInfoGUI);
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("BJ_GUI_REFRESH_ROOMUSERINFO", InitRoomUserInfo);
        base.OnRelease();
    }
    
    private void InitRoomUserInfo(Notification notify)
    {
        if (mBiJiGameScene == null)
        {
            return;
        }
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);

        int count = mBiJiModule.PlayerGameLog.Count;
        int childcount = mGrid.GetChildList().Count;

        // Names come only from game 0's log, so the header order follows the action_id order in
        // that log. A player the scene cannot find leaves that label unchanged.
        if (count >= 1)
        {
            //刷新玩家昵称
            if (mBiJiModule.PlayerGameLog[0] != null)
            {
                for (int i = 0; i < mBiJiModule.PlayerGameLog[0].play_card_log.Count; i++)
                {
                    BiJi.BiJiPlayer BiJiPlayer = mBiJiGameScene.GetRolePlayer(mBiJiModule.PlayerGameLog[0].play_card_log[i].action_id);
                    if (BiJiPlayer != null)
                    {
                        mLableList[i].text = BiJiPlayer.PlayerInfo.name;
                    }
                }
            }
        }
        

        // Reuses existing items and adds or removes only the difference. Three children and five
        // logs adds two items; five children and three logs destroys the last two. Either way
        // childcount ends equal to count.
        if (childcount != count)
        {
            //添加
            for (;childcount < count; childcount++)
            {
                GameObject item = NGUITools.AddChild(mGrid.gameObject, objItem);
                if (null == item)
                {
                    return;
                }
            }
            //删除
            for (; count < childcount; childcount--)
            {
                GameObject item = mGrid.GetChild(childcount - 1).gameObject;
                if (null == item)
                {
                    return;
                }
                item.transform.SetParent(mGrid.transform);
                // Object.Destroy takes effect at the end of the frame, and the fill loop below
                // reads only indices under the new count.
                UnityEngine.Object.Destroy(item);
            }
            
        }
        //刷新数据
        for (int i = 0; i < childcount; i++)
        {
            GameObject item = mGrid.GetChild(i).gameObject;
            if (null == item)
            {
                return;
            }
            BiJiRoomInfoItemGUI itemgui = item.GetComponent<BiJiRoomInfoItemGUI>();
            if (null == itemgui)
            {
                return;
            }
            itemgui.RefreshInfo(i, mBiJiModule.PlayerGameLog[i].play_card_log);
        }
        mGrid.Reposition();

    }
}
