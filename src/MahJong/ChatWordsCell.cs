/*
 * Quick-words chat cell that shows the phrase ChatConfig maps to a string id. On click it sends
 * that id through ChatModule with mode 1 and closes GameChatGUI.
 */
using UnityEngine;

namespace MahJong
{
    public class ChatWordsCell : MonoBehaviour
    {
        public UILabel mSpriteQuickWords;
        public UIButton mButtonSendText;
        public ChatModule mChatModule;
        MahJongGameScenes mGameScenes;
        /// <summary>
        /// Set by OnRefreshSpriteQuickWords; it stays null until then, and that null is what a
        /// click would send.
        /// </summary>
        string id;

        void Awake()
        {
            mChatModule = ModuleManager.Instance.GetModule<ChatModule>();

            if (null != Game.Instance)
            {
                mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
            }

            UIManager.SetButtonEventHandler(mButtonSendText.gameObject, EnumButtonEvent.OnClick, EventSendChannelText, 0, 0);
        }

        public void OnRefreshSpriteQuickWords(string id)
        {
            this.id = id;
            mSpriteQuickWords.text = ChatConfig.Instance.GetChatWordsString(id);
        }

        void EventSendChannelText(ButtonScript obj, object args, int param1, int param2)
        {
            mChatModule.SendChatText(id, 1);
            UIManager.GetInstance().CloseUI(EnumUIType.GameChatGUI);
        }
    }
}
