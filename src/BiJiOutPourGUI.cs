/*
 * Lets the player pick a bet value in a BiJi private room. It reads the third entry of
 * other_info_kind as a bit field, reveals one of three button groups, and each button sends its
 * fixed value through BiJiModule.SendBiJiOutPour. The panel closes itself during loading if the
 * current scene is not a BiJi scene or if the room has fewer than three info entries.
 */
using UnityEngine;

public class BiJiOutPourGUI : BaseUI
{
    /// <summary>
    /// 叫牌1.2分
    /// </summary>
    public GameObject objOne;
    /// <summary>
    /// 叫牌1.5分
    /// </summary>
    public GameObject objTwo;
    /// <summary>
    /// 叫牌1.8分
    /// </summary>
    public GameObject objThree;

    /// <summary>
    /// Two sprites per group. OnLoad binds them to param1 values 1 and 2, 2 and 4, and 4 and 8.
    /// </summary>
    public UISprite one_one;
    public UISprite one_two;

    public UISprite two_two;
    public UISprite two_four;

    public UISprite three_four;
    public UISprite three_eit;

    private BiJiModule mNiuNiuModule;
    private BiJi.BiJiGameScene mNiuNiuGameScenes;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiOutPourGUI;
    }

    protected override void OnLoad()
    {
        UIManager.SetButtonEventHandler(one_one.gameObject, EnumButtonEvent.OnClick, EventOP, 1, 0);
        UIManager.SetButtonEventHandler(one_two.gameObject, EnumButtonEvent.OnClick, EventOP, 2, 0);
        UIManager.SetButtonEventHandler(two_two.gameObject, EnumButtonEvent.OnClick, EventOP, 2, 0);
        UIManager.SetButtonEventHandler(two_four.gameObject, EnumButtonEvent.OnClick, EventOP, 4, 0);
        UIManager.SetButtonEventHandler(three_four.gameObject, EnumButtonEvent.OnClick, EventOP, 4, 0);
        UIManager.SetButtonEventHandler(three_eit.gameObject, EnumButtonEvent.OnClick, EventOP, 8, 0);
        mNiuNiuModule = ModuleManager.Instance.GetModule<BiJiModule>();
        InitGUI();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
    void InitGUI()
    {
        mNiuNiuGameScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (null == mNiuNiuGameScenes)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiOutPourGUI);
            return;
        }
        if (mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count < 3)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiOutPourGUI);
            return;
        }
        //bomb_select  int32  位域 0x01=叫1.2分 0x02=叫1.5分 0x04=叫1.8分 0x08=叫2.5 0x10=叫2.8分 0x20=叫3.5 0x40=叫3.8分
        if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 1u) > 0u)
        {
            objOne.SetActive(true);
        }
        else if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 2u) > 0u)
        {
            objTwo.SetActive(true);
        }
        else if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 4u) > 0u)
        {
            objThree.SetActive(true);
        }
    }

    /// <summary>
    /// Forwards param1 unchanged. param2 is always 0 and is not used.
    /// </summary>
    void EventOP(ButtonScript obj, object args, int param1, int param2)
    {
            mNiuNiuModule.SendBiJiOutPour(param1);
    }
}
