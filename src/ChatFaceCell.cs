/*
 * Shows one chat face, with its sprite and name taken from ChatConfig by a numeric id. On click it
 * sends that id as chat text through ChatModule and then closes GameChatGUI.
 */
using UnityEngine;

public class ChatFaceCell : MonoBehaviour
{
    public UISprite mSpriteFace;
    public UIButton mButtonSendFace;
    public UILabel mLabelName;
    public ChatModule mChatModule;
    MahJong.MahJongGameScenes mMahJongGameScenes;
    BiJi.BiJiGameScene mBiJIGameScene;
    /// <summary>
    /// Set by OnRefreshSpriteFace; a cell that was never refreshed keeps 0 and sends "0" when
    /// clicked.
    /// </summary>
    int id;
    private ulong roomId;

    void Awake()
    {
        mChatModule = ModuleManager.Instance.GetModule<ChatModule>();

        if (null != Game.Instance)
        {
            mMahJongGameScenes = Game.Instance.CurScene as MahJong.MahJongGameScenes;
        }

        if (null != Game.Instance)
        {
            mBiJIGameScene = Game.Instance.CurScene as BiJi.BiJiGameScene;
        }

        UIManager.SetButtonEventHandler(mButtonSendFace.gameObject, EnumButtonEvent.OnClick, EventSendChannelFace, 0, 0);
    }

    public void OnRefreshSpriteFace(int id)
    {
        this.id = id;
        mSpriteFace.spriteName = ChatConfig.Instance.GetFaceString(id).face_name;
        mLabelName.text = ChatConfig.Instance.GetFaceString(id).name;
    }

    void EventSendChannelFace(ButtonScript obj, object args, int param1, int param2)
    {
        // Sends the numeric id as text, not the face name, with mode 0; the quick-words cell
        // passes 1 instead.
        mChatModule.SendChatText(id.ToString(), 0);
        UIManager.GetInstance().CloseUI(EnumUIType.GameChatGUI);
    }
}
