/*
 * Card action button panel: Awake binds the tidy, same-suit, play, pass and hint buttons to click
 * handlers through UIManager, and every handler body is empty.
 */
using UnityEngine;

public class BiJiCardManager : MonoBehaviour
{
    public UIButton mButtonTidyList;
    public UIButton mButtonTongHua;
    public UIButton mButtonOutCard;
    public UIButton mButtonPass;
    public UIButton mButtonHint;

    public GameObject mObjOutCard;

    /// <summary>
    /// Binding happens in Awake, so all five button fields must be assigned in the scene before the
    /// object first activates.
    /// </summary>
    void Awake()
    {
        UIManager.SetButtonEventHandler(mButtonTidyList.gameObject, EnumButtonEvent.OnClick, EventTidyList);
        UIManager.SetButtonEventHandler(mButtonTongHua.gameObject, EnumButtonEvent.OnClick, EventTongHua);
        UIManager.SetButtonEventHandler(mButtonOutCard.gameObject, EnumButtonEvent.OnClick, EventOutCard);
        UIManager.SetButtonEventHandler(mButtonPass.gameObject, EnumButtonEvent.OnClick, EventPass);
        // The hint button is passed EventTidyList as its click handler.
        UIManager.SetButtonEventHandler(mButtonHint.gameObject, EnumButtonEvent.OnClick, EventTidyList);
    }

    private void EventTidyList(ButtonScript obj, object args, int param1, int param2)
    {
    }

    /// <summary>
    /// 同花
    /// </summary>
    private void EventTongHua(ButtonScript obj, object args, int param1, int param2)
    {

    }


    /// <summary>
    ///出牌
    /// </summary>
    public void EventOutCard(ButtonScript obj, object args, int param1, int param2)
    {
    }

    /// <summary>
    /// 不要
    /// </summary>
    public void EventPass(ButtonScript obj, object args, int param1, int param2)
    {
    }

    /// <summary>
    /// 提示
    /// </summary>
    public void EventHint(ButtonScript obj, object args, int param1, int param2)
    {
    }
}
