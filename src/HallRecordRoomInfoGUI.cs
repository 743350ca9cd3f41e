/*
 * Record room info popup: on load it subscribes to REFRESH_RECORD_ROOM_INFO, wires both close
 * controls and sends ZHUAN_JU_HUA with content 5. When the refresh notification arrives,
 * InitRoomUserInfo closes ChrysanthemumGUI and reads the record list and grid sizes, and does
 * nothing while mBiJiGameScene is unset.
 */
using System.Collections.Generic;
using BiJi;
using UnityEngine;

public class HallRecordRoomInfoGUI : BaseUI {

    #region variable
    public UISprite mSpriteClose;
    public UIButton mButtonClose;
    public UIGrid mGrid;

    public BiJiGameScene mBiJiGameScene;
    private RecordModule mRecordModule;
    public GameObject objItem;
    public List<UILabel> mLableList;

    #endregion

    public override EnumUIType GetUIType()
    {
        return EnumUIType.HallRecordRoomInfoGUI;
    }


    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("REFRESH_RECORD_ROOM_INFO", InitRoomUserInfo);
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonClose.gameObject, EnumButtonEvent.OnClick, CloseUI);
        mRecordModule = ModuleManager.Instance.GetModule<RecordModule>();
        Notification notify = new Notification("ZHUAN_JU_HUA", this, 5);
        notify.Send();

    }

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.HallRecordRoomInfoGUI);

    }

    protected override void OnRelease()
    {
        // Removes the handler added in OnLoad so a closed panel no longer receives refreshes.
        MessageController.Instance.RemoveNotification("REFRESH_RECORD_ROOM_INFO", InitRoomUserInfo);
        base.OnRelease();
    }

    private void InitRoomUserInfo(Notification notify)
    {
        // mBiJiGameScene is a public field that nothing in this class assigns, so it must be set
        // from outside for the handler to proceed.
        if (mBiJiGameScene == null)
        {
            return;
        }
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
        int iRecordListSize = mRecordModule.RecordNodeInfoList.Count;
        int iCellChildList = mGrid.GetChildList().Count;
    }

}
