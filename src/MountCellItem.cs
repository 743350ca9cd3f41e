/*
 * One row slot ("mount") on the BiJi table that holds three displayed cards picked from the local
 * player's hand. EventClick takes exactly three raised, usable hand cards, copies and sorts them
 * into the slot's card panels, flies the panels in from the hand cards' positions, and takes those
 * hand cards out of use. ResetHandCard and MoveOtherHandCard send the cards back to the hand,
 * matching them by card value, and clear the slot's hasCard and hasSelect flags. Both the slot and
 * the hand react to broadcast notifications: this class sends BJ_REMOVELASTCARD,
 * BJ_REFRESHNOTICESTATE and BJ_UI_SB, and it listens for the lock-reset and background-highlight
 * messages.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using BiJi;


public class MountCellItem : MonoBehaviour {

    public UISprite mSpriteBG;

    /// <summary>
    /// The slot's card panels. Index i receives the i-th sorted card, and EventClick pairs it with
    /// the i-th raised hand card.
    /// </summary>
    public List<BiJiCardUIPanel> list_card = new List<BiJiCardUIPanel>();

    public bool HasCard
    {
        get
        {
            return this.hasCard;
        }
        set
        {
            this.hasCard = value;
        }
    }
    public bool HasSelect { 
        get{ 
            return this.hasSelect;
        }
        set {
            this.hasSelect = value;
        }
    }
    /// <summary>
    /// Set by RefreshCardValue and cleared by both reset paths. ResetHandCard, MoveOtherHandCard
    /// and the lock-reset handler do nothing while it is false.
    /// </summary>
    private bool hasCard ;
    private bool hasSelect ;
    /// <summary>
    /// Registers the two notification handlers that OnDestroy removes, starts with a gray
    /// background and records the panels' start positions.
    /// </summary>
    void Awake() {
        MessageController.Instance.AddNotification("BJ_RESETLOCKSTATE", NotifiResetLockState);
        MessageController.Instance.AddNotification("BJ_UI_MUC", NotifiRefreshSpriteState);
        this.mSpriteBG.SetTextureGray(true);
        this.InitPos();
    }
    void OnDestroy() {
        MessageController.Instance.RemoveNotification("BJ_RESETLOCKSTATE", NotifiResetLockState);
	    MessageController.Instance.RemoveNotification("BJ_UI_MUC", NotifiRefreshSpriteState);
    }

    void InitPos() {
        for (int i = 0; i < list_card.Count; ++i) {
            // Stores each slot card's starting local position in ToMovePosition.
            list_card[i].ToMovePosition = list_card[i].transform.localPosition;
        }
    }

    private void NotifiResetHandCardByLock(Notification notify) {
        this.ResetHandCard();
    }

    public void EventClick() {
        BiJiGameGUI bijiGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
        if (null == bijiGameGUI) {
            return;
        }
		// Only hand cards that are both usable and raised count as selected.
		var handcardList = bijiGameGUI.mSeatsBottom.HandCardList.FindAll(x => x.canUseNow && x.IsUp);
        List<BiJiCard> cardValueList = new List<BiJiCard>();

        for (int i = 0; i < handcardList.Count; ++i) {
            // The slot gets copies, so the hand's own CardInfo objects are not shared with it.
            BiJiCard card = new BiJiCard();
            card.Copy(handcardList[i].CardInfo);
            cardValueList.Add(card);
        }
        // Exactly three cards are required. Any other count shows the message, but the
        // notifications at the end are still sent.
        if (cardValueList.Count == 3) {
            this.RefreshCardValue(cardValueList);
            for (int i = 0; i < list_card.Count; ++i) {
                handcardList[i].canUseNow = false;
                handcardList[i].SetCardAlpha(false);
                handcardList[i].IsUp = false;
                BiJiCardUIPanel HandCard = list_card[i];
                
                if (null == HandCard) {
                    continue;
                }

                // The matching hand card's world position is converted into the slot card's parent
                // space. The slot card therefore starts on top of the hand card and moves to its
                // own place.
                var position = bijiGameGUI.mSeatsBottom.HandCardList.Find(x => x.CardIndex == handcardList[i].CardIndex).transform.position;
                Vector3 pos = HandCard.transform.parent.InverseTransformPoint(position);
                // ToMovePosition2 keeps the slot card's home position, so the 0.2s move and the
                // snap in OnComplete return there while scale goes from 1.6 to 1.3 over 0.15s.
                HandCard.ToMovePosition2 = HandCard.transform.localPosition;
                HandCard.transform.localScale = Vector3.one * 1.6f;
                HandCard.transform.localPosition = pos;
                HandCard.RefreshCardState(true);
                HandCard.transform.DOScale(1.3f, 0.15f);
                HandCard.transform.DOLocalMove(HandCard.ToMovePosition2, 0.2f).OnComplete(() => {
                    HandCard.transform.localPosition = HandCard.ToMovePosition2;
                });
                
            }
            // Lays out the hand again after the three cards have been made unusable and lowered.
            bijiGameGUI.mSeatsBottom.RefreshHandCardPosition();
        } else {
            GameMessage.ShowMessage("请选择三张牌放入墩位!");
        }
        Notification notify = new Notification("BJ_REMOVELASTCARD", this, null);
        notify.Send();
        Notification notify2 = new Notification("BJ_REFRESHNOTICESTATE", this, null);
        notify2.Send();
        Notification notify4 = new Notification("BJ_UI_SB", this, null);
        notify4.Send();
    }

    /// <summary>
    /// Clears the panels, marks the slot filled and unselected, sorts the caller's list in place,
    /// fills the panels in sorted order and grays the background.
    /// </summary>
    public void RefreshCardValue(List<BiJiCard> cardList) {
        for (int i = 0; i < cardList.Count; ++i) {
            list_card[i].ResetCardInfo();
        }
        hasCard = true;
        hasSelect = false;
        // For example, values 1, 13 and 5 rank as 14, 13 and 5, so the panels show 5, 13, then 1.
        cardList.Sort((BiJiCard s1, BiJiCard s2) =>
        {
            return CompareToCardSort(s1, s2);
        });
        for (int i = 0; i < cardList.Count; ++i) {
            list_card[i].SetCardInfo(cardList[i]);
        }
        this.mSpriteBG.SetTextureGray(true);
    }

    /// <summary>
    /// Comparer used by the sort. Value 1 ranks as 14 in local copies only, so the cards keep
    /// their values.
    /// </summary>
    public int CompareToCardSort(BiJiCard card1,BiJiCard card2)
    {
        uint value1 = card1.value;
        uint value2 = card2.value;
        if (value1 == 1)
        {
            value1 = 14;
        }
        if (value2 == 1)
        {
            value2 = 14;
        }
        if (value1 < value2)
        {
            return -1;
        }
        else if (value1 > value2)
        {
            return 1;
        }
        // Cards of equal rank are ordered by ascending flower_index; equal rank and flower compare
        // as 0.
        if (card1.flower_index < card2.flower_index)
        {
            return -1;
        }
        else if (card1.flower_index > card2.flower_index)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Only a filled slot is deselected. The flag is pushed to every panel through SetSelectState.
    /// </summary>
    void NotifiResetLockState(Notification notify) {
        if (!hasCard) {
            return;
        }
        this.HasSelect = false;
        this.SetSelectState();
    }

    public void SetSelectState() {
        for (int i = 0; i < this.list_card.Count; ++i) {
            this.list_card[i].IsSelected = this.hasSelect;           
        }
    }

    /// <summary>
    /// The background is lit only when the notification's content is this slot's GameObject. A null
    /// notification, null content or any other object turns it gray, so a broadcast lights at most
    /// this one slot among its receivers.
    /// </summary>
    private void NotifiRefreshSpriteState(Notification notify) {
        if (notify == null) {
            this.mSpriteBG.SetTextureGray(true);
            return;
        }

        if (notify.Content == null) {
            this.mSpriteBG.SetTextureGray(true);
            return;
        }

        GameObject obj = notify.Content as GameObject;

        if (obj == this.gameObject) {
            this.mSpriteBG.SetTextureGray(false);
        } else {
            this.mSpriteBG.SetTextureGray(true);
        }
    }

    public void ResetHandCardByLockOne() {
        this.MoveOtherHandCard();
    }
    /// <summary>
    /// Each slot card is switched off, even when no hand card with the same card value is found. A
    /// found hand card is placed at the slot card's position, restored to full alpha and made
    /// usable, then moved back to its ToMovePosition over 0.3s and lowered when the move ends.
    /// </summary>
    public void ResetHandCard() {
        if (!this.hasCard) {
            return;
        }
        BiJiGameGUI bijiGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
        if (null == bijiGameGUI) {
            return;
        }      
        for (int i = 0; i < this.list_card.Count; ++i) {
            if (this.list_card[i] != null) {
                BiJiCardUIPanel HandCard = bijiGameGUI.mSeatsBottom.HandCardList.Find(x => x.CardInfo.card == this.list_card[i].CardInfo.card);

                this.list_card[i].RefreshCardState(false);
                if (HandCard == null) {
                    continue;
                }
                HandCard.transform.localScale = Vector3.one;
                HandCard.SetCardAlpha(true);
                HandCard.transform.localPosition = HandCard.transform.parent.InverseTransformPoint(this.list_card[i].transform.position);
                HandCard.ToMovePosition2 = Vector3.zero;
                HandCard.transform.DOScale(Vector3.one, 0.15f);
                HandCard.canUseNow = true;

                HandCard.transform.DOLocalMove(HandCard.ToMovePosition, 0.3f).OnComplete(() => {
                    HandCard.transform.localScale = Vector3.one ;
                    HandCard.transform.localPosition = HandCard.ToMovePosition;
                    HandCard.IsUp = false;
                });

            }
        }
        this.hasCard = false;
        this.hasSelect = false;
    }
    /// <summary>
    /// The first pass marks every returned card usable so that GetCurrentBackIndex counts them. The
    /// second pass flies each returned card from the slot to x = backIndex * 130.
    /// </summary>
    private void MoveOtherHandCard() {
        if (!this.hasCard) {
            return;
        }
        BiJiGameGUI bijiGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
        if (null == bijiGameGUI) {
            return;
        }

        for (int i = 0; i < this.list_card.Count; ++i) {
            if (this.list_card[i] != null) {
                BiJiCardUIPanel HandCard = bijiGameGUI.mSeatsBottom.HandCardList.Find(x => x.CardInfo.card == this.list_card[i].CardInfo.card);
                HandCard.canUseNow = true;
            }
        }

        for (int i = 0; i < this.list_card.Count; ++i) {
            if (this.list_card[i] != null) {
                BiJiCardUIPanel HandCard = bijiGameGUI.mSeatsBottom.HandCardList.Find(x => x.CardInfo.card == this.list_card[i].CardInfo.card);

                this.list_card[i].RefreshCardState(false);
                // Start scale is 1/1.6 * 1.3 = 0.8125, which grows back to 1 over 0.15s.
                HandCard.transform.localScale = Vector3.one / 1.6f * 1.3f;
                HandCard.SetCardAlpha(true);
                int backIndex = GetCurrentBackIndex(HandCard.mIndex);
                // For example, a card with mIndex 4 that has two usable cards before it gets
                // backIndex 2 and moves to x = 260.
                Vector3 pos = new Vector3(0 + backIndex * 130, 0, 0);
                HandCard.transform.localPosition = HandCard.transform.parent.InverseTransformPoint(this.list_card[i].transform.position);
                HandCard.ToMovePosition2 = Vector3.zero;
                HandCard.transform.DOScale(Vector3.one, 0.15f);

                HandCard.transform.DOLocalMove(pos, 0.3f).OnComplete(() => {
                    HandCard.transform.localScale = Vector3.one;
                    HandCard.transform.localPosition = pos;
                    HandCard.IsUp = false;
                });

            }
        }

        // Lays the remaining usable hand cards out in 130-wide columns and keeps their y. index
        // advances for every usable card, so each card's column is its rank among the usable
        // cards.
        int index = 0;
        if (bijiGameGUI.mSeatsBottom.HandCardList.Count <= 0) {
            return;
        }
        for (int i = 0; i < bijiGameGUI.mSeatsBottom.HandCardList.Count; ++i) {
            if (bijiGameGUI.mSeatsBottom.HandCardList[i] != null && bijiGameGUI.mSeatsBottom.HandCardList[i].canUseNow) {
                if (this.list_card.Find(x => x.CardInfo == bijiGameGUI.mSeatsBottom.HandCardList[i].CardInfo) == null) {
                    Vector3 pos = new Vector3(0 + index * 130, bijiGameGUI.mSeatsBottom.HandCardList[i].transform.localPosition.y, 0);
                    bijiGameGUI.mSeatsBottom.HandCardList[i].transform.DOLocalMove(pos, 0.03f);
                }
                index++;
            }
        }

        // Unlike ResetHandCard, this path notifies the notice state and BJ_UI_SB itself.
        Notification notify2 = new Notification("BJ_REFRESHNOTICESTATE", this, null);
        notify2.Send();
        Notification notify4 = new Notification("BJ_UI_SB", this, null);
        notify4.Send();


        this.hasCard = false;
        this.hasSelect = false;
    }

    /// <summary>
    /// Counts the usable hand cards before position index. Without the GUI it returns index
    /// unchanged, and an index at or beyond the hand size returns 0 because the loop breaks at
    /// once.
    /// </summary>
    int GetCurrentBackIndex(int index) {
        BiJiGameGUI bijiGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
        if (null == bijiGameGUI) {
            return index;
        }
        int currentIndex = 0;
        for (int i = 0; i < index; ++i) {
            if (index >= bijiGameGUI.mSeatsBottom.HandCardList.Count) {
                break;
            }
            if (bijiGameGUI.mSeatsBottom.HandCardList[i] != null && bijiGameGUI.mSeatsBottom.HandCardList[i].canUseNow) {
                currentIndex++;
            }
        }
        return currentIndex;
    }

    /// <summary>
    /// Each slot card jumps to cardPos[i] with its new card info and moves back to its home
    /// position over 0.3s. cardInfo and cardPos need at least as many entries as list_card.
    /// </summary>
    public void ChangeCardInfo(List<BiJiCard> cardInfo,List<Vector3> cardPos) {
        for (int i = 0; i < this.list_card.Count; ++i) {
            // This per-iteration local is captured by the OnComplete closure so that each callback
            // snaps its own card.
            BiJiCardUIPanel card = this.list_card[i];
            this.list_card[i].ToMovePosition2 = this.list_card[i].transform.localPosition;
            this.list_card[i].transform.localPosition = cardPos[i];
            this.list_card[i].SetCardInfo(cardInfo[i]);
            
            this.list_card[i].transform.DOLocalMove(this.list_card[i].ToMovePosition2, 0.3f).OnComplete(() => {
                card.transform.localPosition = card.ToMovePosition2;
            });
        }
    }
}
