/*
 * Asks the player what to do with a pending discard message. Yes adds the scene's hui-er card to
 * listen_card and sends the message as MJ_OC, No sends it unchanged, and the third button closes
 * the panel without sending anything. ShowGuoBaiLao must run first, because it stores the message
 * in mSend, binds the three buttons and draws the card.
 */
using UnityEngine;
using Net;

namespace MahJong
{
    public class UserGuoBaiLao : MonoBehaviour 
    {
        public UISprite mSpriteYes;
        public UISprite mSpriteNo;
        public UISprite mSpriteGiveUp;
        public HandCardGUI mCardGUI;
        /// <summary>
        /// The message shared by all three handlers; only ShowGuoBaiLao sets it, and the Yes path
        /// changes it in place before sending.
        /// </summary>
        private SolnoVia.MsgOutCard mSend;
        public void ShowGuoBaiLao(SolnoVia.MsgOutCard Send)
        {
            mSend = Send;
            UIManager.SetButtonEventHandler(mSpriteYes.gameObject, EnumButtonEvent.OnClick, SelectCardEvent, 0, 0);
            UIManager.SetButtonEventHandler(mSpriteNo.gameObject, EnumButtonEvent.OnClick, GoBackEvent, 0, 0);
            UIManager.SetButtonEventHandler(mSpriteGiveUp.gameObject, EnumButtonEvent.OnClick, GiveUpEvent, 0, 0);
            RefreshGUI();
        }
        private void SelectCardEvent(ButtonScript obj, object args, int param1, int param2)
        { // 选择过百佬
              MahJongGameScenes sceneData = Game.Instance.CurScene as MahJongGameScenes;
            if (null == sceneData)
            {
                return;
            }
            uint huierCard = sceneData.GetHuiErCard();
            // listen_card is changed on the stored message object itself, not on a copy made here.
            mSend.listen_card.Add(huierCard);
            NetManager.GetInstance().SendMsgToServer("MJ_OC", mSend);
            gameObject.SetActive(false);
        }
        private void GoBackEvent(ButtonScript obj, object args, int param1, int param2)
        {   // 选择不过百佬（打出）
         
            NetManager.GetInstance().SendMsgToServer("MJ_OC", mSend);
            gameObject.SetActive(false);
        }
        private void GiveUpEvent(ButtonScript obj, object args, int param1, int param2)
        { // 选择放弃操作
            gameObject.SetActive(false);
        }
        private void RefreshGUI()// 100 老时候的出牌ui
        {
            mCardGUI.RefreshCardState(true);
            mCardGUI.RefreshZMSprite(mSend.card);
            // The back sprite of the shown card is tinted with MahJongGlobal.HuierColor.
            SetHuierColor(mCardGUI.mHandBMSprite);
        }

        private void SetHuierColor(UISprite SpriteBM)
        {
            SpriteBM.color = MahJongGlobal.HuierColor;
        }
    }
}
