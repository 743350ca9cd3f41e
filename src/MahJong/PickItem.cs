/*
 * Tracks one raised hand tile in mPickHandCard and a touch flag shared by the click handler and
 * the MJ_ST_TO handler. Registered objects are matched by reference on click; a raised tile is
 * discarded through OutCard only after turn and hand-size checks, and the selection is lowered
 * after a send or when touch is switched off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MahJong
{
    /// <summary>
    /// 本家手牌的点选：点一张牌抬起，再点一次抬起的牌就打出去。
    /// MJ_ST_TO 开关点选（发牌、出牌动画期间关掉）
    /// </summary>
    public class PickItem : MonoBehaviour
    {
        public List<GameObject> mItemList = new List<GameObject>();

        private HandCardGUI mPickHandCard;
        /// <summary>
        /// Starts true, so clicks work before any MJ_ST_TO arrives.
        /// </summary>
        private bool mTouchState = true;

        private void Awake()
        {
            MessageController.Instance.AddNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        private void OnDestroy()
        {
            MessageController.Instance.RemoveNotification("MJ_ST_TO", NotifiRefreshTouch);
        }

        public void AddPickItem(GameObject obj)
        {
            if (null == obj)
            {
                return;
            }
            // Adding the same object twice lists it twice.
            mItemList.Add(obj);
            UIManager.SetButtonEventHandler(obj, EnumButtonEvent.OnClick, EventPickItem, 0, 0);
        }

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
            // Removes the first occurrence only; no click handler is removed here.
            mItemList.Remove(obj);
        }

        public void ReleasePickItem()
        {
            // Drops the selection without lowering the raised tile.
            mPickHandCard = null;
            mItemList.Clear();
        }

        /// <summary>
        /// Content 是 bool：false 关掉点选并放下选中的牌，true 打开
        /// </summary>
        private void NotifiRefreshTouch(Notification notify)
        {
            if (notify == null || notify.Content == null)
            {
                return;
            }
            // Content that is not a bool throws on this cast.
            mTouchState = (bool)notify.Content;
            if (!mTouchState)
            {
                PutDownPick();
            }
        }

        private void EventPickItem(ButtonScript obj, object args, int param1, int param2)
        {
            if (!mTouchState)
            {
                return;
            }
            // Unregistered objects are ignored even if their handler fires.
            GameObject item = mItemList.Find(x => x == obj.gameObject);
            if (null == item)
            {
                return;
            }
            HandCardGUI card = item.GetComponent<HandCardGUI>();
            // Hidden tiles and tiles with value 0 cannot be picked.
            if (null == card || !card.IsShowState() || card.CardValue == 0)
            {
                return;
            }

            // 第二次点同一张抬起的牌：出牌
            if (card == mPickHandCard && card.IsUp)
            {
                OutCard(card);
                return;
            }

            // Example: with A raised, clicking B lowers A and raises B; clicking B again discards
            // it.
            PutDownPick();
            mPickHandCard = card;
            card.SetUp(true);
        }

        /// <summary>
        /// 只有轮到自己、手里多一张牌（3n+2）时才能出牌
        /// </summary>
        private void OutCard(HandCardGUI card)
        {
            MahJongGameScenes scenes = Game.Instance.CurScene as MahJongGameScenes;
            if (null == scenes)
            {
                return;
            }
            // Not the local player's turn: returns without lowering, so the tile stays raised.
            if (scenes.CurrActionUser != scenes.CurrPlayerData.PID)
            {
                return;
            }
            MahJongPlayer player = scenes.GetRolePlayer(scenes.CurrPlayerData.PID);
            // A hand of 14 gives 14 % 3 = 2 and passes; 13 gives 1 and is refused, leaving the
            // tile raised.
            if (null == player || player.HandCard.Count % 3 != 2)
            {
                return;
            }
            MahJongModule module = ModuleManager.Instance.GetModule<MahJongModule>();
            if (null == module)
            {
                return;
            }
            // Sends the tile value, its index and the current hand count, then lowers the
            // selection.
            module.SendOutCard(card.CardValue, card.CardIndex, player.HandCard.Count);
            PutDownPick();
        }

        private void PutDownPick()
        {
            if (null == mPickHandCard)
            {
                return;
            }
            mPickHandCard.SetUp(false);
            mPickHandCard = null;
        }
    }
}
