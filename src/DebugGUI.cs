/*
 * Shows, clears and closes a view of the log lines collected by DebugModule. Showdebugs runs once
 * at load and again on each press of the show button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugGUI:BaseUI
{
	public UISprite 		mSpriteCloseDebug;
	public UIButton 		mButtonClear;
	public UIButton 		mButtonShow;
	public UITextList		mTextListDebug;
	private List<string>	mDebugList;
    private DebugModule mDebugModule;

	public override EnumUIType GetUIType ()
	{
		return EnumUIType.DebugGUI;
	}

	protected override void OnLoad()
	{
        // The module must be resolved before the first Showdebugs call just below.
        mDebugModule = ModuleManager.Instance.GetModule<DebugModule>();
		Showdebugs(null, null, 0, 0);
		UIManager.SetButtonEventHandler(mButtonClear.gameObject, EnumButtonEvent.OnClick, clearDebugLog, 0, 0);
		UIManager.SetButtonEventHandler(mButtonShow.gameObject, EnumButtonEvent.OnClick, Showdebugs, 0, 0);
		UIManager.SetButtonEventHandler(mSpriteCloseDebug.gameObject, EnumButtonEvent.OnClick, closeDebugWindow, 0, 0);
		base.OnLoad();
	}
	
	protected override void OnRelease()
	{
        UIManager.GetInstance().CloseUI(EnumUIType.DebugGUI);
		base.OnRelease();
	}

	public void Showdebugs(ButtonScript obj, System.Object args, int param1, int param2)
	{
        mTextListDebug.Clear();
        List<string> temDebugs = mDebugModule.DebugStringList;
        int startIndex = 0;
        if (temDebugs.Count > 300)
            startIndex = temDebugs.Count - 200;
        for (int i = startIndex; i < temDebugs.Count; ++i)
        {
            mTextListDebug.Add(i + ": " + temDebugs[i]);
        }
	}

	public void clearDebugLog(ButtonScript obj, System.Object args, int param1, int param2)
	{
        // Replaces the module's list with a new empty one, then empties the view.
        mDebugModule.DebugStringList = new List<string>();
        mTextListDebug.Clear();
	}

	public void closeDebugWindow(ButtonScript obj, System.Object args, int param1, int param2)
	{
        UIManager.GetInstance().CloseUI(EnumUIType.DebugGUI);
	}
}
