/*
 * Reacts to two show-down notifications from the message controller: BJ_GU_SSD only tidies the
 * windows and keeps the payload, while BJ_GU_SD also schedules the show-down windows through a
 * coroutine. Both handlers store the payload in mShowDown, which the ShowDown property exposes to
 * other code. The coroutine runs on Game.Instance and reads PlayerData and the current
 * BiJiGameScene after its delays, so it acts on the state at that moment rather than on the state
 * when the notification arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

/// <summary>
/// 农游戏流程判断
/// </summary>
public class BiJiShowDownModule : BaseObject
{
    SolnoVia.MsgCCRoomShowDown mShowDown = null;

    public SolnoVia.MsgCCRoomShowDown ShowDown
    {
        set
        {
            mShowDown = value;
        }
        get
        {
            return mShowDown;
        }
    }
    PlayerData mPlayerData = null;
    PlayerModule mPlayerModule = null;
    EnumShowDownTab enumTabTpye;
    public EnumShowDownTab TABTPYE
    {
        set
        {
            enumTabTpye = value;
        }
        get
        {
            return enumTabTpye;
        }
    }
    public BiJiShowDownModule()
    {
        AutoRegisterToModuleManager = true;

    }
    protected override void OnLoad()
    {
        mPlayerData = ModuleManager.Instance.GetModule(typeof(PlayerData)) as PlayerData;
        mPlayerModule = ModuleManager.Instance.GetModule(typeof(PlayerModule)) as PlayerModule;
        MessageController.Instance.AddNotification("BJ_GU_SD", NotifyShowDown);
        MessageController.Instance.AddNotification("BJ_GU_SSD", NotifySmallShowDown);
        base.OnLoad();
    }
    protected override void OnRelease()
    {

        MessageController.Instance.RemoveNotification("BJ_GU_SD", NotifyShowDown);
        MessageController.Instance.RemoveNotification("BJ_GU_SSD", NotifySmallShowDown);

        base.OnRelease();
    }

    /// <summary>
    /// Closes the card, dissolve and remind windows before checking the scene, so they close even
    /// outside a BiJi scene. The stored payload becomes null if Content is not a MsgCCRoomShowDown.
    /// </summary>
    private void NotifySmallShowDown(Notification notify)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);
        var lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        mShowDown = notify.Content as SolnoVia.MsgCCRoomShowDown;
    }

    private void NotifyShowDown(Notification notify)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
        var lBiJiGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (lBiJiGameScene == null)
        {
            return;
        }
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        mShowDown = notify.Content as SolnoVia.MsgCCRoomShowDown;
        Game.Instance.StartCoroutine(WaitOpenShowDownGUI());
        
    }

    /// <summary>
    /// Waits 0.5 s, then opens BiJiShowDownGUI if the player is still in a game and the scene is
    /// still a BiJiGameScene. When the game count has reached the total, for example 8 of 8, it
    /// waits 3.5 s more, about 4 s after the notification, and swaps to BiJiPrivateShowDownGUI. If
    /// the scene changed during the wait it sends BJ_RT_DA instead; if GameIn is false it does
    /// nothing.
    /// </summary>
    IEnumerator WaitOpenShowDownGUI()
    {
        yield return new WaitForSeconds(0.5f);
        if (mPlayerData.GameIn)
        {
            var mScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
            if (mScenes != null)
            {
                Notification notifi1 = new Notification("BJ_RF_EF", this,false);
                notifi1.Send();
                UIManager.GetInstance().OpenUI(EnumUIType.BiJiShowDownGUI);
                //局数相等进入权限判断

                if (mScenes.CurrGameCount >= mScenes.CurrAllGameCount)
                {
                    yield return new WaitForSeconds(3.5f);

                    UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
                    UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);
                    UIManager.GetInstance().OpenUI(EnumUIType.BiJiPrivateShowDownGUI);
                }
               
            }
            else
            {
                Notification notifi = new Notification("BJ_RT_DA", this, null);
                notifi.Send();
            }
            
        }
    }
}
