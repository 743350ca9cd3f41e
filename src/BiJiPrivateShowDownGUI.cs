/*
 * Builds the private-room final results screen once, when it loads: one row per player in the
 * current BiJi scene, a marker on the highest scorer, and labels for the room id, game count, time
 * and payment type. OnLoad resolves the modules and scene, wires the share and return-to-lobby
 * buttons, then runs RefreshGUI and RefreshOtherGUI; nothing refreshes later. Rows take the
 * game-over list from the scene but the showdown data from BiJiShowDownModule.
 */
using System.Collections.Generic;
using UnityEngine;
using BiJi;
using NetProto;
using SolnoVia;

public class BiJiPrivateShowDownGUI : BaseUI
{
    public UILabel mLablePayType;

    public UIButton mButtonFlaunt;

    public UIButton mButtonLeaveRoom;

    public UIGrid mCellGrid;

    public UILabel mLabelRoomId;

    public UILabel mLabelQuanCount;

    public UILabel mLabelTime;
    
    public GameObject mCellGUIObj;

    private BiJiShowDownModule mShowDownModule = null; //显示界面的Module
    
    private BiJiGameScene mGameScenes = null; //比鸡的GameScene
    
    private BiJiModule mMahJongModule = null;

    //背包模块
    private BackPackModule mBackPackModule = null;

    public UITexture mTextureGF;
    public UITexture mTextureMas;
    public UITexture mTextureWx;
    public UITexture mTexture77;
    public UITexture mTexturegc;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiPrivateShowDownGUI;
    }

    protected override void OnLoad()
    {
        mShowDownModule = ModuleManager.Instance.GetModule<BiJiShowDownModule>();
        
        mBackPackModule = ModuleManager.Instance.GetModule<BackPackModule>();
        mGameScenes = Game.Instance.CurScene as BiJiGameScene;

        UIManager.SetButtonEventHandler(mButtonFlaunt.gameObject, EnumButtonEvent.OnClick, EventFlaunt);
        UIManager.SetButtonEventHandler(mButtonLeaveRoom.gameObject, EnumButtonEvent.OnClick, EventLeaveRoom);
        
        RefreshGUI();
        RefreshOtherGUI();

        Init();

        base.OnLoad();
    }

    /// <summary>
    /// Of the five textures, only mTextureGF is set, made fully visible.
    /// </summary>
    private void Init()
    {
        mTextureGF.alpha = 1;
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    //关闭界面
    private void EventCloseGUI(ButtonScript obj, object args, int param1, int param2)
    {
        Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
    }


    //分享
    private void EventFlaunt(ButtonScript obj, object args, int param1, int param2)
    {
        // Stores a fixed share id on the share module before opening the share screen; nothing
        // happens when the module is absent.
        ShareModule module = ModuleManager.Instance.GetModule<ShareModule>();
        if (module == null)
        {
            return;
        }

        module.CurrentShareID = 12000007;
        UIManager.GetInstance().OpenUI(EnumUIType.ShareGUI);
    }

    //返回大厅
    private void EventLeaveRoom(ButtonScript obj, object args, int param1, int param2)
    {
        // Leaves the results by loading the LobbyGUI scene with a MainGameScene.
        Game.Instance.CreateScene("LobbyGUI", typeof(MainGameScene));
    }
    
    //刷新界面显示User信息
    private void RefreshGUI()
    {
        // maxScore starts at 0, so only a strictly positive CurScore can move the marker. With
        // scores 0, -5 and 0, maxIndex stays 0 and the first row gets it. On ties the earlier
        // player keeps it.
        long maxScore = 0;
        int maxIndex = 0;
        
        List<BiJi.BiJiPlayer> roleList = mGameScenes.CurrRoleList;
        
        SolnoVia.MsgCCRoomGameOver gameData =  mGameScenes.CurrRoomGameOver;
        
        SolnoVia.MsgCCRoomShowDown showDownData = mGameScenes.CurrShowDown;

        if (null == roleList)
        {
            return;
        }
        List<BiJiPrivateShowDownCellGUI> mCellGUIList = new List<BiJiPrivateShowDownCellGUI>();
        for (int i = 0; i < roleList.Count; i++)
        {
            // Rows are added as children of the grid, and the grid is not repositioned here.
            GameObject cellObj = NGUITools.AddChild(mCellGrid.gameObject, mCellGUIObj);
            if (null == cellObj)
            {
                continue;
            }
            BiJiPrivateShowDownCellGUI cellGUI = cellObj.GetComponent<BiJiPrivateShowDownCellGUI>();
            if (null == cellGUI)
            {
                continue;
            }
            BiJiPlayer player = roleList[i];
            // A null player ends the loop, so later players get no row, and the row already
            // created for that slot stays unfilled.
            if (player == null)
            {
                return;
            }
            cellGUI.RefreshPlayerInfo(player, mShowDownModule.ShowDown, gameData); //刷新玩家信息

            if (roleList[i].CurrScore > maxScore)
            {
                maxScore = roleList[i].CurrScore;
                maxIndex = i;
            }
            mCellGUIList.Add(cellGUI);
        }

        if (mCellGUIList.Count == 0)
        {
            return;
        }
        // maxIndex counts positions in roleList, while mCellGUIList holds only rows that were
        // created, so the two line up only when no row was skipped.
        BiJiPrivateShowDownCellGUI CellGUI = mCellGUIList[maxIndex];
        if (null == CellGUI)
        {
            return;
        }
        CellGUI.RefreshWinTexture(true);


    }
    
    private void RefreshOtherGUI()
    {
        if (mGameScenes == null)
        {
            return;
        }
        // Room id is left-padded with zeros to six digits, so 4213 shows as 004213.
        mLabelRoomId.text = mGameScenes.CurrRoomId.ToString().PadLeft(6,'0');
        int allCount = (int)mGameScenes.CurrAllGameCount;
        // With a game count of zero, the count, time and payment labels keep their prefab text.
        if (allCount == 0)
        {
            return;
        }
        mLabelQuanCount.text = string.Format(MessageConfig.Instance.GetString(506), allCount.ToString());
        //时间
        
        mLabelTime.text = Utilities.getDateAndTimeText(mShowDownModule.ShowDown.time);
        
        // Bit 8192 of the room's special_kind picks message 219 when set and 218 when clear.
        if ((mGameScenes.CurrMsgPrivateRoom.private_room.special_kind & 8192u) > 0)
        {
            mLablePayType.text = MessageConfig.Instance.GetString(219);
        }
        else
        {
            mLablePayType.text = MessageConfig.Instance.GetString(218);
        }
    }
}
