/*
 * Declares a UI panel with the type BiJiMatchCardGUI. Its load step is empty and its release step
 * only calls the base release, so nothing in this class reads or writes its serialized fields.
 */
using UnityEngine;
using System.Collections.Generic;
using BiJi;

public class BiJiMatchCardGUI:BaseUI
{
    public UISprite sendMatch;
    public UISprite mYouNiu;
    public UISprite mMeiNiu;
    public List<UILabel> mLableList;
    public UILabel mLableFour;

    private BiJiModule mNiuNiuModule;
    private BiJi.BiJiGameScene mNiuNiuGameScene;
    private PlayerData mPlayerData;
    int Num = 0;
    List<BiJi.BiJiCardUIPanel> NowSelectCardPanel = new List<BiJi.BiJiCardUIPanel>();

    public override EnumUIType GetUIType()
    {
        return EnumUIType.BiJiMatchCardGUI;
    }

    protected override void OnLoad()
    {

    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }
}
