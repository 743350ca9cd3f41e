/*
 * Turns EasyTouch touch, swipe and drag gestures into picking of hand cards. Touch-down, swipe and
 * drag each raycast the pointer through UICamera, match the hit against mItemList, and toggle that
 * card in mSwipeObjList, marking it IsSelected. mLastObj and mLastLastObj remember the last two
 * cards passed over, so holding over one card does not toggle it again. Touch-up, swipe-end and
 * drag-end flip IsUp on the collected touchable cards and reset this shared state. A bool
 * notification turns input on or off, and HandleOn_DragStart with exactly three raised usable
 * cards sends them toward the three Card_list slots.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BiJi
{
    /// <summary>
    /// The EasyTouch events are static, so Awake subscribes and OnDestroy must unsubscribe the same
    /// handlers; otherwise a destroyed instance would keep receiving gestures.
    /// </summary>
    public class BiJiPickItem : MonoBehaviour
    {
        /// <summary>
        /// Pickable card objects; every raycast hit is looked up here, and AddPickItem,
        /// RemovePickItem and ReleasePickItem maintain it.
        /// </summary>
        public List<GameObject> mItemList;

        /// <summary>
        /// Card hit most recently in the current gesture; a repeated hit on it is ignored, so
        /// staying over one card does not toggle it every frame.
        /// </summary>
        public GameObject mLastObj = null;
        /// <summary>
        /// Card hit before mLastObj, kept distinct from it; HandleOn_Drag uses it to notice the
        /// pointer moving back.
        /// </summary>
        public GameObject mLastLastObj = null;
        /// <summary>
        /// Cards toggled during the current gesture, in hit order; each stays IsSelected until a
        /// release handler flips its IsUp and clears the list.
        /// </summary>
        public List<GameObject> mSwipeObjList;

        /// <summary>
        /// Shown when a drag tween finishes, hidden when input is switched off, destroyed by
        /// ReleasePickItem.
        /// </summary>
        public GameObject mCloneObj = null;
        private BiJiCardUIPanel mPickHandCard;
        private BiJiCardUIPanel mOldHandCard;
        private bool mSwipeState = false;
        /// <summary>
        /// Set on touch down or touch start and cleared when a gesture is released.
        /// </summary>
        private bool mTouchState = false;
        private int n = 0;

        /// <summary>
        /// Raised, usable cards collected by GetDragListTrue.
        /// </summary>
        public List<GameObject> mDragObjList;

        /// <summary>
        /// Three target slots; slot i receives the i-th card of currentDragCardList after sorting.
        /// </summary>
        public List<BiJiCardUIPanel> Card_list;

        bool startDragCard = false;
        bool mIsDraging = false;
        int stepIndex = 0;

        /// <summary>
        /// The three cards being dragged, sorted by mIndex ascending.
        /// </summary>
        private List<BiJiCardUIPanel> currentDragCardList = new List<BiJiCardUIPanel>();

        public bool IsDragIng
        {
            get { return mIsDraging; }
            set { mIsDraging = value; }
        }

        private void Awake()
        {
            EasyTouch.On_TouchDown += HandleOn_TouchDown;
            EasyTouch.On_Swipe += HandleOn_Swipe;
            EasyTouch.On_TouchStart += HandleOn_TouchStart;
            EasyTouch.On_TouchUp += HandleOn_TouchUp;
            EasyTouch.On_SwipeEnd += HandleOn_SwipeEnd;
            EasyTouch.On_Drag += HandleOn_Drag;
            EasyTouch.On_DragEnd += HandleOn_DragEnd;
            // The "MJ_ST_TO" notification carries a bool that switches touch input on or off.
            MessageController.Instance.AddNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchDown -= HandleOn_TouchDown;
            EasyTouch.On_Swipe -= HandleOn_Swipe;
            EasyTouch.On_TouchStart -= HandleOn_TouchStart;
            EasyTouch.On_TouchUp -= HandleOn_TouchUp;
            EasyTouch.On_SwipeEnd -= HandleOn_SwipeEnd;
            EasyTouch.On_Drag -= HandleOn_Drag;
            EasyTouch.On_DragEnd -= HandleOn_DragEnd;
            MessageController.Instance.RemoveNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        /// <summary>
        /// True only re-enables EasyTouch; false also lowers and deselects every card, empties
        /// mDragObjList and hides the clone. A missing notification or content leaves everything
        /// unchanged.
        /// </summary>
        private void NotifiRefreshTouch(Notification notify)
        {
            if (notify == null)
            {
                return;
            }

            if (notify.Content == null)
            {
                return;
            }

            // Unboxing cast: content of any type other than bool throws InvalidCastException here.
            var content = (bool)notify.Content;
            EasyTouch.SetEnabled(content);
            if (!content)
            {
                if (mItemList.Count <= 0)
                {
                    return;
                }

                for (int i = 0; i < mItemList.Count; i++)
                {
                    if (null == mItemList[i])
                    {
                        continue;
                    }
                    var tempCard = mItemList[i].transform.GetComponent<BiJiCardUIPanel>();
                    if (null == tempCard)
                    {
                        continue;
                    }
                    tempCard.IsSelected = false;
                    tempCard.IsUp = false;
                    mDragObjList.Clear();
                }

                if (mCloneObj != null)
                {
                    mCloneObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Brings mDragObjList in line with mItemList: first adds each card that is up and usable
        /// and not yet listed, then drops entries no longer both up and usable.
        /// </summary>
        private void GetDragListTrue()
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                BiJiCardUIPanel card = mItemList[i].GetComponent<BiJiCardUIPanel>();
                if (card == null)
                {
                    continue;
                }

                if (card.IsUp && card.canUseNow && !mDragObjList.Contains(card.gameObject))
                {
                    mDragObjList.Add(card.gameObject);
                }
            }

            // Walking backwards keeps removals from shifting unvisited entries. Example: [A, B]
            // with A lowered; i=1 keeps B, i=0 removes A, leaving [B].
            for (int i = mDragObjList.Count - 1; i >= 0; i--)
            {
                BiJiCardUIPanel card = mDragObjList[i].GetComponent<BiJiCardUIPanel>();
                if (card == null)
                {
                    continue;
                }

                if (!card.IsUp || !card.canUseNow)
                {
                    mDragObjList.Remove(card.gameObject);

                }
            }

        }

        /// <summary>
        /// Dragging starts only with exactly three raised usable cards; with two, startDragCard
        /// becomes false and nothing moves.
        /// </summary>
        void HandleOn_DragStart(Gesture gesture)
        {
            mIsDraging = true;
            GetDragListTrue();
            if (mDragObjList.Count != 3)
            {
                startDragCard = false;
                return;
            }

            startDragCard = true;
            currentDragCardList.Clear();
            for (int i = 0; i < mDragObjList.Count; i++)
            {
                BiJiCardUIPanel card = mDragObjList[i].GetComponent<BiJiCardUIPanel>();
                currentDragCardList.Add(card);
            }
            // Ascending mIndex order decides which slot each card goes to: the lowest index goes
            // to Card_list[0].
            currentDragCardList.Sort((BiJiCardUIPanel s1, BiJiCardUIPanel s2) =>
            {
                return CompareToCardSort(s1.mIndex, s2.mIndex);
            });

            GameDebug.Log("startDrag....");
            DragFirstCardMove();
        }


        /// <summary>
        /// Returns -1, 1 or 0 for less, greater or equal, the sign convention List.Sort expects.
        /// </summary>
        public int CompareToCardSort(int card1, int card2)
        {
            if (card1 < card2)
            {
                return -1;
            }
            else if (card1 > card2)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// For each of the three cards, copies its CardInfo into the matching slot and tweens the
        /// card over 0.1 s to the slot position. Setting canUseNow false keeps the card out of
        /// later picks and drag lists. RefreshHandCardPosition runs right away, before the tweens'
        /// OnComplete callbacks, which snap each card to ToMovePosition, fade it and show the
        /// clone.
        /// </summary>
        void DragFirstCardMove()
        {
            if (currentDragCardList.Count != 3)
            {
                return;
            }
            for (int i = 0; i < 3; i++)
            {
                BiJiCardUIPanel HandCard = currentDragCardList[i];
                if (null == HandCard)
                {
                    continue;
                }
                // Places the clone at the pointer's world position; the value is the same on each
                // pass of the loop.
                mCloneObj.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                // The slot's world position is converted into the card parent's local space
                // because DOLocalMove expects a local target.
                Vector3 movePoint = HandCard.transform.parent.InverseTransformPoint(Card_list[i].transform.position);
                Card_list[i].SetCardInfo(HandCard.CardInfo);
                Card_list[i].transform.localScale = Vector3.one;

                HandCard.ToMovePosition2 = movePoint;
                HandCard.canUseNow = false;
                HandCard.transform.DOLocalMove(HandCard.ToMovePosition2, 0.1f).OnComplete(() =>
                {
                    HandCard.transform.localPosition = HandCard.ToMovePosition;
                    HandCard.SetCardAlpha(false);
                    mCloneObj.gameObject.SetActive(true);

                });
            }

            // Without the BiJiGameGUI screen the hand positions are not refreshed, but the tweens
            // already started still run.
            BiJiGameGUI ui = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
            if (null == ui)
            {
                return;
            }
            ui.mSeatsBottom.RefreshHandCardPosition();

        }

        /// <summary>
        /// Same toggle picking as HandleOn_Swipe, plus undo when the pointer moves back onto the
        /// previous card.
        /// </summary>
        void HandleOn_Drag(Gesture gesture)
        {
            // obj is null when the raycast hits no collider.
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;

            if (null == obj)
            {
                return;
            }

            GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
            if (null == findObj)
            {
                return;
            }

            if (obj == mLastObj)
            {
                return;
            }

            //---------位置滑动取消选中功能
            if (null != mLastLastObj && mLastLastObj != mLastObj && mLastLastObj == obj)
            {
                // Moving back: after A then B, returning to A (mLastLastObj) deselects B and
                // removes it from the list without toggling A, and mLastObj stays B.
                if (mLastObj != null)
                {
                    GameObject sObj = mSwipeObjList.Find(x => x.gameObject == mLastObj.transform.gameObject);
                    if (sObj != null)
                    {
                        var p_Card = sObj.transform.GetComponent<BiJiCardUIPanel>();
                        if (null == p_Card)
                        {
                            return;
                        }
                        p_Card.IsSelected = false;
                        mSwipeObjList.Remove(sObj);
                        return;
                    }
                }
            }

            // History shifts only when mLastObj differs from mLastLastObj, so the two never hold
            // the same card.
            if (null != mLastObj && mLastLastObj != mLastObj)
            {
                mLastLastObj = mLastObj;
            }

            mLastObj = obj;

            // A second hit on a listed card removes it, so passing over a card twice undoes its
            // pick.
            GameObject curObj = mSwipeObjList.Find(x => x.gameObject == findObj.transform.gameObject);
            if (curObj != null)
            {
                var i_Card = curObj.transform.GetComponent<BiJiCardUIPanel>();
                if (null == i_Card)
                {
                    return;
                }
                i_Card.IsSelected = false;
                mSwipeObjList.Remove(curObj);
                return;
            }
            BiJiCardUIPanel p_Card1 = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == p_Card1)
            {
                return;
            }

            // Cards with canUseNow false, such as those sent off by DragFirstCardMove, cannot be
            // picked.
            if (!p_Card1.canUseNow)
            {
                return;
            }
            mSwipeObjList.Add(findObj);
            var p_Card2 = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == p_Card2)
            {
                return;
            }

            p_Card2.IsSelected = true;
        }

        /// <summary>
        /// Lowers raised picked cards and raises lowered ones, skipping cards whose IsCanTouch is
        /// false but still clearing their highlight; then resets the history so the next gesture
        /// starts fresh.
        /// </summary>
        void HandleOn_DragEnd(Gesture gesture)
        {
            if (mSwipeObjList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < mSwipeObjList.Count; i++)
            {
                if (null == mSwipeObjList[i])
                {
                    continue;
                }
                var p_Card = mSwipeObjList[i].transform.GetComponent<BiJiCardUIPanel>();
                if (null == p_Card)
                {
                    continue;
                }
                p_Card.IsSelected = false;
                if (!p_Card.IsCanTouch)
                {
                    continue;
                }
                p_Card.IsUp = !p_Card.IsUp;
            }
            mSwipeObjList.Clear();
            mLastLastObj = null;
            mLastObj = null;
            mTouchState = false;
        }


        /// <summary>
        /// Counts usable hand cards of the bottom seat that come before index. Example: index 3
        /// with cards 0–2 usable, unusable, usable gives 2. With no BiJiGameGUI the index is
        /// returned unchanged; an index at or past the hand size breaks on the first pass and
        /// yields 0.
        /// </summary>
        int GetCurrentBackIndex(int index)
        {
            BiJiGameGUI ui = UIManager.GetInstance().GetUI<BiJiGameGUI>(global::EnumUIType.BiJiGameGUI);
            if (null == ui)
            {
                return index;
            }
            int count = 0;
            for (int i = 0; i < index; i++)
            {
                if (index >= ui.mSeatsBottom.HandCardList.Count)
                {
                    break;
                }
                if (null != ui.mSeatsBottom.HandCardList[i] && ui.mSeatsBottom.HandCardList[i].canUseNow)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Toggles each new card the swipe passes over, with no undo on moving back as in
        /// HandleOn_Drag.
        /// </summary>
        void HandleOn_Swipe(Gesture gesture)
        {
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;

            if (null == obj)
            {
                return;
            }

            GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
            if (null == findObj)
            {
                return;
            }

            if (obj == mLastObj)
            {
                return;
            }

            if (null != mLastObj && mLastLastObj != mLastObj)
            {
                mLastLastObj = mLastObj;
            }

            mLastObj = obj;

            GameObject curObj = mSwipeObjList.Find(x => x.gameObject == findObj.transform.gameObject);
            if (curObj != null)
            {
                var c_Card = curObj.transform.GetComponent<BiJiCardUIPanel>();
                if (null == c_Card)
                {
                    return;
                }
                c_Card.IsSelected = false;
                mSwipeObjList.Remove(curObj);
                return;
            }
            BiJiCardUIPanel p_Card = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == p_Card)
            {
                return;
            }

            if (!p_Card.canUseNow)
            {
                return;
            }

            mSwipeObjList.Add(findObj);

            var p_Card1 = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == p_Card1)
            {
                return;
            }

            p_Card1.IsSelected = true;
            GameDebug.Log("HandleOn_Swipe");
        }

        /// <summary>
        /// Same release as HandleOn_DragEnd: flips IsUp on touchable picked cards, then clears the
        /// list and history.
        /// </summary>
        void HandleOn_SwipeEnd(Gesture gesture)
        {
            if (mSwipeObjList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < mSwipeObjList.Count; i++)
            {
                if (null == mSwipeObjList[i])
                {
                    continue;
                }
                var p_Card = mSwipeObjList[i].transform.GetComponent<BiJiCardUIPanel>();
                if (null == p_Card)
                {
                    continue;
                }
                p_Card.IsSelected = false;
                if (!p_Card.IsCanTouch)
                {
                    continue;
                }
                p_Card.IsUp = !p_Card.IsUp;
            }
            mSwipeObjList.Clear();
            mLastLastObj = null;
            mLastObj = null;
            mTouchState = false;
        }

        /// <summary>
        /// During a drag a new touch does not set mTouchState.
        /// </summary>
        void HandleOn_TouchStart(Gesture gesture)
        {
            if (!mIsDraging)
            {
                mTouchState = true;
            }
        }

        /// <summary>
        /// Releasing over a collider that is neither a pickable card nor one of the three mount
        /// objects sends "BJ_RESETLOCKSTATE"; releasing over nothing sends no notification. The
        /// release of picked cards then runs as in HandleOn_SwipeEnd.
        /// </summary>
        void HandleOn_TouchUp(Gesture gesture)
        {
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (obj != null)
            {
                GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
                if (null == findObj)
                {
                    // Object names are compared exactly, so a renamed mount would trigger the
                    // reset.
                    if (obj.name != "FirstMount" && obj.name != "SecondMount" && obj.name != "ThirdMount")
                    {
                        Notification moduleEvent = new Notification("BJ_RESETLOCKSTATE", this, null);
                        moduleEvent.Send();
                    }
                }
            }
           

            if (mSwipeObjList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < mSwipeObjList.Count; i++)
            {
                if (null == mSwipeObjList[i])
                {
                    continue;
                }
                var p_Card = mSwipeObjList[i].transform.GetComponent<BiJiCardUIPanel>();
                if (null == p_Card)
                {
                    continue;
                }
                p_Card.IsSelected = false;
                if (!p_Card.IsCanTouch)
                {
                    continue;
                }
                p_Card.IsUp = !p_Card.IsUp;
            }
            mSwipeObjList.Clear();
            mLastLastObj = null;
            mLastObj = null;
            mTouchState = false;
        }

        /// <summary>
        /// Lowers every card in mItemList, skipping null entries and objects without a card panel.
        /// </summary>
        void ResetUpState()
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mItemList[i] != null)
                {
                    BiJiCardUIPanel card = mItemList[i].GetComponent<BiJiCardUIPanel>();
                    if (card != null)
                    {
                        card.IsUp = false;
                    }
                }
            }

        }

        /// <summary>
        /// A tap toggles the card here and HandleOn_TouchUp then flips its IsUp. mTouchState is set
        /// even when nothing is hit. A swipe that starts on the same card skips it because mLastObj
        /// already holds it.
        /// </summary>
        void HandleOn_TouchDown(Gesture gesture)
        {
            mTouchState = true;
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;

            if (null == obj)
            {
                return;
            }

            GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
            if (null == findObj)
            {
                return;
            }

            if (obj == mLastObj)
            {
                return;
            }

            if (null != mLastObj && mLastLastObj != mLastObj)
            {
                mLastLastObj = mLastObj;
            }

            mLastObj = obj;

            GameObject curObj = mSwipeObjList.Find(x => x.gameObject == findObj.transform.gameObject);
            if (curObj != null)
            {
                var c_Card = curObj.GetComponent<BiJiCardUIPanel>();
                if (null == c_Card)
                {
                    return;
                }
                c_Card.IsSelected = false;
                mSwipeObjList.Remove(curObj);
                return;
            }
            var p_Card = findObj.GetComponent<BiJiCardUIPanel>();
            if (null == p_Card)
            {
                return;
            }

            if (!p_Card.canUseNow)
            {
                return;
            }
            mSwipeObjList.Add(findObj);
            var p_Card1 = findObj.GetComponent<BiJiCardUIPanel>();

            if (null == p_Card1)
            {
                return;
            }
            p_Card1.IsSelected = true;
        }

        /// <summary>
        /// Duplicates are not checked, so an object added twice appears twice; List.Find returns
        /// the first match.
        /// </summary>
        public void AddPickItem(GameObject obj)
        {
            if (null == obj)
            {
                return;
            }

            mItemList.Add(obj);
        }

        /// <summary>
        /// Ignores null and objects not in the list; List.Remove drops only the first occurrence.
        /// </summary>
        public void RemovePickItem(GameObject obj)
        {
            if (null == obj)
            {
                return;
            }

            if (!mItemList.Contains(obj))
            {
                return;
            }

            mItemList.Remove(obj);
        }

        /// <summary>
        /// Clears the pickable list and the touch and history state and destroys the clone, so
        /// mCloneObj must be set again before another drag shows it.
        /// </summary>
        public void ReleasePickItem()
        {
            mLastObj = null;
            mOldHandCard = null;
            mSwipeState = false;
            mTouchState = false;
            mItemList.Clear();

            if (null != mCloneObj)
            {
                GameObject.Destroy(mCloneObj);
                mCloneObj = null;
            }
        }
    }
}
