/*
 * Hooks up the chat and voice buttons on the table. Holding the speak button shows the recording
 * sprite and sends "BEGIN_IM"; releasing it hides the sprite and sends "END_CHANNEL" with the
 * current room id. Clicking the chat button opens GameChatGUI.
 */
using UnityEngine;
using BiJi;

public class BiJiGameChatPanel : MonoBehaviour
{
	public UIButton mButtonChatPanel;
	public UIButton mButtonChatSpeak;
	public UISprite mSpriteAnimation;
	private BiJiGameScene mGameScenes;
	private int mTimerID;
	private float mAllTime = 1f;
	private void Awake()
	{
		if (null != Game.Instance)
		{
			this.mGameScenes = (Game.Instance.CurScene as BiJiGameScene);
		}
        UIManager.SetButtonEventHandler(this.mButtonChatSpeak.gameObject, EnumButtonEvent.OnPress, new OnTouchButtonHandler(this.EventBeginSound), 0, 0);
		UIManager.SetButtonEventHandler(this.mButtonChatPanel.gameObject, EnumButtonEvent.OnClick, new OnTouchButtonHandler(this.EventOpenChat), 0, 0);
	}
	private void EventBeginSound(ButtonScript obj, object args, int param1, int param2)
	{
		// args carries the press state from the OnPress handler: true on press, false on release.
		if ((bool)args)
		{
			this.mSpriteAnimation.alpha = 1f;
            Notification notification = new Notification("BEGIN_IM", this, null);
            notification.Send();
		}
		else
		{
			this.mSpriteAnimation.alpha = 0f;
			Notification notification2 = new Notification("END_CHANNEL", this, this.mGameScenes.CurrRoomId);
			notification2.Send();
		}
	}
	private void EventOpenChat(ButtonScript obj, object args, int param1, int param2)
	{
		UIManager.GetInstance().OpenUI(EnumUIType.GameChatGUI, new object[0]);
	}
}
