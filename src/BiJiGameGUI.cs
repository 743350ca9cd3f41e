/*
 * Drives a five-seat card table screen by reacting to named notifications from MessageController:
 * OnLoad registers one handler per notification name and OnRelease removes them, so the two lists
 * must stay paired. Handlers read players, counts and room state from the current BiJiGameScene
 * and push them into the seat widgets, the center hint and the tools list. NotifiSimulateGUI
 * redraws the table for a given room state by sending a chain of notifications that mostly loop
 * back into this class's own handlers, then rebuilding each seat's cards. At the end of a round,
 * NotifiShowEndCard starts timed coroutines that reveal card groups by ranking, then scores and
 * effects. Seat lookups all go through mSeatslist and each seat's BindRoleId, so NotifiBindSeats
 * has to run before handlers that resolve players by seat.
 */
using BiJi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolnoVia;

public class BiJiGameGUI : BaseUI
{
    public BiJiToolsList mToolsList;

    public BiJiSeatsBottom mSeatsBottom;
    public BiJiSeatsLeft mSeatsLeft;
    public BiJiSeatsLast mSeatsLast;
    public BiJiSeatsRight mSeatsRight;
    public BiJiSeatsCenter mSeatsCenter;
    public BiJiCenterHint mCenterHint;

    /// <summary>
    /// Filled once in OnLoad in the order bottom, right, center, left, last, which is the order
    /// NotifiBindSeats walks the seats with GetNextSeats; GetSeats and every per-seat loop iterate
    /// this list.
    /// </summary>
    private List<BiJiBaseSeats> mSeatslist = new List<BiJiBaseSeats>();
    /// <summary>
    /// Set in OnLoad from the current scene; stays null if that scene is not a BiJiGameScene, and
    /// most handlers dereference it without a check.
    /// </summary>
    private BiJiGameScene mGameScenes;
    private PlayerData mPlayerData;
    /// <summary>
    /// Only read in the TCC_ROOM_STATE_OVER branch of NotifiSimulateGUI, where its
    /// RunFastRoomData.player_list refreshes the scene's players and hand cards.
    /// </summary>
    private BiJiModule mRunFastModule;
    private BiJiPlayer mRunFastPlayer;

    public BiJiCommonEffect mBiJiCommonEffect;
    //提示
    public UILabel mLableTipsInfo;

    public UITexture mBg;
    /// <summary>
    /// NotifiRefreshBG picks mBg1 when the setting module's BG value is "bg1" and mBg2 for any
    /// other value.
    /// </summary>
    public Texture mBg1, mBg2;
    public BiJiGameGUI()
    { }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiGameGUI;
    }

    #region mono
    /// <summary>
    /// Wires the screen up: resolves scene and modules, fills the seat list, registers every
    /// notification handler, applies the background, then loads the tools list and the base UI.
    /// </summary>
    protected override void OnLoad()
    {
        // When the current scene is not a BiJiGameScene the method returns here, so no handler is
        // registered and neither mToolsList.OnLoad nor base.OnLoad runs.
        mGameScenes = Game.Instance.CurScene as BiJiGameScene;
        if (mGameScenes == null)
        { return; }


        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mRunFastModule = ModuleManager.Instance.GetModule<BiJiModule>();

        // The list order decides iteration order in every per-seat loop, and GetSeats returns the
        // first seat whose BindRoleId matches.
        mSeatslist.Add(mSeatsBottom);
        mSeatslist.Add(mSeatsRight);
        mSeatslist.Add(mSeatsCenter);
        mSeatslist.Add(mSeatsLeft);
        mSeatslist.Add(mSeatsLast);

        // Each name registered here needs a matching RemoveNotification in OnRelease with the same
        // name string and handler method, or the controller would keep calling into this screen
        // after release.
        MessageController.Instance.AddNotification("BJ_WT_SE", NotifiWaitState);
        MessageController.Instance.AddNotification("BJ_SC_SE", NotifiFirstCardState);
        MessageController.Instance.AddNotification("BJ_OTC_SE", NotifiOutCardState);
        MessageController.Instance.AddNotification("BJ_UR_AN", NotifiUserActionState);
        MessageController.Instance.AddNotification("REF_HEAD", NotifiRefreshHead);
        MessageController.Instance.AddNotification("BJ_RT_DA", NotifiResetData);
        MessageController.Instance.AddNotification("BJ_RE_CD", NotifiResetCardData);

        MessageController.Instance.AddNotification("BJ_UR_RY", NotifiRefreshReady);
        MessageController.Instance.AddNotification("BJ_RE_RD", NotifiRefreshRoomData);
        MessageController.Instance.AddNotification("BJ_BD_SS", NotifiBindSeats);
        MessageController.Instance.AddNotification("BJ_SS_HD", NotifiShowStateHead);
        MessageController.Instance.AddNotification("REF_NICKNAME", NotifiRefreshNickName);

        MessageController.Instance.AddNotification("MJ_CT_HD", new ControllerHandler(NotifiCreateHandCard));
        MessageController.Instance.AddNotification("BJ_FT_CD", NotifiFirstCard);
        MessageController.Instance.AddNotification("BJ_SS_CT", new ControllerHandler(NotifiShowStateCenterHint));
        MessageController.Instance.AddNotification("BJ_TM_CT", new ControllerHandler(NotifiShowTimeCenterHint));
        MessageController.Instance.AddNotification("BJ_ST_CE", new ControllerHandler(NotifiSelectChoice));
        MessageController.Instance.AddNotification("BJ_RF_SE", NotifiRefreshScore);
        MessageController.Instance.AddNotification("BJ_HB_HD", NotifiHideBottomHead);
        MessageController.Instance.AddNotification("BJ_HD_RD", NotifiRefreshButton);
        MessageController.Instance.AddNotification("BJ_UI_CA", NotifiRefreshCard);
        MessageController.Instance.AddNotification("BJ_GA_CO", NotifiRefreshGameCount);
        MessageController.Instance.AddNotification("BJ_ST_GI", new ControllerHandler(NotifiSimulateGUI));
        
        MessageController.Instance.AddNotification("BJ_RF_EF", NotifiEffect);
        MessageController.Instance.AddNotification("MJ_BT_PW", NotifiRefreshBatteryPower);
        MessageController.Instance.AddNotification("TipItem", NotifiSendGift);
        MessageController.Instance.AddNotification("BJ_SH_EH", NotifiShowEndCard);

        MessageController.Instance.AddNotification("BJ_PL_OL", NotifiRefreshOfflineState);
        MessageController.Instance.AddNotification("TEXT_CHANNEL", NotifyRefreshFriendText);
        MessageController.Instance.AddNotification("FACE_CHANNEL", NotifyRefreshFriendFace);
        MessageController.Instance.AddNotification("CHAT_PLAY_CHANNEL_IM", NotifyRefreshFriendIMAnimation);
        MessageController.Instance.AddNotification("CHAT_END_CHANNEL_IM", NotifyRefreshFriendEndAnimation);
        MessageController.Instance.AddNotification("BJ_RS_CT", NotifiResetTimerCenterHint);
        MessageController.Instance.AddNotification("BJ_SH", NotifiShowHint);
        MessageController.Instance.AddNotification("BJ_GSC", NotifiShoScore);

        MessageController.Instance.AddNotification("BJ_RF_TIPS", NotifiTipsInfo);//新加一条提示信息
        MessageController.Instance.AddNotification("BJ_HIDE_TIPS", NotifiTipsHide);//隐藏提示信息
        MessageController.Instance.AddNotification("BJ_GUI_SHOWOPERATEPANLE", NotifiShowOperateCard);//显示玩家操作面板
        MessageController.Instance.AddNotification("BJ_CDSTC", NotifiGetSTCCard);//请求扫天成牌型
        MessageController.Instance.AddNotification("BJ_OTSM", NotifiSubmited);//出牌
        MessageController.Instance.AddNotification("BJ_SORT_HANDCARD", NotifiSortHandCard);//排序手牌
        MessageController.Instance.AddNotification("BJ_RESETHANDCARD_BYLOCK", NotifiResetHandCardByLock);//整理手牌是否锁定
        // The name string ends with a space; OnRelease removes it with the identical string, and
        // any sender must use it exactly as written for NotifiUserGiveUpCard to run.
        MessageController.Instance.AddNotification("BJ_GUI_ROOMUSERGIVEUPCARD ", NotifiUserGiveUpCard);// 玩家放弃摆牌
        MessageController.Instance.AddNotification("BiJi_GUI_REFRESHBG", NotifiRefreshBG);//刷新
        
        MessageController.Instance.AddNotification("BiJi_GUI_OPENCARDEFFECT", NotifiPlayOpenCardEffect);//翻牌 停牌特效
        MessageController.Instance.AddNotification("BiJi_GUI_PEIPAIZHONG", NotifiPlayPeiPaiZhong);//是否是配牌中

        // Sent after the registration above so this screen's own NotifiRefreshBG handles it and
        // the chosen background is applied as soon as the screen loads.
        Notification notify = new Notification("BiJi_GUI_REFRESHBG", this, null);
        notify.Send();


        mToolsList.OnLoad();
        base.OnLoad();
    }
    /// <summary>
    /// Tears down in reverse role to OnLoad: releases the tools list, unregisters the handlers by
    /// the same names and methods used to add them, then releases the base UI.
    /// </summary>
    protected override void OnRelease()
    {
        mToolsList.OnRelease();
        MessageController.Instance.RemoveNotification("REF_HEAD", NotifiRefreshHead);
        MessageController.Instance.RemoveNotification("REF_NICKNAME", NotifiRefreshNickName);
        MessageController.Instance.RemoveNotification("BJ_WT_SE", NotifiWaitState);
        MessageController.Instance.RemoveNotification("BJ_SC_SE", NotifiFirstCardState);
        MessageController.Instance.RemoveNotification("BJ_OTC_SE", NotifiOutCardState);
        MessageController.Instance.RemoveNotification("BJ_UR_AN", NotifiUserActionState);
        MessageController.Instance.RemoveNotification("BJ_RE_RD", NotifiRefreshRoomData);
        MessageController.Instance.RemoveNotification("BJ_RT_DA", NotifiResetData);
        MessageController.Instance.RemoveNotification("BJ_RE_CD", NotifiResetCardData);
        MessageController.Instance.RemoveNotification("BJ_UR_RY", NotifiRefreshReady);
        MessageController.Instance.RemoveNotification("BJ_BD_SS", NotifiBindSeats);
        MessageController.Instance.RemoveNotification("BJ_SS_HD", NotifiShowStateHead);
        MessageController.Instance.RemoveNotification("BJ_FT_CD", NotifiFirstCard);
        MessageController.Instance.RemoveNotification("MJ_CT_HD", new ControllerHandler(NotifiCreateHandCard));
        MessageController.Instance.RemoveNotification("BJ_RF_SE", NotifiRefreshScore);
        MessageController.Instance.RemoveNotification("BJ_ST_CE", new ControllerHandler(NotifiSelectChoice));
        MessageController.Instance.RemoveNotification("BJ_TM_CT", new ControllerHandler(NotifiShowTimeCenterHint));
        MessageController.Instance.RemoveNotification("BJ_HB_HD", NotifiHideBottomHead);
        MessageController.Instance.RemoveNotification("BJ_HD_RD", NotifiRefreshButton);
        MessageController.Instance.RemoveNotification("BJ_UI_CA", NotifiRefreshCard);
        MessageController.Instance.RemoveNotification("BJ_GA_CO", NotifiRefreshGameCount);
        MessageController.Instance.RemoveNotification("BJ_ST_GI", new ControllerHandler(NotifiSimulateGUI));
       
        MessageController.Instance.RemoveNotification("BJ_RF_EF", NotifiEffect);
        MessageController.Instance.RemoveNotification("MJ_BT_PW", NotifiRefreshBatteryPower);
        MessageController.Instance.RemoveNotification("BJ_SH_EH", NotifiShowEndCard);
        MessageController.Instance.RemoveNotification("TipItem", NotifiSendGift);
        MessageController.Instance.RemoveNotification("BJ_PL_OL", NotifiRefreshOfflineState);
        MessageController.Instance.RemoveNotification("TEXT_CHANNEL", NotifyRefreshFriendText);
        MessageController.Instance.RemoveNotification("FACE_CHANNEL", NotifyRefreshFriendFace);
        MessageController.Instance.RemoveNotification("CHAT_PLAY_CHANNEL_IM", NotifyRefreshFriendIMAnimation);
        MessageController.Instance.RemoveNotification("CHAT_END_CHANNEL_IM", NotifyRefreshFriendEndAnimation);
        MessageController.Instance.RemoveNotification("BJ_RS_CT", NotifiResetTimerCenterHint);
        MessageController.Instance.RemoveNotification("BJ_SH", NotifiShowHint);
        MessageController.Instance.RemoveNotification("BJ_GSC", NotifiShoScore);
        MessageController.Instance.RemoveNotification("BJ_RF_TIPS", NotifiTipsInfo);
        MessageController.Instance.RemoveNotification("BJ_HIDE_TIPS", NotifiTipsHide);
        MessageController.Instance.RemoveNotification("BJ_SS_CT", NotifiShowStateCenterHint);

        MessageController.Instance.RemoveNotification("BJ_CDSTC", NotifiGetSTCCard);
        MessageController.Instance.RemoveNotification("BJ_GUI_SHOWOPERATEPANLE", NotifiShowOperateCard);
        MessageController.Instance.RemoveNotification("BiJi_GUI_REFRESHBG", NotifiRefreshBG);
        MessageController.Instance.RemoveNotification("BJ_OTSM", NotifiSubmited);
        MessageController.Instance.RemoveNotification("BJ_SORT_HANDCARD", NotifiSortHandCard);
        MessageController.Instance.RemoveNotification("BJ_RESETHANDCARD_BYLOCK", NotifiResetHandCardByLock);
        MessageController.Instance.RemoveNotification("BJ_GUI_ROOMUSERGIVEUPCARD ", NotifiUserGiveUpCard);

        MessageController.Instance.RemoveNotification("BiJi_GUI_OPENCARDEFFECT", NotifiPlayOpenCardEffect);
        MessageController.Instance.RemoveNotification("BiJi_GUI_PEIPAIZHONG", NotifiPlayPeiPaiZhong);

        base.OnRelease();
    }
    #endregion
    #region Notification
    /// <summary>
    /// 模拟界面用的
    /// </summary>
    /// <param name="notify"></param>
    private void NotifiSimulateGUI(Notification notify)
    {
        // Content must hold the room state as an int; a null notification or content leaves the
        // table untouched.
        if (notify == null) { return; }
        if (notify.Content == null) { return; }

        // Clears the waiting effect and the card-arranging screen before the redraw so they do not
        // stay over the rebuilt table.
        mBiJiCommonEffect.StopWaitGameEffect();

        UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);//设置牌界面

        // The boxed content is unboxed as int and then converted, so a content of another type
        // throws InvalidCastException.
        TCCRoomState state = (TCCRoomState)((int)notify.Content);

        // These sends run this class's own handlers in order: clear seat effects, reset per-round
        // seat data, bind seats, show heads, scores, online state, room id, hide buttons, and show
        // the game count; MJ_ST_TO has no handler in this class. Binding comes before the head,
        // score and online refreshes because those resolve each player through the seat's
        // BindRoleId.
        Notification notif0 = new Notification("BJ_RF_EF", this, false); notif0.Send();
        Notification notif = new Notification("BJ_RT_DA", this, null); notif.Send();
        Notification notif1 = new Notification("BJ_BD_SS", this, null); notif1.Send();
        Notification notif2 = new Notification("BJ_SS_HD", this, true); notif2.Send();
        Notification notif3 = new Notification("BJ_RF_SE", this, null); notif3.Send();
        Notification notif5 = new Notification("BJ_PL_OL", this, null); notif5.Send();
        Notification notif6 = new Notification("BJ_RE_RD", this, mGameScenes.CurrRoomId); notif6.Send();
        Notification notif7 = new Notification("BJ_HD_RD", this, false); notif7.Send();
        Notification notif11 = new Notification("MJ_ST_TO", this, false); notif11.Send();
        Notification notif14 = new Notification("BJ_GA_CO", this, null); notif14.Send();

        // Sends false, so NotifiPlayPeiPaiZhong stops the arranging indicator on every seat that
        // has a player before the state-specific branch decides whether to start it again.
        Notification notif18 = new Notification("BiJi_GUI_PEIPAIZHONG", this, false); notif18.Send();//配牌中
        // For every seat with a bound player, the card widgets are destroyed and recreated and the
        // river cards reset, so each branch below draws onto empty seats.
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
            if (p == null)
            { continue; }

            seats.DestroyHandCardList();
            seats.CreateHandCardInsetance();

            // 重置已出牌的牌列表
            seats.ResetRiverCard();
        }
        switch (state)
        {
            // START: rebuilds hand lists where needed and shows either the hand or the submitted
            // river cards per seat; no panel, timer or indicator is started here.
            case TCCRoomState.TCC_ROOM_STATE_START:
                {
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }
                        //客户端服务器上面没有一个有效的举牌，客户端在拿自己的手牌列表。
                        if (p.Card_info.Count > 0 && p.HandList.Count <= 0)
                        {
                            p.HandList.Clear();
                            for (int index = 0; index < p.Card_info.Count; index++)
                            {
                                BiJiCard bCard = new BiJiCard(p.Card_info[index].card);//添加手牌
                                p.HandList.Add(bCard);
                            }
                            p.CurrentCanSelectHandList = p.HandList;
                        }

                        if (p.HandList.Count > 0)//玩家手里面有牌
                        {
                            if (!p.SubmitCards)//没有提交牌
                            {
                                // A player who holds cards and has not submitted gets the hand
                                // state with the third argument true; only the bottom seat also
                                // calls ShowHandCard, while other seats stop at the state call.
                                seats.ShowHandCardState(0, 9, true);
                                if (seats == mSeatsBottom)
                                {
                                    mSeatsBottom.ShowHandCard();
                                }
                            }
                            else
                            {
                                // A player who already submitted is shown through the river cards
                                // instead of the hand.
                                seats.ShowRiverCard();
                            }
                        }
                        else
                        {
                            // A seat whose player has no cards gets the same state call without
                            // the third argument.
                            seats.ShowHandCardState(0, 9);
                        }
                    }
                    break;
                }
            // PLAYING: opens or closes the operate panel through NotifiShowOperateCard, refreshes
            // the center timer for the playing state, shows the center hint, redraws each seat,
            // then starts the arranging indicator.
            case TCCRoomState.TCC_ROOM_STATE_PLAYING:
                {
                    Notification n = new Notification("BJ_GUI_SHOWOPERATEPANLE", this, null);
                    n.Send();
                    Notification notify1 = new Notification("BJ_TM_CT", this, TCCRoomState.TCC_ROOM_STATE_PLAYING);
                    notify1.Send();
                    Notification notify3 = new Notification("BJ_SS_CT", this, true);
                    notify3.Send();
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }
                        //客户端服务器上面没有一个有效的举牌，客户端在拿自己的手牌列表。
                        if (p.Card_info.Count > 0 && p.HandList.Count <= 0)
                        {
                            p.HandList.Clear();
                            for (int index = 0; index < p.Card_info.Count; index++)
                            {
                                BiJiCard bCard = new BiJiCard(p.Card_info[index].card);//添加手牌
                                p.HandList.Add(bCard);
                            }

                            p.CurrentCanSelectHandList = p.HandList;

                        }
                        //玩家发过牌，而且没有提交
                        if (p.HandList.Count > 0)
                        {
                            // Giving up takes priority over every other seat display; continue
                            // skips the submitted and unsubmitted branches for that seat.
                            if (p.GiveUpCard)
                            {
                                seats.RefreshGiveUpCard();
                                continue;
                            }
                            if (!p.SubmitCards)
                            {
                                seats.ShowHandCardState(0, 9, true);
                                if (seats == mSeatsBottom)
                                {
                                    mSeatsBottom.ShowHandCard();
                                }
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }
                        }
                        else if (p.GiveUpCard)
                        {
                            seats.RefreshGiveUpCard();
                            continue;
                        }
                        //在服务器没有牌列表，但是已经提交。那么放弃。
                        else if (p.SubmitCards)
                        {
                            if (seats == mSeatsBottom)
                            {
                                seats.ShowEndHandCardsSuimGUI(p.Card_data);
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }

                        }
                        else
                        {
                            seats.ShowHandCardState(0, 9);
                        }
                    }
                    // After the seat loop, true starts the arranging indicator on every seat that
                    // has a player; BJ_REFRESHNOTICESTATE has no handler in this class.
                    Notification noti = new Notification("BiJi_GUI_PEIPAIZHONG", this, true);
                    noti.Send();
                    Notification notify4 = new Notification("BJ_REFRESHNOTICESTATE", this, null);
                    notify4.Send();
                    break;
                }
            // OVER: refreshes players and hand cards from the module's room data before any score
            // is read, sends the scene's current showdown data, refreshes the timer, then reveals
            // each seat.
            case TCCRoomState.TCC_ROOM_STATE_OVER:
                {
                    mGameScenes.RefreshPlayerlist(mRunFastModule.RunFastRoomData.player_list);
                    mGameScenes.RefreshHandCard(mRunFastModule.RunFastRoomData.player_list);
                    Notification notify0 = new Notification("BJ_GU_SSD", this, mGameScenes.CurrShowDown);
                    notify0.Send();
                    Notification notify5 = new Notification("BJ_TM_CT", this, TCCRoomState.TCC_ROOM_STATE_OVER);
                    notify5.Send();
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }

                        if (p.GiveUpCard)
                        {
                            seats.RefreshGiveUpCardSmallShowDown();
                        }
                        else
                        {
                            // Non-giving-up seats are revealed after a half-second delay with
                            // HappyScore plus CurrShowDownScore; for example 3 and -5 give a shown
                            // total of -2.
                            StartCoroutine(NotifiSimulateGUIIE(seats, p.HappyScore + p.CurrShowDownScore));
                        }
                    }

                    break;
                }
            // RESULT: shows final cards and totals at once with no delay; players who gave up get
            // the small showdown view instead.
            case TCCRoomState.TCC_ROOM_STATE_RESULT:
                {
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }
                        if (p.GiveUpCard)
                        {
                            seats.RefreshGiveUpCardSmallShowDown();
                        }
                        else if (p.Card_data.Count <= 0 && p.MyPlayer.card_data.Count > 0)
                        {
                            seats.ShowEndHandCardsInfo(p.MyPlayer.card_data, p.HappyScore + p.CurrShowDownScore);
                        }
                        else
                        {
                            seats.ShowEndHandCardsInfo(p.Card_data, p.HappyScore + p.CurrShowDownScore);
                        }
                    }
                    break;
                }
            // READY: only turns the ready buttons back on through NotifiRefreshButton.
            case TCCRoomState.TCC_ROOM_STATE_READY:
                {
                    Notification notif8 = new Notification("BJ_HD_RD", this, true);
                    notif8.Send();
                    break;
                }
            // WAIT repeats the PLAYING branch exactly, including sending TCC_ROOM_STATE_PLAYING to
            // the timer, so a change to one copy should be made to the other copies as well.
            case TCCRoomState.TCC_ROOM_STATE_WAIT:
                {
                    Notification n = new Notification("BJ_GUI_SHOWOPERATEPANLE", this, null);
                    n.Send();
                    Notification notify1 = new Notification("BJ_TM_CT", this, TCCRoomState.TCC_ROOM_STATE_PLAYING);
                    notify1.Send();
                    Notification notify3 = new Notification("BJ_SS_CT", this, true);
                    notify3.Send();
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }
                        //客户端服务器上面没有一个有效的举牌，客户端在拿自己的手牌列表。
                        if (p.Card_info.Count > 0 && p.HandList.Count <= 0)
                        {
                            p.HandList.Clear();
                            for (int index = 0; index < p.Card_info.Count; index++)
                            {
                                BiJiCard bCard = new BiJiCard(p.Card_info[index].card);//添加手牌
                                p.HandList.Add(bCard);
                            }

                            p.CurrentCanSelectHandList = p.HandList;

                        }
                        //玩家发过牌，而且没有提交
                        if (p.HandList.Count > 0)
                        {
                            if (p.GiveUpCard)
                            {
                                seats.RefreshGiveUpCard();
                                continue;
                            }
                            if (!p.SubmitCards)
                            {
                                seats.ShowHandCardState(0, 9, true);
                                if (seats == mSeatsBottom)
                                {
                                    mSeatsBottom.ShowHandCard();
                                }
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }
                           
                        }
                        else if (p.GiveUpCard)
                        {
                            seats.RefreshGiveUpCard();
                            continue;
                        }
                        //在服务器没有牌列表，但是已经提交。那么放弃。
                        else if (p.SubmitCards)
                        {
                            if (seats == mSeatsBottom)
                            {
                                seats.ShowEndHandCardsSuimGUI(p.Card_data);
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }
                        }
                        else
                        {
                            seats.ShowHandCardState(0, 9);
                        }
                    }
                    Notification noti = new Notification("BiJi_GUI_PEIPAIZHONG", this, true);
                    noti.Send();
                    Notification notify4 = new Notification("BJ_REFRESHNOTICESTATE", this, null);
                    notify4.Send();
                    break;
                }
            // DISSOLVE: opens the dissolve dialog and leaves the seats as the common redraw above
            // left them.
            case TCCRoomState.TCC_ROOM_STATE_DISSOLVE:
                {
                    UIManager.GetInstance().OpenUI(EnumUIType.BiJiDissolveRoomGUI);
                    break;
                }
            // PRIVATE_OVER first redraws the table as in PLAYING, then opens the dissolve dialog
            // and sends the private room's state_time with MJ_DI_SS.
            case TCCRoomState.TCC_ROOM_STATE_PRIVATE_OVER:
                {
                    Notification n = new Notification("BJ_GUI_SHOWOPERATEPANLE", this, null);
                    n.Send();
                    Notification notify1 = new Notification("BJ_TM_CT", this, TCCRoomState.TCC_ROOM_STATE_PLAYING);
                    notify1.Send();
                    Notification notify3 = new Notification("BJ_SS_CT", this, true);
                    notify3.Send();
                    for (int i = 0; i < mSeatslist.Count; i++)
                    {
                        BiJiBaseSeats seats = mSeatslist[i];
                        if (null == seats)
                        { continue; }

                        BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
                        if (p == null)
                        { continue; }
                        //客户端服务器上面没有一个有效的举牌，客户端在拿自己的手牌列表。
                        if (p.Card_info.Count > 0 && p.HandList.Count <= 0)
                        {
                            p.HandList.Clear();
                            for (int index = 0; index < p.Card_info.Count; index++)
                            {
                                BiJiCard bCard = new BiJiCard(p.Card_info[index].card);//添加手牌
                                p.HandList.Add(bCard);
                            }

                            p.CurrentCanSelectHandList = p.HandList;

                        }
                        //玩家发过牌，而且没有提交
                        if (p.HandList.Count > 0)
                        {
                            if (p.GiveUpCard)
                            {
                                seats.RefreshGiveUpCard();
                                continue;
                            }

                            if (!p.SubmitCards)
                            {
                                seats.ShowHandCardState(0, 9, true);
                                if (seats == mSeatsBottom)
                                {
                                    mSeatsBottom.ShowHandCard();
                                }
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }
                        }
                        else if (p.GiveUpCard)
                        {
                            seats.RefreshGiveUpCard();
                            continue;
                        }
                        //在服务器没有牌列表，但是已经提交。那么放弃。
                        else if (p.SubmitCards)
                        {
                            if (seats == mSeatsBottom)
                            {
                                seats.ShowEndHandCardsSuimGUI(p.Card_data);
                            }
                            else
                            {
                                seats.ShowRiverCard();
                            }
                        }
                        else
                        {
                            seats.ShowHandCardState(0, 9);
                        }
                    }
                    Notification noti = new Notification("BiJi_GUI_PEIPAIZHONG", this, true);
                    noti.Send();
                    Notification notify4 = new Notification("BJ_REFRESHNOTICESTATE", this, null);
                    notify4.Send();

                    UIManager.GetInstance().OpenUI(EnumUIType.BiJiDissolveRoomGUI);
                    Notification noti5 = new Notification("MJ_DI_SS", this, mGameScenes.CurrMsgPrivateRoom.state_time);
                    noti5.Send();
                    // When the played count has reached the total, for example 8 of 8, the
                    // dissolve dialog is closed again and the private showdown screen opened in
                    // its place.
                    if (mGameScenes.CurrGameCount >= mGameScenes.CurrAllGameCount)
                    {
                        UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
                        UIManager.GetInstance().OpenUI(EnumUIType.BiJiPrivateShowDownGUI);
                    }
                    break;
                }
        }

        //隐藏匹配牌的界面
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);
    }
    /// <summary>
    /// The bottom seat skips the hand state call that other seats get; every seat is then reset for
    /// a submitted hand, and after 0.5 seconds the end cards are drawn from the seat player's
    /// Card_data as it is at that moment, with the given total.
    /// </summary>
    IEnumerator NotifiSimulateGUIIE(BiJiBaseSeats seats, long sum)
    {
        if (seats == mSeatsBottom)
        { }
        else
        {
            seats.ShowHandCardState(0, 9, true);
        }
        seats.ResetHandCardBySubMit();
        yield return new WaitForSeconds(0.5f);
        seats.ShowEndHandCardsInfo(seats.GamePlayer.Card_data, sum);
    }
    //刷新背景
    void NotifiRefreshBG(Notification notify)
    {
        SettingModule settingModule = ModuleManager.Instance.GetModule<SettingModule>();
        if (settingModule == null) { return; }

        if (settingModule.BG == "bg1")
        {
            mBg.mainTexture = mBg1;
        }
        else
        {
            mBg.mainTexture = mBg2;
        }
    }

    /// <summary>
    /// Plays a game sound, closes the matching-card reminder and restarts the center timer when
    /// this state notification arrives.
    /// </summary>
    void NotifiFirstCardState(Notification notify)
    {
        AudioManager.Instance.PlayGameAudio(10004401);
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);
        mCenterHint.ResetTimer();
    }

    void NotifiOutCardState(Notification notify)
    {
        AudioManager.Instance.PlayGameAudio(10004402);
    }

    /// <summary>
    /// Closes the reminder and dissolve dialogs on any action; the tools list count changes only
    /// when the acting user is someone other than the local player.
    /// </summary>
    void NotifiUserActionState(Notification notify)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiDissolveRoomGUI);
        if (mGameScenes.CurrActionUser == mGameScenes.CurrPlayerData.PID)
        { return; }
        mToolsList.ChangeNum();
    }

    /// <summary>
    /// Shows the scene's count plus one against the total, so a CurrGameCount of 2 with 8 games
    /// shows 3 of 8.
    /// </summary>
    void NotifiRefreshGameCount(Notification notify)
    {
        mToolsList.ShowGameCount(mGameScenes.CurrGameCount + 1, mGameScenes.CurrAllGameCount);
    }

    void NotifiRefreshRoomData(Notification notify)
    {
        mToolsList.ShowRoomID(mGameScenes);
    }

    /// <summary>
    /// Content must be a bool: true starts the waiting effect, false stops it.
    /// </summary>
    void NotifiWaitState(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        bool isPlay = (bool)notify.Content;
        if (isPlay)
        {
            mBiJiCommonEffect.PlayWaitEffect();
        }
        else
        {
            mBiJiCommonEffect.StopWaitGameEffect();
        }
    }

    /// <summary>
    /// Clears per-round seat flags, state masks and card lists and closes the showdown screen, so a
    /// new round starts from a blank table. It expects every entry in mSeatslist and each seat's
    /// mRunFastSeatsEffect to be assigned, since there is no null check here.
    /// </summary>
    void NotifiResetData(Notification notify)
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            mSeatslist[i].mRunFastSeatsEffect.isPlayed = false;
            mSeatslist[i].ShowStateMask(false);
            mSeatslist[i].HandAllCardList.Clear();
            mSeatslist[i].IsTurnCard = false; /// 这局开始以后，是否已经发生过翻牌的事件，这个地方把状态重制成未发生状态。
        }
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiShowDownGUI);
    }

    /// <summary>
    /// Resets hand cards on every assigned seat; the notification content is ignored.
    /// </summary>
    void NotifiResetCardData(Notification notify)
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            if (null == mSeatslist[i])
            { continue; }
            mSeatslist[i].ResetHandCard();
        }
    }

    /// <summary>
    /// Ignores the content and calls ShowStateHead(true) on the bottom seat only.
    /// </summary>
    void NotifiHideBottomHead(Notification notify)
    {
        if (null == mSeatsBottom)
        { return; }
        mSeatsBottom.ShowStateHead(true);
    }

    /// <summary>
    /// Content must be a bool that turns the center hint on or off.
    /// </summary>
    void NotifiShowStateCenterHint(Notification notify)
    {
        if (notify == null) { return; }// BJ_SS_CT
        if (notify.Content == null) { return; }
        bool state = (bool)notify.Content;
        mCenterHint.SetCenterState(state);
    }

    /// <summary>
    /// Senders box a TCCRoomState; it is unboxed through int and passed to the center hint's timer
    /// refresh.
    /// </summary>
    void NotifiShowTimeCenterHint(Notification notify)
    {
        if (notify == null) { return; }//BJ_TM_CT
        if (notify.Content == null) { return; }
        TCCRoomState state = (TCCRoomState)((int)notify.Content);
        mCenterHint.RefreshTime(state);
    }

    void NotifiResetTimerCenterHint(Notification notify) ///BJ_RS_CT
    {
        //显示该谁操作的时候使用到的计时器。
        if (notify == null) { return; }
        if (notify.Content == null) { return; }
        // Only true restarts the center timer; false returns without touching it.
        bool resetTimer = (bool)notify.Content;
        if (!resetTimer)
        { return; }
        mCenterHint.ResetTimer();
    }

    void NotifiRefreshReady(Notification notify)
    {
    }

    /// <summary>
    /// Binds seat widgets to players relative to the local player: bottom always gets the local
    /// player, then each GetNextSeats step from the previous seat number gives the right, center,
    /// left and last seats in that order. If the local player is not in the scene, the method
    /// returns and earlier bindings stay.
    /// </summary>
    void NotifiBindSeats(Notification notify)
    {
        //设置逻辑的座位
        int seats = 0;
        BiJiPlayer player = mGameScenes.GetRolePlayer(mPlayerData.PID);
        if (player == null)
        { return; }
        mSeatsBottom.BindRoleId = player.ID;
        mSeatsBottom.BindSeats = BiJiSeats.BOTTOM;
        seats = mGameScenes.GetNextSeats(player.Seats);
        mSeatsRight.BindRoleId = mGameScenes.GetRoleID(seats);
        mSeatsRight.BindSeats = BiJiSeats.RIGHT;


        seats = mGameScenes.GetNextSeats(seats);
        mSeatsCenter.BindRoleId = mGameScenes.GetRoleID(seats);
        mSeatsCenter.BindSeats = BiJiSeats.CENTER;

        seats = mGameScenes.GetNextSeats(seats);
        mSeatsLeft.BindRoleId = mGameScenes.GetRoleID(seats);
        mSeatsLeft.BindSeats = BiJiSeats.LEFT;


        seats = mGameScenes.GetNextSeats(seats);
        mSeatsLast.BindRoleId = mGameScenes.GetRoleID(seats);
        mSeatsLast.BindSeats = BiJiSeats.LAST;

        // Writes each bound seat's position back onto its player, so player-side code can know
        // where the player is drawn; seats without a player are skipped.
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seat = mSeatslist[i];
            if (null == seat)
            { continue; }

            BiJiPlayer p = mGameScenes.GetRolePlayer(seat.BindRoleId);
            if (p == null)
            { continue; }
            p.RunFastSeats = seat.BindSeats;
        }
    }

    /// <summary>
    /// Content is expected to be WeChatData; its RoleID finds the seat through GetSeats, and an id
    /// with no bound seat is ignored.
    /// </summary>
    void NotifiRefreshHead(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        WeChatData data = notify.Content as WeChatData;
        BiJiBaseSeats seats = GetSeats(data.RoleID);
        if (null == seats)
        { return; }

        seats.RoleInfo.RefreshHeadTexture(data);
    }

    /// <summary>
    /// Same lookup as NotifiRefreshHead, but only re-shows the seat's name; the data itself is not
    /// passed on.
    /// </summary>
    void NotifiRefreshNickName(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        WeChatData data = notify.Content as WeChatData;
        BiJiBaseSeats seats = GetSeats(data.RoleID);
        if (null == seats)
        { return; }

        seats.ShowStateName(true);
    }

    /// <summary>
    /// Content must be a bool. The first pass hides every head and name so seats whose player is
    /// gone stay hidden; the second shows the bound seats with that state and sets the mask from
    /// Banker.
    /// </summary>
    void NotifiShowStateHead(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        bool state = (bool)notify.Content;
        
        UIManager.GetInstance().CloseUI(EnumUIType.BiJiRemindGUI);

        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }
            seats.ShowStateHead(false);
            seats.ShowStateName(false);
        }

        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
            if (p == null)
            { continue; }

            seats.ShowStateHead(state);
            seats.ShowStateName(state);
            seats.ShowStateMask(p.Banker);
        }

        // Players still flagged as new trigger one sound each and lose the NEW state, so a later
        // call to this handler does not play the sound again.
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
            if (p == null)
            { continue; }
            if (!p.IsNewRole())
            { continue; }
            AudioManager.Instance.PlayGameAudio(10002022);
            p.RemoveRoleState(SolnoVia.TCCPlayerState.TCC_PLAYER_STATE_NEW);


        }

    }

    /// <summary>
    /// Content must be a bool; true does nothing, false clears the effect on each of the five seats
    /// that has one.
    /// </summary>
    void NotifiEffect(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        bool state = (bool)notify.Content;
        if (state)
        { }
        else
        {
            if (mSeatsBottom != null && mSeatsBottom.mRunFastSeatsEffect != null)
            {
                mSeatsBottom.mRunFastSeatsEffect.ClearEffect();
            }

            if (mSeatsCenter != null && mSeatsCenter.mRunFastSeatsEffect != null)
            {
                mSeatsCenter.mRunFastSeatsEffect.ClearEffect();
            }

            if (mSeatsLast != null && mSeatsLast.mRunFastSeatsEffect != null)
            {
                mSeatsLast.mRunFastSeatsEffect.ClearEffect();
            }

            if (mSeatsLeft != null && mSeatsLeft.mRunFastSeatsEffect != null)
            {
                mSeatsLeft.mRunFastSeatsEffect.ClearEffect();
            }

            if (mSeatsRight != null && mSeatsRight.mRunFastSeatsEffect != null)
            {
                mSeatsRight.mRunFastSeatsEffect.ClearEffect();
            }
        }
    }

    /// <summary>
    /// Any non-null content is passed to the tools list as its string form.
    /// </summary>
    void NotifiRefreshBatteryPower(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        string str = notify.Content.ToString();
        mToolsList.ShowBatteryPower(str);
    }

    /// <summary>
    /// Starts the end-of-round reveal: players who gave up are left as they are, submitted players
    /// show their end cards at once, and the rest go through EndCardDelay. Every seated player's
    /// arranging indicator stops, then ShowEndHandCardAniStep runs; its first 1-second wait
    /// outlasts the 0.5-second delay in EndCardDelay.
    /// </summary>
    void NotifiShowEndCard(Notification notify)
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seat = mSeatslist[i];
            if (null == seat)
            { continue; }

            BiJiPlayer p = seat.GamePlayer;
            if (p == null)
            { continue; }
            if (p.GiveUpCard)
            {

            }
            else if (p.SubmitCards)
            {
                seat.ResetHandCard();
                seat.ShowEndHandCards(p.Card_data);
            }
            else
            {
                StartCoroutine(EndCardDelay(seat));
            }
            seat.StopPeiPaiZhong();
        }

        StartCoroutine(ShowEndHandCardAniStep());
    }
    /// <summary>
    /// Resets the hand as if submitted, waits half a second, then shows the end cards for a player
    /// who never submitted.
    /// </summary>
    IEnumerator EndCardDelay(BiJiBaseSeats seats)
    {
        seats.ResetHandCardBySubMit();
        yield return new WaitForSeconds(0.5f);
        seats.ShowEndHandCardsWithNoSubMit(seats.GamePlayer.Card_data);
    }
    /// <summary>
    /// Reveals three card groups in turn. For each group the players are visited by that group's
    /// ranking from playerCount down to 1, each shown group waits 0.9 seconds, and each group ends
    /// with a 0.7-second pause. With four players who all have cards, the reveal takes about 1 + 3
    /// × (4 × 0.9 + 0.7) = 13.9 seconds before the happy effects and totals.
    /// </summary>
    IEnumerator ShowEndHandCardAniStep()
    {
        yield return new WaitForSeconds(1.0f);
        // Counts every role in the scene, including those without cards, so some ranking values
        // may find no player and are skipped.
        int playerCount = mGameScenes.CurrRoleList.Count;

        List<BiJiPlayer> playerLi = mGameScenes.CurrRoleList.FindAll(x => x.Card_data.Count > 0);

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < playerCount; j++)
            {
                // Find returns only the first player with the wanted ranking, so when two players
                // share a ranking only one is revealed at that step. Every player with cards needs
                // at least three Card_data entries for this indexing.
                BiJiPlayer player = playerLi.Find(x => x.Card_data[i].ranking == (playerCount - j));
                if (player == null) { continue; }

                BiJiBaseSeats seats = GetSeats(player.PlayerInfo.pid);
                if (seats == null)
                { continue; }
                // Players who gave up are skipped without the 0.9-second wait, so the reveal moves
                // straight on to the next ranking.
                if (!player.GiveUpCard)
                {
                    seats.ShowEndHandCardAniStep(player.Card_data[i], i);
                    StartCoroutine(ShowEndScoreAniStep2(seats, player.Card_data[i], i));
                    yield return new WaitForSeconds(0.9f);
                }
            }
            yield return new WaitForSeconds(0.7f);
        }
        yield return new WaitForSeconds(0.01f);
        // After all groups, the seat effects play, each seat shows its happy score with the round
        // total, and BJ_RF_SE refreshes the head scores through NotifiRefreshScore.
        PlayHappyEffect();
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = seats.GamePlayer;
            if (p == null)
            { continue; }
            long sum = p.CurrShowDownScore + p.HappyScore;
            seats.ShowEndHappyScore(p.HappyScore, sum);
        }
        Notification notify = new Notification("BJ_RF_SE", this, null); notify.Send();

    }

    /// <summary>
    /// Shows a group's score half a second after its cards appear, with the running total of that
    /// player's single scores up to this group.
    /// </summary>
    IEnumerator ShowEndScoreAniStep2(BiJiBaseSeats seats, MsgCCCardData cardData, int index)
    {
        yield return new WaitForSeconds(0.5f);
        int sum = GetSumScore(seats.GamePlayer.PlayerInfo.pid, index);
        seats.ShowEndScoreStep(cardData, index, sum);
    }

    void NotifiShoScore(Notification notify)
    { }

    IEnumerator ShowEndScoreAniStep()
    {
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < mSeatslist.Count; j++)
            {
                BiJiBaseSeats seats = mSeatslist[j];
                if (null == seats)
                { continue; }

                BiJiPlayer p = seats.GamePlayer;
                if (p == null)
                { continue; }

                int sum = GetSumScore(p.PlayerInfo.pid, i);
                seats.ShowEndScoreStep(p.Card_data[i], i, sum);
            }
            yield return new WaitForSeconds(2.5f);
        }
        PlayHappyEffect();
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = seats.GamePlayer;
            if (p == null)
            { continue; }
            long sum = p.CurrShowDownScore + p.HappyScore;
            seats.ShowEndHappyScore(p.HappyScore, sum);
        }
    }

    /// <summary>
    /// Plays the effect for each seat that has a player; each such seat needs its
    /// mRunFastSeatsEffect assigned.
    /// </summary>
    void PlayHappyEffect()
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = seats.GamePlayer;
            if (p == null)
            { continue; }
            seats.mRunFastSeatsEffect.PlayEffect(p);
        }
    }

    /// <summary>
    /// Adds single_score for groups 0 through sumIndex inclusive; with single scores 2, -1 and 3,
    /// index 1 gives 1 and index 2 gives 4. The player must exist and have at least sumIndex + 1
    /// card groups.
    /// </summary>
    int GetSumScore(ulong pid, int sumIndex)
    {
        BiJiPlayer player = mGameScenes.GetRolePlayer(pid);
        int sum = 0;
        for (int i = 0; i <= sumIndex; i++)
        {
            sum += player.Card_data[i].single_score;
        }
        return sum;
    }

    void NotifiPlayOpenCardEffect(Notification notify)
    {
        mBiJiCommonEffect.PlayOpenCardEffect();
    }

    void NotifiTipsInfo(Notification notity)
    {
        if (notity == null) { return; }
        if (notity.Content == null) { return; }
        // Content must be a string; it is set as the center hint's text.
        string info = (string)notity.Content;
        mCenterHint.SetInfo(info);
    }

    void NotifiTipsHide(Notification notity)
    {
        if (notity == null) { return; }
        if (notity.Content == null) { return; }
        // Content must be a bool: true makes the tips label fully visible and false hides it by
        // alpha; a missing label is skipped.
        bool state = (bool)notity.Content;

        if (mLableTipsInfo != null)
        {
            mLableTipsInfo.alpha = state ? 1 : 0;
        }
    }

    /// <summary>
    /// Pushes each bound player's online flag to its seat; the content is ignored.
    /// </summary>
    void NotifiRefreshOfflineState(Notification notify)
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }

            BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
            if (p == null)
            { continue; }
            seats.RefreshOnlineState(p.IsOnline());
        }
    }

    void NotifyRefreshFriendText(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }

        // Content must be a MsgChat; its pid selects the seat that shows the chat text, and
        // unknown senders are ignored.
        MsgChat msgChat = notify.Content as MsgChat;
        if (msgChat == null)
        { return; }

        BiJiBaseSeats seats = GetSeats(msgChat.pid);
        if (null == seats)
        { return; }
        seats.RoleInfo.ShowChatText(msgChat.text);
    }

    void NotifyRefreshFriendFace(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }

        MsgChat msgChat = notify.Content as MsgChat;
        if (msgChat == null)
        { return; }

        BiJiBaseSeats seats = GetSeats(msgChat.pid);
        if (null == seats)
        { return; }
        // The chat text carries the face number; int.Parse throws FormatException when it is not
        // an integer string.
        seats.RoleInfo.ShowChatFace(msgChat.text);
        seats.PlayOutFaceSound(int.Parse(msgChat.text));
        if (seats.BindRoleId != mSeatsBottom.BindRoleId)
        { return; }
    }

    void NotifyRefreshFriendIMAnimation(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }

        MsgChat msgChat = notify.Content as MsgChat;
        if (msgChat == null)
        { return; }

        BiJiBaseSeats seats = GetSeats(msgChat.pid);
        if (null == seats)
        { return; }
        // Marks the sender's seat as playing voice; NotifyRefreshFriendEndAnimation turns it off
        // again.
        seats.RoleInfo.RefreshVoiceState(true);
    }

    void NotifyRefreshFriendEndAnimation(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }

        MsgChat msgChat = notify.Content as MsgChat;
        if (msgChat == null)
        { return; }

        BiJiBaseSeats seats = GetSeats(msgChat.pid);
        if (null == seats)
        { return; }
        // Stops the voice mark on the sender's seat and plays a game sound.
        seats.RoleInfo.RefreshVoiceState(false);
        AudioManager.Instance.PlayGameAudio(10001004);
    }

    void NotifiSendGift(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }

        // Content is expected to be a MsgTipItemUpdate whose template id, sender and receiver list
        // drive the gift flight.
        MsgTipItemUpdate msgTipItemUpdate = notify.Content as MsgTipItemUpdate;

        int index = (int)msgTipItemUpdate.template_id;
        ulong sendPid = msgTipItemUpdate.send_pid;
        List<ulong> recPids = msgTipItemUpdate.rec_pids;

        string gameCode = mPlayerData.SelectGame;

        // With no selected game code the gift is not shown at all.
        if (string.IsNullOrEmpty(gameCode))
        { return; }


        //开始发送飞礼物
        BiJiBaseSeats sendSeat = GetSeats(sendPid);

        if (null == sendSeat)
        { return; }
        // Flights start at the sender's head texture; a sender without a seat cancels every
        // flight.
        Vector3 sendPos = sendSeat.RoleInfo.mTextureHead.transform.position;

        SendThingsModule module = ModuleManager.Instance.GetModule<SendThingsModule>();

        for (int i = 0; i < recPids.Count; i++)
        {
            // Each receiver gets its own flight from the sender's head to its head; a receiver
            // with no seat ends the loop, so receivers listed after it get no animation.
            BiJiBaseSeats recSeat = GetSeats(recPids[i]);
            if (null == recSeat)
            { return; }
            Vector3 recPos = recSeat.RoleInfo.mTextureHead.transform.position;

            Gift gift = new Gift(sendPos, recPos, index, recPids[i], gameCode);
            module.PlayAnimation(gift);
        }
    }

    /// <summary>
    /// Creates card widgets only on seats that have a player; each entry in mSeatslist must be
    /// assigned.
    /// </summary>
    void NotifiCreateHandCard(Notification notify)
    {
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            if (mSeatslist[i].GamePlayer != null)
            {
                mSeatslist[i].CreateHandCardInsetance();
            }
        }
    }

    /// <summary>
    /// Marks the game as started in the tools list and plays the deal on each occupied seat,
    /// passing a 1-based deal position and the role count.
    /// </summary>
    void NotifiFirstCard(Notification notify)
    {
        if (mToolsList != null)
        {
            mToolsList.ResetGuiZEPanel(false);
            mToolsList.startGame = true;
        }
      
        int playerCount = mGameScenes.CurrRoleList.Count;
        int gapCount = 1;
        // The bottom seat always deals first with position 1, and each later occupied seat in
        // right, center, left, last order takes the next number; with right and last empty, center
        // gets 2 and left gets 3.
        mSeatsBottom.SendHandCard(gapCount, playerCount);
        if (mSeatsRight.GamePlayer != null)
        {
            gapCount++;
            mSeatsRight.SendHandCard(gapCount, playerCount);
        }
        if (mSeatsCenter.GamePlayer != null)
        {
            gapCount++;
            mSeatsCenter.SendHandCard(gapCount, playerCount);
        }
        if (mSeatsLeft.GamePlayer != null)
        {
            gapCount++;
            mSeatsLeft.SendHandCard(gapCount, playerCount);
        }
        if (mSeatsLast.GamePlayer != null)
        {
            gapCount++;
            mSeatsLast.SendHandCard(gapCount, playerCount);
        }
    }

    /// <summary>
    /// Shows each bound player's CurrScore on its seat's head; the content is ignored.
    /// </summary>
    void NotifiRefreshScore(Notification notify)
    {
        if (mSeatslist.Count==0)
        {
            return;
        }
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seats = mSeatslist[i];
            if (null == seats)
            { continue; }
            BiJiPlayer p = mGameScenes.GetRolePlayer(seats.BindRoleId);
            if (p == null)
            { continue; }
            seats.RoleInfo.ShowScore(p.CurrScore);

        }
    }

    void NotifiRefreshCard(Notification notify)
    {
    }

    void NotifiSelectChoice(Notification notify)
    {
        if (notify == null)
        { return; }
        if (notify.Content == null)
        { return; }
        bool state = (bool)notify.Content;

        if (mGameScenes.CurrActionUser == mGameScenes.CurrPlayerData.PID && mGameScenes.CurrUserWik == 1 && state && mGameScenes.LastPlayerPutOutCards.Count == 0)
        { return; }
        //上面屏蔽是避免第一次或者开局过后立即可以按下过这个按钮
    }

    /// <summary>
    /// Content must be a bool that enables or disables the tools list buttons; unlike other
    /// handlers only the notification itself is checked for null.
    /// </summary>
    public void NotifiRefreshButton(Notification notify)
    {
        if (notify == null)
        { return; }
        bool state = (bool)notify.Content;
        mToolsList.ButtonState(state);
    }
    #endregion

    #region other
    /// <summary>
    /// Returns the first seat whose BindRoleId equals the id, or null when none does; every entry
    /// in mSeatslist must be assigned for the lookup to run.
    /// </summary>
    public BiJiBaseSeats GetSeats(ulong id)
    {
        return mSeatslist.Find(obj =>
        {
            if (obj.BindRoleId == id)
            { return true; }

            return false;
        });
    }
    #endregion
    #region Button Event
    void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.RunFastGameGUI);
    }
    #endregion

    //显示为匹配配牌
    void NotifiShowHint(Notification notify)
    {
        // Uses the local player's ShowCards flag to choose between the waiting tip and the card
        // matching screen; the local player must be in the scene.
        BiJiPlayer playerData = mGameScenes.GetRolePlayer(mPlayerData.PID);
        //是否配牌
        if (playerData.ShowCards)
        {
            // 等待其他玩家配牌
            GameDebug.Log("等待其他玩家配牌...");
            // The tips label is made visible first and the configured message is set after, so the
            // text appears in a label that is already shown.
            Notification notifi = new Notification("BJ_HIDE_TIPS", this, true);
            notifi.Send();
            Notification notifi1 = new Notification("BJ_RF_TIPS", this,
                                                      MessageConfig.Instance.GetString(614));
            notifi1.Send();
        }
        else  // 显示为匹配配牌
        {
            // A player who has not shown cards yet gets the matching screen, and the
            // BiJiOutPourGUI screen is closed before it opens.
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiOutPourGUI);
            UIManager.GetInstance().OpenUI(EnumUIType.BiJiMatchCardGUI);
        }
    }

    /// <summary>
    /// 出牌 显示默牌界面
    /// </summary>
    /// <param name="notify"></param>
    void NotifiShowOperateCard(Notification notify)
    {
        // Decides the card-arranging screen from the local player's flags: giving up or having
        // submitted closes it and sends MJ_ST_TO false, otherwise it opens with MJ_ST_TO true.
        BiJiPlayer player = mGameScenes.GetRolePlayer(mPlayerData.PID);
        //放弃了就不显示牌了
        if (player.GiveUpCard)
        {
            Notification n = new Notification("MJ_ST_TO", this, false);
            n.Send();
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
        }
        else if (player.SubmitCards)
        {
            Notification n = new Notification("MJ_ST_TO", this, false);
            n.Send();
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
        }
        else
        {
            Notification n = new Notification("MJ_ST_TO", this, true);
            n.Send();
            UIManager.GetInstance().OpenUI(EnumUIType.BiJiSetOutCardGUI);
        }
    }

    /// <summary>
    /// 请求天成牌型
    /// </summary>
    /// <param name="notify"></param>
    void NotifiGetSTCCard(Notification notify)
    {
        if (notify == null) { return; }
        // Content must be an int: 1, 2 and 3 each call a different tools list reminder, and any
        // other value does nothing.
        int tcc = (int)notify.Content;
        switch (tcc)
        {
            case 1:
                mToolsList.ReminderTongHua();
                break;
            case 2:
                mToolsList.ReminderTongHuaShun();
                break;
            case 3:
                mToolsList.ReminderSanTiao();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 排序手牌
    /// </summary>
    /// <param name="notify"></param>
    void NotifiSortHandCard(Notification notify)
    {
        if (notify == null) { return; }
        // Content must be an int choosing the order: 1 sorts by rank then suit, 2 by suit then
        // rank, and other values leave the hand unchanged.
        int click = (int)notify.Content;

        // Sorting needs the bottom seat's player and its hand list; without them nothing changes.
        if (mSeatsBottom.GamePlayer == null) { return; }
        if (mSeatsBottom.GamePlayer.HandList == null) { return; }
        //最大花色
        if (click == 1)
        {
            // Sorts the bottom seat's card widgets in place by their CardInfo, then
            // RefreshSortHandCard redraws them in the new order.
            mSeatsBottom.HandCardList.Sort(
             (BiJiCardUIPanel s1, BiJiCardUIPanel s2) => { return CompareToCardSort2(s1.CardInfo, s2.CardInfo); }
             );
            mSeatsBottom.RefreshSortHandCard();
        }
        //AA八卡
        else if (click == 2)
        {
            mSeatsBottom.HandCardList.Sort(
             (BiJiCardUIPanel s1, BiJiCardUIPanel s2) => { return CompareToCardSort(s1.CardInfo, s2.CardInfo); }
             );
            mSeatsBottom.RefreshSortHandCard();
        }
    }

    /// <summary>
    /// 最大花色在前，之后按点数比较
    /// </summary>
    /// <returns></returns>
    public int CompareToCardSort(BiJiCard card1, BiJiCard card2)
    {

        // Returns 1 when card1 has the lower flower_index, so a sort using this comparer puts
        // higher flower_index values first and breaks ties by rank through the uint overload.
        if (card1.flower_index < card2.flower_index)
            return 1;
        else if (card1.flower_index > card2.flower_index)
            return -1;
        else
            return CompareToCardSort(card1.value, card2.value);
    }

    /// <summary>
    /// 比较牌面值大小, value为1 表示A为最小牌, 把value变为14
    /// </summary>
    /// <returns></returns>
    public int CompareToCardSort(uint card1, uint card2)
    {
        // An ace stored as 1 is compared as 14, so it ranks above a king; A against K compares 14
        // with 13 and returns -1, putting the ace first.
        if (card1 == 1)
        {
            card1 = 14;
        }
        if (card2 == 1)
        {
            card2 = 14;
        }
        // Returns 1 when card1 ranks lower, which makes List.Sort order cards from high to low
        // rank; equal ranks return 0.
        if (card1 < card2)
            return 1;
        else if (card1 > card2)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// 点数之后再比较花色
    /// </summary>
    /// <returns></returns>
    public int CompareToCardSort2(BiJiCard card1, BiJiCard card2)
    {
        // Local copies are used, so an ace ranks as 14 only within the comparison and the card
        // objects keep their values.
        uint v1 = card1.value;
        // Compares rank first with the same ace-as-14 rule and high-to-low order as the uint
        // overload.
        uint v2 = card2.value;
        if (v1 == 1) { v1 = 14; }
        if (v2 == 1) { v2 = 14; }
        if (v1 < v2) { return 1; }
        else if (v1 > v2) { return -1; }
        else
        {
            // Equal ranks are ordered by higher flower_index first; cards equal in both return 0.
            if (card1.flower_index < card2.flower_index) { return 1; }
            else if (card1.flower_index > card2.flower_index) { return -1; }
        }
        return 0;
    }

    /// <summary>
    /// 触发重新排布手牌
    /// </summary>
    /// <param name="notif"></param>
    void NotifiResetHandCardByLock(Notification notif)
    {
        // Asks the bottom seat to lay out all its hand cards again; the content is ignored.
        mSeatsBottom.RefreshResetHandCardAll();
    }

    void NotifiSubmited(Notification notify)
    {
        // Content must be a MsgCCClientCardData; role_id picks both the player and the seat.
        if (notify == null) { return; }
        if (notify.Content == null) { return; }
        MsgCCClientCardData msgOut = notify.Content as MsgCCClientCardData;
        BiJiBaseSeats seats = GetSeats(msgOut.role_id);
        BiJiPlayer p = mGameScenes.GetRolePlayer(msgOut.role_id);
        if (p == null)
        { return; }
        // When the submitter is the local player, the arranging screen closes even if no seat is
        // bound for that id.
        if (msgOut.role_id == mPlayerData.PID)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
        }
        if (seats == null)
        { return; }
        // The bottom seat redraws at once and its player is marked submitted immediately; other
        // seats redraw after SubmitedDelay, so their SubmitCards stays false for half a second.
        if (seats == mSeatsBottom)//底部的逻辑
        {
            seats.ResetHandCardBySubMit();
            seats.ShowSunbMitCards(msgOut);
            p.SubmitCards = true;
        }
        else
        {
            StartCoroutine(SubmitedDelay(seats, msgOut));
        }
        // Stops the arranging indicator on the submitter's seat right away, before a delayed
        // redraw finishes.
        seats.StopPeiPaiZhong();
    }

    /// <summary>
    /// Waits half a second after the reset before showing the submitted cards, then marks the
    /// player submitted; the player is looked up again after the wait.
    /// </summary>
    IEnumerator SubmitedDelay(BiJiBaseSeats seats, MsgCCClientCardData msgOut)
    {
        seats.ResetHandCardBySubMit();
        yield return new WaitForSeconds(0.5f);
        seats.ShowSunbMitCards(msgOut);
        BiJiPlayer player = mGameScenes.GetRolePlayer(msgOut.role_id);
        player.SubmitCards = true;
    }

    void NotifiUserGiveUpCard(Notification notify)
    {
        if (notify == null) { return; }
        if (notify.Content == null) { return; }
        // Content is expected to be a MsgCCGiveUpCardData; the local player's arranging screen is
        // closed first.
        MsgCCGiveUpCardData giveUpMsg = notify.Content as MsgCCGiveUpCardData;
        if (giveUpMsg.role_id == mPlayerData.PID)
        {
            //摆牌界面
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiSetOutCardGUI);
            Notification n = new Notification("MJ_ST_TO", this, false);
            n.Send();
        }

        BiJiPlayer p = mGameScenes.GetRolePlayer(giveUpMsg.role_id);
        if (p == null)
        { return; }

        // The give-up flag is recorded on the player before the seat lookup, so it is kept even
        // when no seat is bound.
        p.GiveUpCard = true;

        BiJiBaseSeats seats = GetSeats(giveUpMsg.role_id);
        if (seats == null)
        { return; }
        // Clears the arranging flag, shows the given-up cards and stops the seat's indicator.
        seats.GamePlayer.PeiPaiZhong = false;
        seats.RefreshGiveUpCard();
        seats.StopPeiPaiZhong();
    }

    void NotifiPlayPeiPaiZhong(Notification notify)
    {
        if (notify == null) { return; }
        if (notify.Content == null) { return; }

        // Content must be a bool. For every seat with a player, the player's PeiPaiZhong flag is
        // set and the seat indicator is started when the value is true or stopped when it is
        // false.
        bool isplay = (bool)notify.Content;
        for (int i = 0; i < mSeatslist.Count; i++)
        {
            BiJiBaseSeats seat = mSeatslist[i];
            if (null == seat)
            { continue; }

            BiJiPlayer p = seat.GamePlayer;
            if (p == null)
            { continue; }
            seat.GamePlayer.PeiPaiZhong = true;
            if (isplay)
            {
                seat.PeiPaiZhong();
            }
            else
            {
                seat.StopPeiPaiZhong();
            }
        }
    }
}
