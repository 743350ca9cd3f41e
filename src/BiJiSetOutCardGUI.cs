/*
 * Runs the card-arranging panel, where the player splits the usable hand cards into three mounts
 * (mFirstMount, mSecondMount and mThridMount), which are sent as the front, middle and back rows.
 * OnLoad binds the buttons and subscribes to four notifications, and OnRelease removes those same
 * four subscriptions. InitGUI rebuilds the player's CurrentCanSelectHandList and enables the
 * TongHua, TongHuaShun and SanTiao hint buttons from the lists the scene computes. InitGUI reruns
 * on every BJ_REFRESHNOTICESTATE, which this class also sends itself after submit-state and reset
 * changes. Clicks on mounts select, swap or return cards, and each BJ_UI_SB notification
 * recomputes whether Submit is available. EventSubmit sends the three rows, and NotifiSubMit
 * checks a MsgCCClientCardData delivered with BJ_SM against the mounts, reordering displaced rows
 * before passing the data on as BJ_OTSM.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BiJi;
using SolnoVia;

/// <summary>
///设牌
/// </summary>
public class BiJiSetOutCardGUI : BaseUI
{
    /// <summary>
    /// The two sort sprites act as a toggle: the one for the current sort order is hidden (alpha 0)
    /// and the other is shown.
    /// </summary>
    public UISprite mAnHuaSe;
    public UISprite mAnDaXiao;
    public UISprite mTongHua;
    public UISprite mTongHuaShun;
    public UISprite mSanTiao;
    public UISprite mSpriteQiPai;
    /// <summary>
    /// Confirm and exit buttons of the give-up prompt held by mObjT; mSpriteClose is bound to the
    /// same EventExit handler.
    /// </summary>
    public UIButton mButtomSure;
    public UIButton mButtonExit;
    public UISprite mSpriteClose;//退出
    public MountCellItem mFirstMount;//剁1
    public MountCellItem mSecondMount;//剁2、
    public MountCellItem mThridMount;//剁3
    /// <summary>
    /// Indexed 0..2 by EventMountCell and NotifiSubMit; those methods read it in the same order as
    /// the first, second and third mount fields.
    /// </summary>
    public List<MountCellItem> mMountCellList;

    public UISprite mBtnReset;//重设
    public UISprite mBtnSubmit;//提交
    /// <summary>
    /// Enabled together with mBtnSubmit's visibility, so a hidden Submit button can't be clicked.
    /// </summary>
    public BoxCollider mSunbmitBoxCollider;

    /// <summary>
    /// Reassigned on every InitGUI call, so it follows the scene that is current at that time.
    /// </summary>
    BiJiGameScene mGameScenes;//游戏场景
    BiJiModule mBiJiModule;//模块

    public UISprite mSpriteDaxiao;//相同牌型
    public UISprite mSpriteHuaSe;//花色排序 
    /// <summary>
    /// Give-up confirmation panel: EventQiPai shows it, and EventExit hides it.
    /// </summary>
    public GameObject mObjT;//弃牌提示
    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiSetOutCardGUI;
    }
    #region  重载部分
    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(mAnHuaSe.gameObject, EnumButtonEvent.OnClick, EventAnHuaSe);
        UIManager.SetButtonEventHandler(mTongHua.gameObject, EnumButtonEvent.OnClick, EventTongHua);
        UIManager.SetButtonEventHandler(mTongHuaShun.gameObject, EnumButtonEvent.OnClick, EventTongHuaShun);
        UIManager.SetButtonEventHandler(mSanTiao.gameObject, EnumButtonEvent.OnClick, EventSanTiao);
        UIManager.SetButtonEventHandler(mAnDaXiao.gameObject, EnumButtonEvent.OnClick, EventAnDaXiao);
        UIManager.SetButtonEventHandler(mBtnReset.gameObject, EnumButtonEvent.OnClick, EventReset);
        UIManager.SetButtonEventHandler(mBtnSubmit.gameObject, EnumButtonEvent.OnClick, EventSubmit);
        UIManager.SetButtonEventHandler(mSpriteQiPai.gameObject, EnumButtonEvent.OnClick, EventQiPai);
        UIManager.SetButtonEventHandler(mButtomSure.gameObject, EnumButtonEvent.OnClick, EventSure);
        UIManager.SetButtonEventHandler(mButtonExit.gameObject, EnumButtonEvent.OnClick, EventExit);

        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, EventExit);

        UIManager.SetButtonEventHandler(mFirstMount.gameObject, EnumButtonEvent.OnClick, EventMountCell, 0);
        UIManager.SetButtonEventHandler(mSecondMount.gameObject, EnumButtonEvent.OnClick, EventMountCell, 1);
        UIManager.SetButtonEventHandler(mThridMount.gameObject, EnumButtonEvent.OnClick, EventMountCell, 2);
        // Double-click params are 1..3, unlike the 0..2 indexes used for single clicks;
        // EventDoubleMountCell matches on these values.
        UIManager.SetButtonEventHandler(mFirstMount.gameObject, EnumButtonEvent.OnDoubleClick, EventDoubleMountCell, 1);
        UIManager.SetButtonEventHandler(mSecondMount.gameObject, EnumButtonEvent.OnDoubleClick, EventDoubleMountCell, 2);
        UIManager.SetButtonEventHandler(mThridMount.gameObject, EnumButtonEvent.OnDoubleClick, EventDoubleMountCell, 3);

        // Each notification added here has a matching RemoveNotification in OnRelease; keep the
        // two lists in step.
        MessageController.Instance.AddNotification("BJ_REFRESHNOTICESTATE", NotifiRefreshButtonState);
        MessageController.Instance.AddNotification("BJ_REMOVELASTCARD", NotifiRemoveLastCard);
        MessageController.Instance.AddNotification("BJ_UI_SB", NotifiRefreshSubmitButton);
        //提交 - 必须3个都有牌提交成功 失败会提示
        MessageController.Instance.AddNotification("BJ_SM", NotifiSubMit);

        mBiJiModule = ModuleManager.Instance.GetModule<BiJiModule>();
        mGameScenes = Game.Instance.CurScene as BiJiGameScene;

        // Starts in the same grey state that EventAnDaXiao leaves, matching the sort-by-rank
        // default.
        mSpriteHuaSe.SetTextureGray(true);
        //如果不用出牌默认弃牌 - 
        if (mGameScenes.IsGiveUpCard())
        {
            mSpriteQiPai.alpha = 1.0f;
        }
        else
        {
            mSpriteQiPai.alpha = 0.0f;
        }
        InitGUI();
    }

    protected override void OnRelease()
    {

        MessageController.Instance.RemoveNotification("BJ_REFRESHNOTICESTATE", NotifiRefreshButtonState);
        MessageController.Instance.RemoveNotification("BJ_REMOVELASTCARD", NotifiRemoveLastCard);
        MessageController.Instance.RemoveNotification("BJ_UI_SB", NotifiRefreshSubmitButton);
        //提交 - 必须3个都有牌提交成功 失败会提示
        MessageController.Instance.RemoveNotification("BJ_SM", NotifiSubMit);

        base.OnRelease();
    }
    #endregion
    #region  消息处理
    //刷新3太牌(只能操作自己手牌)
    private void NotifiRefreshButtonState(Notification notify)
    {
        InitGUI();
    }
    // 刷新按钮 重排 转换后刷新按钮
    void InitGUI()
    {
        // Bails out quietly if the scene, the main game GUI or the bottom seat's player isn't
        // available yet.
        mGameScenes = Game.Instance.CurScene as BiJiGameScene;

        if (mGameScenes == null)
        {
            return;
        }

        PlayerData mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);

        if (null == mGameGUI)
        {
            return;
        }

        if (mGameGUI.mSeatsBottom.GamePlayer == null)
        {
            return;
        }

        //当前转换的 手牌列表
        mGameGUI.mSeatsBottom.GamePlayer.CurrentCanSelectHandList.Clear();

        for (int i = 0; i < mGameGUI.mSeatsBottom.HandCardList.Count; i++)
        {
            if (mGameGUI.mSeatsBottom.HandCardList[i] == null)
                continue;
            if (mGameGUI.mSeatsBottom.HandCardList[i].CardInfo == null)
                continue;
            if (mGameGUI.mSeatsBottom.HandCardList[i].canUseNow)
            {
                BiJiCard mCard = new BiJiCard();
                mCard.Copy(mGameGUI.mSeatsBottom.HandCardList[i].CardInfo);
                mGameGUI.mSeatsBottom.GamePlayer.CurrentCanSelectHandList.Add(mCard);
            }
        }
        // These three calls fill the scene's ThreeCardList, TongHuaCardList and ShunZiCardList
        // that the checks below read.
        mGameScenes.GetSanTiao(mGameGUI.mSeatsBottom.GamePlayer.CurrentCanSelectHandList);
        mGameScenes.GetTongHua(mGameGUI.mSeatsBottom.GamePlayer.CurrentCanSelectHandList);
        mGameScenes.GetTongHuaShun(mGameGUI.mSeatsBottom.GamePlayer.CurrentCanSelectHandList);

        //当前的牌无同花
        if (mGameScenes.TongHuaCardList.Count == 0)
        {
            // An empty list gives the "orange2" sprite and disables the collider, so the hint
            // button can't be clicked.
            mTongHua.spriteName = "icon_btn_orange2";
            mTongHua.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            mTongHua.spriteName = "icon_btn_orange1";
            mTongHua.GetComponent<BoxCollider>().enabled = true;
        }

        // The TongHuaShun button is enabled from ShunZiCardList, the list GetTongHuaShun fills.
        if (mGameScenes.ShunZiCardList.Count == 0)
        {
            mTongHuaShun.spriteName = "icon_btn_orange2";
            mTongHuaShun.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            mTongHuaShun.spriteName = "icon_btn_orange1";
            mTongHuaShun.GetComponent<BoxCollider>().enabled = true;
        }

        if (mGameScenes.ThreeCardList.Count == 0)
        {
            mSanTiao.spriteName = "icon_btn_orange2";
            mSanTiao.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            mSanTiao.spriteName = "icon_btn_orange1";
            mSanTiao.GetComponent<BoxCollider>().enabled = true;
        }
    }
    // 按花色排序
    private void EventAnHuaSe(ButtonScript obj, object args, int param1, int param2)
    {
        // The sort mode is carried as the notification content: 2 here for suit, 1 in
        // EventAnDaXiao for rank.
        Notification notification = new Notification("BJ_SORT_HANDCARD", this, 2);
        notification.Send();
        mAnHuaSe.alpha = 0.0f;
        mAnDaXiao.alpha = 1.0f;
        mSpriteDaxiao.SetTextureGray(true);
        mSpriteHuaSe.SetTextureGray(false);
    }
    // 按大小排序
    private void EventAnDaXiao(ButtonScript obj, object args, int param1, int param2)
    {
        Notification notification = new Notification("BJ_SORT_HANDCARD", this, 1);
        notification.Send();
        mAnHuaSe.alpha = 1.0f;
        mAnDaXiao.alpha = 0.0f;
        mSpriteDaxiao.SetTextureGray(false);
        mSpriteHuaSe.SetTextureGray(true);
    }
    // 同花按钮事件
    private void EventTongHua(ButtonScript obj, object args, int param1, int param2)
    {
        // All three hint buttons send BJ_CDSTC and differ only in the EnumBiJiCardTypeNotice value
        // they carry.
        Notification notification = new Notification("BJ_CDSTC", this, EnumBiJiCardTypeNotice.TongHua);
        notification.Send();
    }

    // 三条按钮事件
    private void EventSanTiao(ButtonScript obj, object args, int param1, int param2)
    {
        Notification notification = new Notification("BJ_CDSTC", this, EnumBiJiCardTypeNotice.SanTiao);
        notification.Send();
    }

    // 同花顺按钮事件
    private void EventTongHuaShun(ButtonScript obj, object args, int param1, int param2)
    {
        Notification notification = new Notification("BJ_CDSTC", this, EnumBiJiCardTypeNotice.TongHuaShun);
        notification.Send();
    }

    /// <summary>
    /// 刷新提交按钮状态(牌墩有牌)
    /// </summary>
    /// <param name="notify"></param>
    private void NotifiRefreshSubmitButton(Notification notify)
    {
        bool hasRefresh = false;

        // Submit is offered only when exactly three mounts hold cards. With two filled mounts the
        // count is 2, so the button is hidden and its collider disabled.
        int mCardCount = mMountCellList.FindAll(x => x.HasCard).Count;

        if (mCardCount == 3)
        {
            hasRefresh = true;
        }

        mBtnSubmit.alpha = hasRefresh ? 1 : 0;

        mSunbmitBoxCollider.enabled = hasRefresh ? true : false;

        // Triggers this class's own NotifiRefreshButtonState, so the hint buttons are recomputed
        // after every mount change.
        Notification notification = new Notification("BJ_REFRESHNOTICESTATE", this);
        notification.Send();
    }
    /// <summary>
    /// 弃牌 换牌
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    void EventQiPai(ButtonScript obj, object args, int param1, int param2)
    {
        mObjT.SetActive(true);
    }
    /// <summary>
    /// 是否弃牌
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    void EventSure(ButtonScript obj, object args, int param1, int param2)
    {
        // Sends the give-up request without hiding mObjT; closing the prompt is left to EventExit.
        mBiJiModule.SendGiveUpCard();
    }

    void EventExit(ButtonScript obj, object args, int param1, int param2)
    {
        mObjT.SetActive(false);
    }
    // 提交摆牌
    void EventSubmit(ButtonScript obj, object args, int param1, int param2)
    {
        // Rows are filled from fixed fields: mFirstMount becomes front_card, mSecondMount
        // middle_card and mThridMount back_card, each in list_card order. NotifiSubMit later
        // compares against this same mapping.
        MsgCCClientCardData msgOut = new MsgCCClientCardData();
        for (int i = 0; i < mFirstMount.list_card.Count; i++)
        {
            SolnoVia.MsgCCCardInfo msgCardInfo = new SolnoVia.MsgCCCardInfo();
            msgCardInfo.card = mFirstMount.list_card[i].CardInfo.card;
            msgOut.front_card.Add(msgCardInfo);
        }
        for (int i = 0; i < mSecondMount.list_card.Count; i++)
        {
            SolnoVia.MsgCCCardInfo msgCardInfo = new SolnoVia.MsgCCCardInfo();
            msgCardInfo.card = mSecondMount.list_card[i].CardInfo.card;
            msgOut.middle_card.Add(msgCardInfo);
        }
        for (int i = 0; i < mThridMount.list_card.Count; i++)
        {
            SolnoVia.MsgCCCardInfo msgCardInfo = new SolnoVia.MsgCCCardInfo();
            msgCardInfo.card = mThridMount.list_card[i].CardInfo.card;
            msgOut.back_card.Add(msgCardInfo);
        }

        mBiJiModule.SendBiJiSubmitCard(msgOut);
    }

    // 重置按钮事件
    void EventReset(ButtonScript obj, object args, int param1, int param2)
    {
        BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);

        if (null == mGameGUI)
        {
            return;
        }

        // 三墩都没有牌
        if (!mFirstMount.HasCard && !mSecondMount.HasCard && !mThridMount.HasCard)
        {
            mGameGUI.mSeatsBottom.RefreshResetHandCardAllByNoCard();
            Notification notification = new Notification("BJ_RESETHANDCARD_BYLOCK", this);
            notification.Send();
            Notification notification2 = new Notification("BJ_REFRESHNOTICESTATE", this);
            notification2.Send();
        }
        else
        {
            mGameGUI.mSeatsBottom.RefreshResetHandCardAllByNoCard1();
            for (int i = 0; i < mMountCellList.Count; i++)
            {
                mMountCellList[i].ResetHandCard();
            }
            Notification notification = new Notification("BJ_RESETHANDCARD_BYLOCK", this);
            notification.Send();
            Notification notification2 = new Notification("BJ_REFRESHNOTICESTATE", this);
            notification2.Send();
            // Sent only in this branch because mounts were emptied, so the Submit button must be
            // hidden again through NotifiRefreshSubmitButton.
            Notification notification3 = new Notification("BJ_UI_SB", this);
            notification3.Send();
        }
    }

    /// <summary>
    /// 单击墩位
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventMountCell(ButtonScript obj, object args, int param1, int param2)
    {
        if (mMountCellList.Count < param1)
            return;
        // A filled mount toggles its selection, while an empty mount passes the click to its own
        // EventClick and skips the swap check.
        if (mMountCellList[param1].HasCard)
        {
            mMountCellList[param1].HasSelect = !mMountCellList[param1].HasSelect;
            mMountCellList[param1].SetSelectState();
        }
        else
        {
            //点击直接换牌
            mMountCellList[param1].EventClick();
            return;
        }
        // The swap happens only when exactly two mounts are selected. For example, clicking mount
        // 0 and then mount 2 swaps their cards and clears both selections. With three selected,
        // nothing happens until one is clicked off.
        List<MountCellItem> hasCardList = mMountCellList.FindAll(x => x.HasSelect);

        // 选中的牌大于2个就不管了-  只有两墩之间调换
        if (hasCardList.Count == 2 && hasCardList[0] != null && hasCardList[1] != null)
        {
            List<BiJiCard> cardInfo0 = new List<BiJiCard>();
            List<BiJiCard> cardInfo1 = new List<BiJiCard>();
            List<Vector3> localpos0 = new List<Vector3>();
            List<Vector3> localpos1 = new List<Vector3>();
            // 交换牌，还有交换本地的显示
            for (int i = 0; i < hasCardList[0].list_card.Count; i++)
            {
                BiJiCard biJiCard0 = new BiJiCard();
                biJiCard0 = hasCardList[0].list_card[i].CardInfo;
                Vector3 vector30 = hasCardList[0].list_card[i].transform.localPosition;
                cardInfo0.Add(biJiCard0);
                localpos0.Add(vector30);
            }
            for (int i = 0; i < hasCardList[1].list_card.Count; i++)
            {
                BiJiCard biJiCard1 = new BiJiCard();
                biJiCard1 = hasCardList[1].list_card[i].CardInfo;
                Vector3 vector31 = hasCardList[1].list_card[i].transform.localPosition;
                cardInfo1.Add(biJiCard1);
                localpos1.Add(vector31);
            }
            //第一墩->第二墩
            hasCardList[0].ChangeCardInfo(cardInfo1, localpos1);
            //第二墩->第一墩
            hasCardList[1].ChangeCardInfo(cardInfo0, localpos0);
            // 退出选中状态
            hasCardList[0].HasSelect = false;
            // Selection flags are cleared and the visuals refreshed so the next click starts a
            // fresh pair.
            hasCardList[1].HasSelect = false;
            hasCardList[0].SetSelectState();
            hasCardList[1].SetSelectState();
        }
    }

    /// <summary>
    /// 双击将了回到手牌
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="args"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    private void EventDoubleMountCell(ButtonScript obj, object args, int param1, int param2)
    {
        // 三个倒切后放到手牌
        if (param1 == 1)
        {
            // Each double-click returns only the matching mount's cards to the hand; BJ_UI_SB then
            // hides Submit, because fewer than three mounts are filled.
            mFirstMount.ResetHandCardByLockOne();
        }
        else if (param1 == 2)
        {
            mSecondMount.ResetHandCardByLockOne();
        }
        else if (param1 == 3)
        {
            mThridMount.ResetHandCardByLockOne();
        }

        Notification notification2 = new Notification("BJ_UI_SB", this);
        notification2.Send();
    }
    /// <summary>
    /// 两墩有牌时把剩余三张手牌放入空墩
    /// </summary>
    /// <param name="notify"></param>
    private void NotifiRemoveLastCard(Notification notify)
    {
        // Auto-fills the last mount. It runs only when exactly two mounts are filled and exactly
        // three usable hand cards remain; any other count leaves things unchanged.
        List<MountCellItem> hasCardList = mMountCellList.FindAll(x => x.HasCard);
        //有两墩有牌时候执行选牌逻辑
        if (hasCardList.Count == 2)
        {
            MountCellItem SetCard = mMountCellList.Find(x => !x.HasCard);
            // 找没有牌的墩位放牌
            if (SetCard != null)
            {
                List<BiJiCardUIPanel> cardlist = new List<BiJiCardUIPanel>();
                BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);

                if (null == mGameGUI)
                {
                    return;
                }

                if (mGameGUI.mSeatsBottom == null)
                {
                    return;
                }

                cardlist = mGameGUI.mSeatsBottom.HandCardList.FindAll(x => x.canUseNow);
                //有可选的牌
                if (cardlist.Count != 3)
                {
                    return;
                }
                //找到3张可选中的牌bijicard
                List<BiJiCard> CardInfo = new List<BiJiCard>();
                for (int i = 0; i < cardlist.Count; i++)
                {
                    BiJiCard NewCard = new BiJiCard();
                    // Copies are handed to the mount, so the mount's card data is separate from
                    // the hand panels' CardInfo objects.
                    NewCard.Copy(cardlist[i].CardInfo);
                    CardInfo.Add(NewCard);
                }

                // list赋值到墩位
                SetCard.RefreshCardValue(CardInfo);

                // 为移动动画，临时设置
                for (int i = 0; i < SetCard.list_card.Count; i++)
                {
                    BiJiCardUIPanel HandCard = SetCard.list_card[i];

                    if (null == HandCard)
                    {
                        continue;
                    }

                    //这步为了还原牌
                    cardlist[i].canUseNow = false;
                    cardlist[i].SetCardAlpha(false);

                    // 移动动画
                    Vector3 mRecordHandCardPos =
                        mGameGUI.mSeatsBottom.HandCardList.Find(x => x.CardIndex == cardlist[i].CardIndex)
                            .transform.position;
                    // The hand card's world position is converted into the mount's parent space.
                    // The card starts there and tweens back to its stored ToMovePosition2 slot,
                    // growing to 1.3 scale over 0.15 s and moving over 0.2 s.
                    Vector3 mPvp = HandCard.transform.parent.InverseTransformPoint(mRecordHandCardPos);
                    HandCard.ToMovePosition2 = HandCard.transform.localPosition;
                    HandCard.transform.localScale = Vector3.one * 1.0f;
                    HandCard.transform.localPosition = mPvp;
                    SetCard.list_card[i].RefreshCardState(true);
                    HandCard.transform.DOScale(1.3f, 0.15f);
                    HandCard.transform.DOLocalMove(HandCard.ToMovePosition2, 0.2f, false).OnComplete(() =>
                    {
                        // Snaps exactly to the target when the tween ends.
                        HandCard.transform.localPosition = HandCard.ToMovePosition2;
                    });
                }
            }
        }
    }

    #region  提交
    /// <summary>
    /// 提交后校验墩位
    /// </summary>
    /// <param name="notify"></param>
    private void NotifiSubMit(Notification notify)
    {
        // Reset and Submit are hidden before the null checks, so they stay hidden even when the
        // content is missing or of another type.
        mBtnReset.alpha = 0;
        mBtnSubmit.alpha = 0;
        if (notify == null)
        {
            return;
        }
        if (notify.Content == null)
        {
            return;
        }
        MsgCCClientCardData mMsgCCClientCardData = notify.Content as MsgCCClientCardData;
        if (mMsgCCClientCardData == null)
        {
            return;
        }
        // Each mount reports which submitted row matches its cards: 0 for front, 1 for middle, 2
        // for back and -1 for none. The order 0, 1, 2 means every row is in place.
        int FirstTureIndex = GetTureIndex(mFirstMount, mMsgCCClientCardData);
        int MiddleTureIndex = GetTureIndex(mSecondMount, mMsgCCClientCardData);
        int BackTureIndex = GetTureIndex(mThridMount, mMsgCCClientCardData);
        if (FirstTureIndex == 0 && MiddleTureIndex == 1 && BackTureIndex == 2)
        {
            //正常墩位牌
            Notification notification = new Notification("BJ_OTSM", this, mMsgCCClientCardData);
            notification.Send();
        }
        else if (FirstTureIndex == -1 || MiddleTureIndex == -1 || BackTureIndex == -1)
        {
            // 手牌和墩位牌必有轮次超时
            Notification notification = new Notification("BJ_OTSM", this, mMsgCCClientCardData);
            notification.Send();
        }
        else
        {
            // 墩位出错修正
            GameMessage.ShowMessage("墩位摆放错误,系统已自动帮您调整");
            // Collects all cards mount by mount, then moves each mount's three cards to the mount
            // at the row index they matched. For example, results 1, 0, 2 swap the first two
            // mounts and leave the third. GetRange assumes three cards per mount, nine in all.
            List<BiJiCard> cardInfo = new List<BiJiCard>();
            List<Vector3> localpos = new List<Vector3>();
            for (int i = 0; i < mMountCellList.Count; i++)
            {
                for (int j = 0; j < mMountCellList[i].list_card.Count; j++)
                {
                    BiJiCard biJiCard = new BiJiCard();
                    biJiCard = mMountCellList[i].list_card[j].CardInfo;
                    Vector3 vector3 = mMountCellList[i].list_card[j].transform.localPosition;
                    cardInfo.Add(biJiCard);
                    localpos.Add(vector3);
                }
            }
            mMountCellList[FirstTureIndex].ChangeCardInfo(cardInfo.GetRange(0, 3), localpos.GetRange(0, 3));
            mMountCellList[MiddleTureIndex].ChangeCardInfo(cardInfo.GetRange(3, 3), localpos.GetRange(3, 3));
            mMountCellList[BackTureIndex].ChangeCardInfo(cardInfo.GetRange(6, 3), localpos.GetRange(6, 3));
            // The fixed mounts are shown for 0.6 s before the same data is forwarded as BJ_OTSM.
            StartCoroutine(Delay(mMsgCCClientCardData));
        }
    }
    /// <summary>
    /// Rows are checked in front, middle, back order and the first with no differing card wins;
    /// isTure marks a difference, not a match. A row with zero cards matches at once. The mount is
    /// indexed by each row's length, so it must hold at least that many cards.
    /// </summary>
    int GetTureIndex(MountCellItem item, MsgCCClientCardData msgOut)
    {
        bool isTure = false;
        for (int i = 0; i < msgOut.front_card.Count; i++)
        {
            if (item.list_card[i].CardInfo.card != msgOut.front_card[i].card)
            {
                isTure = true;
            }
        }
        if (isTure == false)
            return 0;
        isTure = false;
        for (int i = 0; i < msgOut.middle_card.Count; i++)
        {
            if (item.list_card[i].CardInfo.card != msgOut.middle_card[i].card)
            {
                isTure = true;
            }
        }
        if (isTure == false)
            return 1;
        isTure = false;
        for (int i = 0; i < msgOut.back_card.Count; i++)
        {
            if (item.list_card[i].CardInfo.card != msgOut.back_card[i].card)
            {
                isTure = true;
            }
        }
        if (isTure == false)
            return 2;
        return -1;
    }

    IEnumerator Delay(MsgCCClientCardData msgOut)
    {
        yield return new WaitForSeconds(0.6f);
        Notification notification = new Notification("BJ_OTSM", this, msgOut);
        notification.Send();
    }
    #endregion
    #endregion
}
