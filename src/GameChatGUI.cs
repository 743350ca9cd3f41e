/*
 * Chat panel that fills mGridFace with one ChatFaceCell for each face in ChatConfig. Clicking the
 * background sprite asks ChatModule to stop playback and then closes the panel.
 */
using UnityEngine;

public class GameChatGUI : BaseUI
{
    public UIGrid mGridFace;
    public UISprite mSpriteBackGround;
    ChatModule mChatModule;
    PlayerData mPlayerData;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.GameChatGUI;
    }

    protected override void OnLoad()
    {
        mChatModule = ModuleManager.Instance.GetModule<ChatModule>();
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        OnRefreshGUI();

        base.OnLoad();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    void OnRefreshGUI()
    {
        int iDictChatFaceDataCount = ChatConfig.Instance.GetDictChatFaceData.Count;
        int childCount = this.mGridFace.transform.childCount; ;

        // Starts at the current child count, so only missing cells are added. With 3 children and
        // 10 faces, cells 3 to 9 are created, and reopening the panel adds none. Each new cell's
        // face id is its loop index.
        for (int i = childCount; i < iDictChatFaceDataCount; i++)
        {
            GameObject newObj = NGUITools.AddChild(this.mGridFace.gameObject, ResourcesManager.Instance.GetResources("Prefab/GUI/GameChat/ChatFaceCell") as GameObject);
            ChatFaceCell msg = newObj.GetComponent<ChatFaceCell>();
            msg.OnRefreshSpriteFace(i);

        }

        mGridFace.Reposition();
    }

    void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        mChatModule.SendStopPlayRequest();
        UIManager.GetInstance().CloseUI(EnumUIType.GameChatGUI);
    }

}
