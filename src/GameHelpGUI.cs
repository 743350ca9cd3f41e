/*
 * Help popup with two tabs, each a page whose text comes from a ClientConfig document string.
 * OnLoad reads the starting tab from SettingModule.TABTPYE, and both tab sprites call
 * ShowTrueTabAndPage, which shows one page object, hides the other and refills that page's label.
 */
using System;
using UnityEngine;


public class GameHelpGUI : BaseUI {

    #region variable
    public UIWidget mSpriteBackGround;
    public UIButton mButtonReturn;
    public UISprite mSpriteHuangHuang;
    public UISprite mSpriteHongZhong;
    public UILabel mLabelHuangHuang;
    public UILabel mLabelHongZhong;
    public GameObject mHuangHuangObj;
    public GameObject mHongZhongObj;
    private SettingModule mSettingModule;
   
    #endregion


    public override EnumUIType GetUIType()
    {
        return EnumUIType.GameHelpGUI;
    }


    protected override void OnLoad()
    {
        mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
        UIManager.SetButtonEventHandler(mSpriteBackGround.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mSpriteHuangHuang.gameObject, EnumButtonEvent.OnClick4Tab, EventHuangHuang);
        UIManager.SetButtonEventHandler(mSpriteHongZhong.gameObject, EnumButtonEvent.OnClick4Tab, EventHongZhong);
        // Must run after mSettingModule is fetched, since it reads TABTPYE.
        ShowTrueTabAndPage(mSettingModule.TABTPYE);
        base.OnLoad();
    }

    protected override void OnRelease()
    {

        base.OnRelease();
    }

    private void ShowTrueTabAndPage(EnumGameHelpTab EnumType)
    {
        // JingDianGDY maps to the HuangHuang page with string 11, HuoPinGDY to the HongZhong page
        // with string 12; any other tab value closes the help popup instead of showing a page.
        switch (EnumType)
        {
            case EnumGameHelpTab.JingDianGDY:
                HideOtherTabAndPage(mHuangHuangObj);
                OnRefreshJingDianGUI();
                break;
            case EnumGameHelpTab.HuoPinGDY:
                HideOtherTabAndPage(mHongZhongObj);
                OnRefreshHuoPinGUI();
                break;
            default:
                UIManager.GetInstance().CloseUI(EnumUIType.GameHelpGUI);
                break;
        }
    }

    /// <summary>
    /// 隐藏其他TAB 
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="toggle"></param>
    private void HideOtherTabAndPage(GameObject obj, UIToggle toggle = null)
    {
        // Both pages are switched off first and then the chosen one on, so passing either page
        // leaves exactly one active.
        mHuangHuangObj.SetActive(false);
        mHongZhongObj.SetActive(false);
        obj.SetActive(true);
    }


    private void OnRefreshJingDianGUI()
    {
        // Refilled on every tab switch rather than cached; backslash-n pairs become real line
        // breaks.
        mLabelHuangHuang.text = ClientConfig.Instance.GetDocString(11).Replace(@"\n", "\n");
    }


    private void OnRefreshHuoPinGUI()
    {
        mLabelHongZhong.text = ClientConfig.Instance.GetDocString(12).Replace(@"\n", "\n");
    }

    /// <summary>
    /// Shared by the backdrop and the return button.
    /// </summary>
    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.GameHelpGUI);
    }

    private void EventHuangHuang(ButtonScript obj, object args, int param1, int param2)
    {
        ShowTrueTabAndPage(EnumGameHelpTab.JingDianGDY);
    }

    private void EventHongZhong(ButtonScript obj, object args, int param1, int param2)
    {
        ShowTrueTabAndPage(EnumGameHelpTab.HuoPinGDY);
    }

   
}
