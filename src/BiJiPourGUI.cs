/*
 * Offers a choice of pour amounts based on the room's settings. InitGUI reads a bit field from the
 * third other_info_kind entry of the current private room and shows exactly one of three button
 * groups. Each button, set up in OnLoad with a fixed value, sends that value through
 * BiJiModule.SendBiJiOutPour.
 */
using BiJi;
using UnityEngine;

public class BiJiPourGUI : BaseUI
{
    public GameObject objOne;
    public GameObject objTwo;
    public GameObject objThree;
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

       // The fixed values go out as param1: group one sends 1 or 2, group two sends 2 or 4, and
       // group three sends 4 or 8.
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

    private void InitGUI()
    {
        mNiuNiuGameScenes = Game.Instance.CurScene as BiJi.BiJiGameScene;
        if (mNiuNiuGameScenes == null)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiOutPourGUI);
            return;
        }

        // Without at least three entries there is no option to read, so the panel closes instead.
        if (mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind.Count < 3)
        {
            UIManager.GetInstance().CloseUI(EnumUIType.BiJiOutPourGUI);
            return;
        }

        // Bits are tested from lowest to highest and the first set bit wins; for example, an info
        // value of 6 has 0x0002 set, so only objTwo is shown. When none of the three bits is set,
        // no group is shown.
        if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 0x0001) > 0)
        {
            objOne.SetActive(true);
        }
        else if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 0x0002) > 0)
        {
            objTwo.SetActive(true);
        }        
		else if ((mNiuNiuGameScenes.CurrMsgPrivateRoom.private_room.other_info_kind[2].info & 0x0004) > 0)
        {
            objThree.SetActive(true);
        }
    }

    /// <summary>
    /// param1 is the fixed value registered for the clicked button.
    /// </summary>
    private void EventOP(ButtonScript obj, object args, int param1, int param2)
    {
        mNiuNiuModule.SendBiJiOutPour(param1);
    }
}
