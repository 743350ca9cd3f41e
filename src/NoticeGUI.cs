/*
 * Notice panel with a text tab and an activity tab of banner images. OnLoad wires the buttons and
 * fills the text. It then tries InitGUI, which also runs again on a texture-loaded notification
 * until it finishes once. InitGUI builds banner cells named by list index, a row of indicator dots
 * and a marker object. It then starts a repeating timer that centers the next banner. Centering a
 * banner moves the marker to its dot, and dragging or clicking a dot restarts the timer. Clicking
 * a banner sends one of two share notifications, chosen by the notice module's share texture info.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class NoticeGUI : BaseUI {

    /// <summary>
    /// Interval passed to AddTimerEvent for the banner auto-advance, both when it starts and when
    /// it restarts.
    /// </summary>
    private const int mIntervalTime = 5;    

    public UIButton mButtonOK;
    public UIWidget mSpriteClose;
    public UILabel mNoticeContent;

    public GameObject Obj_gonggao;
    public GameObject Obj_activity;
    public UIToggle mTog_gonggao;
    public UIToggle mTog_huodong;

    /// <summary>
    /// Set only at the end of a complete InitGUI, so later notifications do nothing once the
    /// banners are built.
    /// </summary>
    private bool mIsInit;
    /// <summary>
    /// Set by InitGUI once a non-empty banner list is found; EventHuoDong refuses the activity tab
    /// while it is false.
    /// </summary>
    public bool hasActivity = false;

    public UIGrid mGridTexture;
    public UIGrid mGridCircle;

    public UIScrollView mUIScrollViewTexture;
    public UICenterOnChild mCoc;    

    private List<UISprite> mSpriteCircleList = new List<UISprite>();
    private List<GameObject> mObjList = new List<GameObject>();

    /// <summary>
    /// Marker that is reparented under the current dot to highlight it.
    /// </summary>
    private GameObject mGameObjectCircle;

    /// <summary>
    /// Stays 0 until auto-advance starts, and RestTextureGameTimer restarts only when it is
    /// nonzero.
    /// </summary>
    private int mTextureTimerID;

    private NoticeModule mNoticeModule;
    public override EnumUIType GetUIType()
    {
        return EnumUIType.NoticeGUI;
    }

    protected override void OnLoad()
    {
        mNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();

        // Both the OK button and the close widget go through CloseUI, which honours the module's
        // isCanClose.
        UIManager.SetButtonEventHandler(mButtonOK.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mSpriteClose.gameObject, EnumButtonEvent.OnClick, CloseUI, 0, 0);
        UIManager.SetButtonEventHandler(mTog_gonggao.gameObject, EnumButtonEvent.OnClick, EventGongGao, 0, 0);
        UIManager.SetButtonEventHandler(mTog_huodong.gameObject, EnumButtonEvent.OnClick, EventHuoDong, 0, 0);

        // Banner textures can finish loading after the panel opens, and this notification retries
        // InitGUI.
        MessageController.Instance.AddNotification("NOTICE_ACTIVITY_LOAD_TEX_FINISH", NotificationInitGUI);

        mNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();
        mCoc.onCenter += OnCocStart;
        mUIScrollViewTexture.onDragFinished += RestTextureGameTimer;

        // InitContent may already have asked to close the panel when there are no notices; InitGUI
        // still runs after it.
        InitContent();
        InitGUI();

        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("NOTICE_ACTIVITY_LOAD_TEX_FINISH", NotificationInitGUI);
        base.OnRelease();
    }

    void NotificationInitGUI(Notification notify)
    {
        InitGUI();
    }

    void InitGUI()
    {
        if (mIsInit)
            return;
        List<NoticeInfo> mList = mNoticeModule.GetActivityTextureInfoList();

        // These early returns leave mIsInit false, so a later texture notification can try again.
        if (mList == null)
            return;
        if (mList.Count == 0)
            return;
        // Destroys cells left by an earlier run that returned before setting mIsInit, for example
        // when the marker prefab failed to load.
        for (int i = 0; i < mObjList.Count; i++)
        {
            Destroy(mObjList[i]);
        }

        for (int i = 0; i < mSpriteCircleList.Count; i++)
        {
            Destroy(mSpriteCircleList[i].gameObject);
        }

        mObjList.Clear();
        mSpriteCircleList.Clear();

        // Switches to the activity tab as soon as the list is non-empty, even if every texture in
        // it turns out null.
        Obj_activity.SetActive(true);
        Obj_gonggao.SetActive(false);
        mTog_huodong.Set(true);
        mTog_gonggao.Set(false);
        hasActivity = true;


        int listCount = mList.Count;

        for (int i = 0; i < listCount; i++)
        {
            NoticeInfo tNoticeInfo = mList[i];

            if (tNoticeInfo == null)
                continue;

            Texture2D texture = tNoticeInfo.texture;

            if (null == texture)
                continue;

            GameObject obj = ResourcesManager.Instance.GetResources("Prefab/Activity/TextureNotcieCell") as GameObject;

            if (null == obj)
                continue;

            UITexture uiTexture = obj.GetComponent<UITexture>();

            if (null == uiTexture)
                continue;

            // The texture and zero alpha are set on the loaded prefab before AddChild clones it,
            // so the clone starts with this texture and stays hidden until the loop below.
            uiTexture.mainTexture = texture;
            uiTexture.alpha = 0;
            GameObject tGameObject = NGUITools.AddChild(mGridTexture.gameObject, obj);

            if (null == tGameObject)
                continue;

            // The name is the list index, which OnCocStart and TextureAutomaticTween parse back.
            // Skipped entries leave gaps: entries 0 and 2 give cells "0" and "2".
            tGameObject.name = i.ToString();
            mObjList.Add(tGameObject);

            UIManager.SetButtonEventHandler(tGameObject, EnumButtonEvent.OnClick, EventShare, i, 0);
        }

        // Dots are made only when the raw list has more than one entry, counted before any entries
        // are skipped.
        if (listCount > 1)
        {
            mSpriteCircleList.Clear();
            for (int i = 0; i < listCount; i++)
            {
                GameObject obj = ResourcesManager.Instance.GetResources("Prefab/Common/SpriteCircleCell1") as GameObject;
                if (null == obj)
                    continue;
                GameObject tGameObject = NGUITools.AddChild(mGridCircle.gameObject, obj);

                if (null == tGameObject)
                    continue;

                UISprite tUISprite = tGameObject.GetComponent<UISprite>();

                if (null == tUISprite)
                    continue;

                mSpriteCircleList.Add(tUISprite);
                UIManager.SetButtonEventHandler(tGameObject, EnumButtonEvent.OnClick, EventClickCircle, i, 0);
            }

            if (mSpriteCircleList.Count != 0)
            {
                GameObject obj1 = ResourcesManager.Instance.GetResources("Prefab/Common/SpriteCircleCell1_") as GameObject;

                // Returning here skips showing the cells, repositioning the grids, starting the
                // timer and setting mIsInit.
                if (null == obj1)
                    return;

                GameObject tGameObject1 = NGUITools.AddChild(mGridCircle.gameObject, obj1);

                if (null == tGameObject1)
                    return;

                mGameObjectCircle = tGameObject1;
                // Parented to the first dot, so a zero local position places the marker on it.
                mGameObjectCircle.transform.parent = mSpriteCircleList[0].transform;
                mGameObjectCircle.transform.localPosition = Vector3.zero;
            }
        }

        // Shows only the cells that were actually added above; skipped entries have no cell.
        for (int i = 0; i < mObjList.Count; i++)
        {
            GameObject tGameObject = mObjList[i];

            if (null == tGameObject)
                continue;

            UITexture uiTexture = tGameObject.GetComponent<UITexture>();

            if (null == uiTexture)
                continue;

            uiTexture.alpha = 1;
        }

        mGridTexture.Reposition();
        mGridCircle.Reposition();

        // Auto-advance runs only with at least two banners. The first banner is centered before
        // the timer starts.
        if (1 < mObjList.Count)
        {
            OnCenter(0);

            mTextureTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(TextureAutomaticTween, mIntervalTime, true);
        }

        mIsInit = true;
    }

    void EventGongGao(ButtonScript obj, object args, int param1, int param2) {
        Obj_activity.SetActive(false);
        Obj_gonggao.SetActive(true);

    }
    void EventHuoDong(ButtonScript obj, object args, int param1, int param2) {
        // With no banners, it puts the toggles back on the notice tab and shows a message instead
        // of switching.
        if (!hasActivity)
        {
            GameMessage.ShowMessage("暂无活动!");
            mTog_huodong.Set(false);
            mTog_gonggao.Set(true);
            return;
        }
        Obj_activity.SetActive(true);
        Obj_gonggao.SetActive(false);
    }

    void InitContent()
    {
        List<NoticeData> mList = mNoticeModule.GetNoticeData();
        // An empty notice list closes the panel and leaves the text untouched.
        if (mList.Count == 0)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.NoticeGUI);
            return;
        }
        StringBuilder mSB = new StringBuilder();
        for (int i = 0; i < mList.Count; i++)
        {
            // The separator goes between notices only. For example, notices A and B give A, the
            // separator, then B.
            if (i != 0)
                mSB.Append("\n\n\n---------------------------------------------\n\n\n");
            mSB.Append(mList[i].content);
        }

        // Turns literal backslash-n pairs in the content into real line breaks.
        mNoticeContent.text = mSB.ToString().Replace("\\n", "\n");
    }

    void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        if (mNoticeModule.isCanClose)
            UIManager.GetInstance().CloseUI(EnumUIType.NoticeGUI);
    }

    void EventShare(ButtonScript obj, object args, int param1, int param2)
    {
        int tMessageID = 12000001;

        ShareModule tShareModule = ModuleManager.Instance.GetModule<ShareModule>();
        if (tShareModule == null)
            return;

        // The flag is cleared when the share list is null, empty or has a first entry with no MD5.
        // Each later check tests the flag first, so it never indexes a null or empty list. A
        // cleared flag selects the image-and-text share with the fixed message ID.
        bool isShareModuleCanWeChatTextureFriends = true;
        {
            NoticeModule tNoticeModule = ModuleManager.Instance.GetModule<NoticeModule>();

            // If the notice module is missing, it returns without sending either notification.
            if (tNoticeModule == null)
            {
                isShareModuleCanWeChatTextureFriends = false;
                return;
            }
            
            if (isShareModuleCanWeChatTextureFriends && tNoticeModule.GetShareTextureInfoList() == null)
            {
                isShareModuleCanWeChatTextureFriends = false;
            }
            
            if (isShareModuleCanWeChatTextureFriends && tNoticeModule.GetShareTextureInfoList().Count <= 0)
            {
                isShareModuleCanWeChatTextureFriends = false;
            }
            
            if (isShareModuleCanWeChatTextureFriends && tNoticeModule.GetShareTextureInfoList()[0].MD5 == null)
            {
                isShareModuleCanWeChatTextureFriends = false;
            }
            
        }

        if (isShareModuleCanWeChatTextureFriends)
        {
            Notification tNotification = new Notification("SHARE_WECHATMOMENTS_WECHATTEXTURE", this, null);
            tNotification.Send();
        }
        else
        {
            Notification tNotification = new Notification("SHARE_WECHATMOMENTS_IMAGEANDRTEXT", this, tMessageID);
            tNotification.Send();
        }
    }

    void OnCocStart(GameObject obj)
    {
        // The centered cell's name is its list index; a name that is not a number makes int.Parse
        // throw.
        int index = int.Parse(obj.name);

        // Indices with no dot are ignored; with a single banner there are no dots at all.
        if (mSpriteCircleList.Count <= index)
            return;

        mGameObjectCircle.transform.parent = mSpriteCircleList[index].transform;
        mGameObjectCircle.transform.localPosition = Vector3.zero;
    }

    void TextureAutomaticTween()
    {
        // When the scroll view, the centering component or the centered object is missing, the
        // timer is removed and auto-advance stops for good.
        if (null == mUIScrollViewTexture || null == mCoc || null == mCoc.centeredObject || string.IsNullOrEmpty(mCoc.centeredObject.name))
        {
            GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTextureTimerID);
            return;
        }

        // While the user drags, this tick is skipped but the repeating timer keeps running.
        if (mUIScrollViewTexture.isDragging)
            return;

        // Steps to the next banner, wrapping at the cell count. Example: 3 cells with index 2
        // centered gives 3, which wraps to 0.
        int index = int.Parse(mCoc.centeredObject.name) + 1;

        if (mObjList.Count <= index)
            index = 0;

        OnCenter(index);
    }

    void OnCenter(int index)
    {
        // Picks the grid child at this position and fakes a click on its UICenterOnClick, which
        // scrolls it to the center and so fires OnCocStart to move the marker.
        UICenterOnClick mUICenterOnClick = mGridTexture.GetChild(index).gameObject.GetComponent<UICenterOnClick>();

        if (null == mUICenterOnClick)
            return;

        mUICenterOnClick.OnClick();
    }

    void RestTextureGameTimer()
    {
        // Removing and re-adding the timer after user input gives a full interval before the next
        // automatic step.
        if (mTextureTimerID != 0)
        {
            GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTextureTimerID);

            mTextureTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(TextureAutomaticTween, mIntervalTime, true);
        }
    }

    void EventClickCircle(ButtonScript obj, object args, int param1, int param2)
    {
        // Dot indices beyond the number of grid children are ignored.
        if (mGridTexture.GetChildList().Count <= param1)
            return;

        RestTextureGameTimer();

        OnCenter(param1);
    }
}
