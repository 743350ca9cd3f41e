/*
 * Turns EasyTouch gestures over the hand's cards into card state. Taps and swipes toggle which
 * cards are raised, and dragging exactly three raised cards moves them onto an empty MountCellItem
 * slot while a cloned image follows the pointer. Cards registered through AddPickItem go into
 * mItemList, which every handler scans for hits and raised cards. The touch and drag handlers
 * share mIsDraging and startDragCard so that a touch-up ending a drag does not also toggle a card.
 * A drag runs through HandleOn_DragStart, which collects, sorts and stages the three cards, then
 * HandleOn_Drag, which moves the clone, then HandleOn_DragEnd, which either returns the cards to
 * the hand or copies them into the slot.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

using DG.Tweening;
using HedgehogTeam.EasyTouch;

namespace BiJi
{
    public class BiJiPickItemTest : MonoBehaviour
    {
        /// <summary>
        /// Cards that can be picked. A card not added through AddPickItem cannot be tapped, swiped
        /// or dragged, because every lookup searches only this list.
        /// </summary>
        public List<GameObject> mItemList;
        /// <summary>
        /// Card under the pointer at the previous swipe step. A repeat hit on it returns early, so
        /// staying on one card across several swipe frames does not toggle it in and out of
        /// mSwipeObjList.
        /// </summary>
        public GameObject mLastObj;
        public GameObject mLastLastObj;

        /// <summary>
        /// Cards crossed in the current swipe. They are highlighted through IsSelected while the
        /// swipe runs, and their IsUp is flipped when the swipe ends.
        /// </summary>
        public List<GameObject> mSwipeObjList;

        /// <summary>
        /// Image that follows the pointer during a three-card drag. It is shown when the move-out
        /// tweens finish, hidden on every drag end and on a touch lock, and destroyed by
        /// ReleasePickItem.
        /// </summary>
        public GameObject mCloneObj;

        private BiJiCardUIPanel mPickHandCard;
        private BiJiCardUIPanel mOldHandCard;
        private bool mSwipeState;
        private bool mTouchState;
        private int n;

        //多选牌
        public List<GameObject> mDragObjList;
        /// <summary>
        /// Staging panels for a three-card drag. Card_list[i] receives the card info of
        /// currentDragCardList[i], and its world position is where that card moves to.
        /// </summary>
        public List<BiJiCardUIPanel> Card_list;

        //是否拉起牌了
        private bool startDragCard;
        //是否在拖牌
        private bool mIsDraging;

        private int stepIndex;
        /// <summary>
        /// The dragged cards sorted by ascending mIndex, so the leftmost hand card pairs with
        /// Card_list[0] both when staging and when a drop fails.
        /// </summary>
        private List<BiJiCardUIPanel> currentDragCardList = new List<BiJiCardUIPanel>();

        /// <summary>
        /// Set by every drag start, even one that moves no cards, and cleared only by the next
        /// touch-up.
        /// </summary>
        public bool IsDragIng
        {
            get { return mIsDraging; }

            set { mIsDraging = value;}
        }

        /// <summary>
        /// The EasyTouch events are static, so OnDestroy must remove these same handlers, or a
        /// destroyed instance would keep receiving gestures.
        /// </summary>
        private void Awake()
        {
            EasyTouch.On_TouchDown += HandleOn_TouchDown;
            EasyTouch.On_Swipe += HandleOn_Swipe;
            EasyTouch.On_TouchStart += HandleOn_TouchStart; //手指按下
            EasyTouch.On_TouchUp += HandleOn_TouchUp; //手指抬起
            EasyTouch.On_SwipeEnd += HandleOn_SwipeEnd;
            EasyTouch.On_DragStart += HandleOn_DragStart;
            EasyTouch.On_Drag += HandleOn_Drag;
            EasyTouch.On_DragEnd += HandleOn_DragEnd;

            //锁住此层功能（按牌，触摸等）
            MessageController.Instance.AddNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        private void OnDestroy()
        {
            EasyTouch.On_TouchDown -= HandleOn_TouchDown;
            EasyTouch.On_Swipe -= HandleOn_Swipe;
            EasyTouch.On_TouchStart -= HandleOn_TouchStart; //手指按下
            EasyTouch.On_TouchUp -= HandleOn_TouchUp; //手指抬起
            EasyTouch.On_SwipeEnd -= HandleOn_SwipeEnd;
            EasyTouch.On_DragStart -= HandleOn_DragStart;
            EasyTouch.On_Drag -= HandleOn_Drag;
            EasyTouch.On_DragEnd -= HandleOn_DragEnd;

            MessageController.Instance.RemoveNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        /// <summary>
        /// The notification content must be a boxed bool, because the cast throws
        /// InvalidCastException for any other type. True enables EasyTouch. False disables it and
        /// then lowers and deselects every card, clears mDragObjList and hides the clone, so a card
        /// held at lock time is not left hanging.
        /// </summary>
        void NotifiRefreshTouch(Notification notify)
        {
            if (notify == null)
                return;

            if (notify.Content == null)
                return;

            bool mState = (bool)notify.Content;

            EasyTouch.SetEnabled(mState);

            //需要解决一个问题，就是当触摸未被激活，立即放下牌的时候，会出现卡住的问题。
            if (!mState)
            {
                if (mItemList.Count <= 0)
                    return;

                for (int i = 0; i < mItemList.Count; i++)
                {
                    if (null == mItemList[i])
                        continue;

                    BiJiCardUIPanel mPanel = mItemList[i].transform.GetComponent<BiJiCardUIPanel>();

                    if (null == mPanel)
                        continue;

                    mPanel.IsSelected = false;
                    mPanel.IsUp = false;

                    
                    mDragObjList.Clear();                    
                }

                //把克隆的手牌设置不显示
                if (mCloneObj != null)
                {
                    mCloneObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Brings mDragObjList in line with the cards that are both raised and still usable. The
        /// first pass adds missing cards, and the second removes any that no longer qualify. The
        /// i-- after Remove steps back because later items shift down. Example: with [A,B,C] and B
        /// lowered, B is removed at i=1, i returns to 0, and the next check reads C at index 1.
        /// </summary>
        void GetDragListTrue()
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                BiJiCardUIPanel mPanel = mItemList[i].GetComponent<BiJiCardUIPanel>();
                if (mPanel == null)
                    continue;

                if (mPanel.IsUp && mPanel.canUseNow)
                {
                    if (!mDragObjList.Contains(mPanel.gameObject))
                    {
                        mDragObjList.Add(mPanel.gameObject);
                    }
                }
            }

            for(int i = 0; i < mDragObjList.Count; i++)
            {
                BiJiCardUIPanel mPanel = mDragObjList[i].GetComponent<BiJiCardUIPanel>();
                if (mPanel == null)
                    continue;

                if (!mPanel.IsUp || !mPanel.canUseNow)
                {
                    mDragObjList.Remove(mPanel.gameObject);
                    i--;
                }
            }
        }

        /// <summary>
        /// Requires exactly three raised, usable cards. With two, for example, startDragCard stays
        /// false, so HandleOn_Drag and HandleOn_DragEnd leave the cards alone. mIsDraging is still
        /// set, so the coming touch-up only ends the drag.
        /// </summary>
        void HandleOn_DragStart(Gesture gesture)
        {
            mIsDraging = true;

            //当牌是抬起来的时候
            GetDragListTrue();

            if (mDragObjList.Count != 3)
            {
                startDragCard = false;
                return;
            }
            startDragCard = true;


            //先把牌排序（左到右）
            currentDragCardList.Clear();
            for (int i = 0; i < mDragObjList.Count; i++)
            {
                BiJiCardUIPanel mPanelTemp = mDragObjList[i].GetComponent<BiJiCardUIPanel>();
                currentDragCardList.Add(mPanelTemp);
            }

            currentDragCardList.Sort(delegate (BiJiCardUIPanel s1, BiJiCardUIPanel s2)
            {
                return CompareToCardSort(s1.mIndex, s2.mIndex);
            });


            //开始拖牌 
            GameDebug.Log("startDrag....");

            DragFirstCardMove();
        }

        /// <summary>
        /// Ascending comparison for List.Sort. For (3, 7) it returns -1, so the card with mIndex 3
        /// comes first.
        /// </summary>
        public int CompareToCardSort(int card1, int card2)
        { 
            if(card1 < card2)
            {
                return -1;
            }
            else if(card1 > card2)
            {
                return 1;
            }

            return 0;
        }

        //所有的牌，先移动到指定的位置（把3张牌移动到要被移牌层的空牌位置）
        void DragFirstCardMove()
        {
            // Stages the three sorted cards. Each card is marked unusable, which drops it from
            // GetDragListTrue and from hand layouts that skip unusable cards, and then tweens for
            // 0.1 s to its Card_list spot. When the tween completes, the card snaps to
            // ToMovePosition, is set transparent, and the clone appears. The bottom seat then
            // re-lays its hand while the three cards are out of use.
            if (currentDragCardList.Count != 3)
                return; 
            
            for (int i = 0; i < 3; i++)
            {
                BiJiCardUIPanel mPanel = currentDragCardList[i];//自己

                if (null == mPanel)
                    continue;

                //先把克隆的牌设置到合适的位置，并且缩小放大
                mCloneObj.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);

                //转化坐标
                Vector3 v3 = mPanel.transform.parent.InverseTransformPoint(Card_list[i].transform.position);
                Card_list[i].SetCardInfo(mPanel.CardInfo);
                Card_list[i].transform.localScale = Vector3.one;

                //先把此牌设置到此坐标
                mPanel.ToMovePosition2 = v3;
                mPanel.canUseNow = false;
                mPanel.transform.DOLocalMove(mPanel.ToMovePosition2, 0.1f).OnComplete(() =>
                {
                    mPanel.transform.localPosition = mPanel.ToMovePosition;

                    mPanel.SetCardAlpha(false);

                    mCloneObj.gameObject.SetActive(true);
                });
            }


            //把牌放到空位置
            BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
            if (null == mGameGUI)
                return;

            mGameGUI.mSeatsBottom.RefreshHandCardPosition(); 
        }

        //拖动牌
        void HandleOn_Drag(Gesture gesture)
        {
            // Works only while a three-card drag is active. The clone tracks the mouse through the
            // UI camera's screen-to-world conversion.
            if (startDragCard)
            {
                //克隆的牌一起动
                mCloneObj.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                stepIndex -= 1;
            }
        }

        //松开鼠标了。
        void HandleOn_DragEnd(Gesture gesture)
        {
            GameDebug.Log("HandleOn_DragEnd" + startDragCard);
            BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
            if (null == mGameGUI)
                return;

            if (startDragCard)
            {
                ResetUpState();

                if (currentDragCardList.Count != 3)
                    return;

                //把牌设置到相关的地方.
                //如果失败了，就让牌返回到原来的位置。

                bool failState = true;
                MountCellItem mCellItem = null;

                GameObject mObj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
                if (null != mObj)
                {
                    mCellItem = mObj.GetComponent<MountCellItem>();
                    if (mCellItem != null)
                    {
                        //只要有牌了，就不可以。
                        if (!mCellItem.HasCard)
                        {
                            failState = false;
                        }
                    }
                }


                //把item还原回来
                if (failState)
                {
                    // Failure path. Each card snaps back to its staging spot, becomes opaque and
                    // usable again, and tweens for 0.3 s to x = 60 × n, where n comes from
                    // GetCurrentBackIndex. For example, if three of the entries before its index
                    // are usable, n = 3 and x = 180.
                    for (int i = 0; i < 3; i++)
                    {
                        BiJiCardUIPanel mPanel = currentDragCardList[i];//自己

                        if (null == mPanel)
                            continue;

                        mPanel.transform.position = Card_list[i].transform.position;
                        mCloneObj.gameObject.SetActive(false);

                        mPanel.SetCardAlpha(true);

                        mPanel.canUseNow = true;
                        mPanel.ToMovePosition2 = Vector3.zero;

                        //转化坐标
                        //找到当前的手牌的标识，看看有多少张可以移动的牌在这个手牌之前，算出它的位置
                        int indexGo = 0;
                        indexGo = GetCurrentBackIndex(mPanel.mIndex);

                        float x = 0 + indexGo * 60;
                        float y = 0;
                        float z = 0;

                        Vector3 v3 = new Vector3(x, y, z);

                        //把牌设置到空位
                        mPanel.transform.DOLocalMove(v3, 0.3f).OnComplete(() =>
                        {
                            mPanel.transform.localPosition = v3;
                        });
                    }

                    //调整自己的手牌.
                    int index = 0;
                    // This return leaves the whole handler, so the clone hiding and the BJ_UI_MUC
                    // message below are skipped when the hand list is empty.
                    if (mGameGUI.mSeatsBottom.HandCardList.Count <= 0)
                        return;

                    for (int i = 0; i < mGameGUI.mSeatsBottom.HandCardList.Count; i++)
                    {
                        if (null != mGameGUI.mSeatsBottom.HandCardList[i] && mGameGUI.mSeatsBottom.HandCardList[i].canUseNow)
                        {
                            if (currentDragCardList.Contains(mGameGUI.mSeatsBottom.HandCardList[i]))
                            { 
                                index += 1;
                                continue;
                            }

                            float x = 0 + index * 60;
                            float y = mGameGUI.mSeatsBottom.HandCardList[i].transform.localPosition.y;
                            float z = 0;

                            Vector3 v3 = new Vector3(x, y, z);
                            mGameGUI.mSeatsBottom.HandCardList[i].transform.DOLocalMove(v3, 0.03f);

                            index += 1;
                        }
                    }
                }
                else
                {
                    //让牌到相关的位置，并且设置牌组。
                    if (null != mCellItem)
                    {
                        //先创建3张新牌，设置新牌。然后在那3张牌那里生成3张牌，并且把现在的手牌设置没有显示
                        List<BiJiCard> list = new List<BiJiCard>();
                        for (int j = 0; j < currentDragCardList.Count; j++)
                        {
                            BiJiCard mCard = new BiJiCard();
                            mCard.Copy(currentDragCardList[j].CardInfo);
                            list.Add(mCard);
                        }

                        mCellItem.RefreshCardValue(list);
                        for (int i = 0; i < mCellItem.list_card.Count; i++)
                        {
                            BiJiCardUIPanel mPanel = mCellItem.list_card[i];//自己

                            if (null == mPanel)
                                continue;

                            //转化坐标
                            Vector3 v3 = mPanel.transform.parent.InverseTransformPoint(Card_list[i].transform.position);

                            mPanel.ToMovePosition2 = mPanel.transform.localPosition;
                            mPanel.transform.localScale = Vector3.one * 1.6f;
                            mPanel.transform.localPosition = v3;

                            mCellItem.list_card[i].RefreshCardState(true);
                            mPanel.transform.DOScale(1.3f, 0.15f);
                            mPanel.transform.DOLocalMove(mPanel.ToMovePosition2, 0.2f).OnComplete(() =>
                            {
                                mPanel.transform.localPosition = mPanel.ToMovePosition2;
                            });
                        }
                    }

                    //发送消息，把最后一张牌去掉
                    Notification mNotifyRemoveCard = new Notification("BJ_REMOVELASTCARD", this);
                    mNotifyRemoveCard.Send();

                    //设置位置
                    mGameGUI.mSeatsBottom.RefreshHandCardPosition();


                    mCloneObj.gameObject.SetActive(false);
                }

                mDragObjList.Clear();
            }

            // Runs after every drag end that gets past the GUI lookup, whether or not three cards
            // were dragged.
            mCloneObj.gameObject.SetActive(false);
            mDragObjList.Clear();
            //发送消息，告诉菜单栏，手牌少了一张牌，看cell里面是否能交换尾数。

            Notification mNotify = new Notification("BJ_UI_MUC", this);
            mNotify.Send();

        }

       //获得当前的位置
       int GetCurrentBackIndex(int index)
        {

            BiJiGameGUI mGameGUI = UIManager.GetInstance().GetUI<BiJiGameGUI>(EnumUIType.BiJiGameGUI);
            if (null == mGameGUI)
                return index;

            int mTempIndex = 0;
            //从左边开始.
            for (int i = 0; i < index; i++)
            {
                if (index >= mGameGUI.mSeatsBottom.HandCardList.Count)
                    break;

                if (null != mGameGUI.mSeatsBottom.HandCardList[i] && mGameGUI.mSeatsBottom.HandCardList[i].canUseNow)
                {
                    mTempIndex += 1;
                }
            }

            return mTempIndex;
        }


        //滑动牌
        void HandleOn_Swipe(Gesture gesture)
        {
            //选中的对象
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (null == obj)
                return;

            //找到场景的cell
            GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
            if (null == findObj)
                return;

            if (obj == mLastObj)
                return;

            //设置前两下的
            if (null != mLastObj)
            {
                if (mLastLastObj != mLastObj)
                {
                    mLastLastObj = mLastObj;
                }
            }

            mLastObj = obj;
            //判断一下有没有滑动过
            GameObject findObj2 = mSwipeObjList.Find(x => x.gameObject == findObj.transform.gameObject);
            if (null != findObj2)
            {
                BiJiCardUIPanel mPanelF = findObj2.transform.GetComponent<BiJiCardUIPanel>();
                if (null == mPanelF)
                    return;

                mPanelF.IsSelected = false;
                mSwipeObjList.Remove(findObj2);
                return;
            }

            //没有滑动过，就加入
            mSwipeObjList.Add(findObj);

            BiJiCardUIPanel mPanel = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == mPanel)
                return;

            mPanel.IsSelected = true;

            GameDebug.Log("HandleOn_Swipe");
        }

        /// <summary>
        /// Flips IsUp on each swiped card whose IsCanTouch is true, and clears the highlight on all
        /// of them. For example, a swipe over raised A and lowered B leaves A lowered and B raised.
        /// Afterwards, the swipe tracking is reset for the next gesture.
        /// </summary>
        void HandleOn_SwipeEnd(Gesture gesture)
        {
            //设置牌选中状态了否。 可选中，未选中，状态
            if (mSwipeObjList.Count <= 0)
                return;

            for (int i = 0; i < mSwipeObjList.Count; i++)
            {
                if (null == mSwipeObjList[i])
                    continue;

                BiJiCardUIPanel mPanel = mSwipeObjList[i].transform.GetComponent<BiJiCardUIPanel>();
                if (null == mPanel)
                    continue;

                mPanel.IsSelected = false;

                if (!mPanel.IsCanTouch)
                {
                    continue;
                }

                mPanel.IsUp = !mPanel.IsUp;
            }

            mSwipeObjList.Clear();
            mLastLastObj = null;
            mLastObj = null;
            mTouchState = false;
        }


        //触摸检测
        void HandleOn_TouchStart(Gesture gesture)
        {
            if (!mIsDraging)
            {
                mTouchState = true;
            }
        }

        /// <summary>
        /// A touch-up while dragging only clears the drag flags, leaving the cards to the drag-end
        /// handler. Otherwise, hitting nothing lowers every card, and hitting a card toggles its
        /// IsUp.
        /// </summary>
        void HandleOn_TouchUp(Gesture gesture)
        {
            if (mIsDraging)
            {
                mIsDraging = false;
                startDragCard = false;
                return;
            }

            mTouchState = false;

            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (null == obj)
            {
                ResetUpState();
                return;
            }

            //找到场景的cell
            GameObject findObj = mItemList.Find(x => x.gameObject == obj.transform.gameObject);
            // Hits outside the hand are sorted by object name. The five listed menu buttons keep
            // the raised cards, and anything else lowers them. The three mount names skip the
            // BJ_RESETLOCKSTATE message.
            if (null == findObj)
            {
                //自己不是牌，但是自己是菜单栏也可以，如果不是就取消
                if (obj.name != "ButtonSanTiao" && obj.name != "ButtonShun" && obj.name != "ButtonTongHua"
                    && obj.name != "ButtonHuase" && obj.name != "ButtonDaXiao")
                {
                    ResetUpState();
                }

                //不是牌组位置，就重置锁定状态
                if (obj.name != "FirstMount" && obj.name != "SecondMount" && obj.name != "ThirdMount")
                {
                    Notification mNotify = new Notification("BJ_RESETLOCKSTATE", this);
                    mNotify.Send();
                }

                return;
            }

            BiJiCardUIPanel mPanel = findObj.transform.GetComponent<BiJiCardUIPanel>();
            if (null == mPanel)
            {
                ResetUpState();
                return;
            }

            mPanel.IsUp = !mPanel.IsUp;

            GameDebug.Log("HandleOn_TouchUp");
        }

        /// <summary>
        /// Lowers every registered card. It leaves IsSelected and mDragObjList unchanged.
        /// </summary>
        void ResetUpState()
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (null != mItemList[i])
                {
                    BiJiCardUIPanel mPanel = mItemList[i].GetComponent<BiJiCardUIPanel>();

                    if (null != mPanel)
                    {
                        mPanel.IsUp = false;
                    }
                }
            }
        }

        void HandleOn_TouchDown(Gesture gesture)
        {
        }

        //增加选中项
        public void AddPickItem(GameObject obj)
        {
            if (null == obj)
                return;
            mItemList.Add(obj);
        }


        //移除选中项
        public void RemovePickItem(GameObject obj)
        {
            if (null == obj)
                return;

            if (!mItemList.Contains(obj))
                return;

            mItemList.Remove(obj);
        }

        //移除
        public void ReleasePickItem()
        {
            mLastObj = null;
            mOldHandCard = null;
            mSwipeState = false;
            mTouchState = false;


            mItemList.Clear();
            if (null != mCloneObj)
            {
                Destroy(mCloneObj);
                mCloneObj = null;
            }
        }
    }
}
