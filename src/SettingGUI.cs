/*
 * Settings popup for music and effect on/off, their volumes, background choice, voice language and
 * re-sign-in. OnLoad wires each control, then InitInfo copies SettingModule values into the
 * controls. Music and effect toggles act on AudioManager at once, background and language clicks
 * write SettingModule directly, and OnSaveSettingTable writes the controls back and persists them,
 * both on release and whenever music or effects are switched off.
 */
using UnityEngine;

public class SettingGUI : BaseUI {

    #region variable
    public UIWidget mSpriteCloseUI;
    public UIButton mButtonReturn;
    public UIToggle mToggleMusic;
    public UIToggle mToggleSoundEffict;
    public UISprite mSpriteReSignIn;
    public UISlider mSliderSound;
    public UISlider mSliderMusic;
    public UIToggle mTogBG1;
    public UIToggle mTogBG2;
    public UIToggle mTogFangYan;
    public UIToggle mTogPuTongHua;
    private SettingModule mSettingModule;


    #endregion


    public override EnumUIType GetUIType()
    {
        return EnumUIType.SettingGUI;
    }


    protected override void OnLoad()
    {
        // Must be fetched before any handler or InitInfo runs, since all of them read it.
        mSettingModule = ModuleManager.Instance.GetModule<SettingModule>();
        UIManager.SetButtonEventHandler(mSpriteCloseUI.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mButtonReturn.gameObject, EnumButtonEvent.OnClick, CloseUI);
        UIManager.SetButtonEventHandler(mToggleMusic.gameObject, EnumButtonEvent.OnClick, EventMusic);
        UIManager.SetButtonEventHandler(mToggleSoundEffict.gameObject, EnumButtonEvent.OnClick, EventSoundEffict);
        UIManager.SetButtonEventHandler(mSpriteReSignIn.gameObject, EnumButtonEvent.OnClick, EventReSignIn);
        UIManager.SetButtonEventHandler(mTogBG1.gameObject, EnumButtonEvent.OnClick, EventBG1);
        UIManager.SetButtonEventHandler(mTogBG2.gameObject, EnumButtonEvent.OnClick, EventBG2);
        UIManager.SetButtonEventHandler(mTogFangYan.gameObject, EnumButtonEvent.OnClick, EventFangYan);
        UIManager.SetButtonEventHandler(mTogPuTongHua.gameObject, EnumButtonEvent.OnClick, EventPuTongHua);
        InitInfo();
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        // Saves on every close, whichever control closed the panel.
        OnSaveSettingTable();
        base.OnRelease();
    }

    private void CloseUI(ButtonScript obj, object args, int param1, int param2)
    {
        UIManager.GetInstance().CloseUI(EnumUIType.SettingGUI);
    }

    private void EventMusic(ButtonScript obj, object args, int param1, int param2)
    {
        // Turning on restores the slider from the stored volume; turning off saves first, while
        // the slider still holds its volume, then stops playback and zeroes the slider. Example:
        // volume 0.6, switch off: 0.6 is saved and the slider shows 0; switching on brings back
        // 0.6.
        AudioManager.Instance.BackgroundState = mToggleMusic.value;
        if (mToggleMusic.value)
        {
            AudioManager.Instance.PlayBackgroundAudio();
            mSliderMusic.value = mSettingModule.MusicVolum;
        }
        else
        {
            OnSaveSettingTable();
            AudioManager.Instance.StopBackgroundAudio();
            mSliderMusic.value = 0f;
        }
        
    }

    private void EventSoundEffict(ButtonScript obj, object args, int param1, int param2)
    {
        // Same pattern as music, but effects are paused rather than stopped.
        AudioManager.Instance.EffectState = mToggleSoundEffict.value;
        if (!mToggleSoundEffict.value)
        {
            OnSaveSettingTable();
            AudioManager.Instance.PauseEffectAudio();
            mSliderSound.value = 0f;
        }
        else
        {
            mSliderSound.value = mSettingModule.SoundVolum;
        }
    }

    private void EventReSignIn(ButtonScript obj, object args, int param1, int param2)
    {
        // Only clears stored WeChat login info; nothing here closes the panel.
        WeChatLogin.instance.ClearLoginInfo();
    }

    private void EventBG1(ButtonScript obj, object args, int param1, int param2)
    {
        // Written to SettingModule immediately; InitInfo treats "bg1" as the first option and any
        // other value as the second.
        mSettingModule.BG = "bg1";
    }

    private void EventBG2(ButtonScript obj, object args, int param1, int param2)
    {
        mSettingModule.BG = "bg2";
    }

    private void EventFangYan(ButtonScript obj, object args, int param1, int param2)
    {
        // Language clicks write only the module; OnSaveSettingTable later recomputes the same
        // value from the dialect toggle.
        mSettingModule.ManDaRinState = false;
    }

    private void EventPuTongHua(ButtonScript obj, object args, int param1, int param2)
    {
        mSettingModule.ManDaRinState = true;
    }

    public void EventSoundVolum()
    {
        // Passes the slider value to AudioManager as it is; neither of these two is wired in
        // OnLoad, and SettingModule only receives the value on save.
        AudioManager.Instance.SetSoundVolum(mSliderSound.value);
    }

    public void EventMusicVolum()
    {
        AudioManager.Instance.SetMusicVolum(mSliderMusic.value);
    }


    //初始化 toggle value值
    private void InitInfo()
    {
        PlayerData playerData = ModuleManager.Instance.GetModule<PlayerData>();
        // During a game the re-sign-in sprite is made transparent with alpha 0 rather than
        // deactivated.
        if (playerData.GameIn)
        {
            mSpriteReSignIn.alpha = 0f;
        }
        else
        {
            mSpriteReSignIn.alpha = 1f;
        }
        mToggleMusic.value = mSettingModule.MusicSettingState;
        mToggleSoundEffict.value = mSettingModule.SoundEffictSettingState;
        mSliderMusic.value = mSettingModule.MusicVolum;
        mSliderSound.value = mSettingModule.SoundVolum;
        if (mSettingModule.BG == "bg1")
        {
            mTogBG1.Set(true);
            mTogBG2.Set(false);
        }
        else
        {
            mTogBG1.Set(false);
            mTogBG2.Set(true);
        }
        // Only the mandarin case sets the language toggles here.
        if (mSettingModule.ManDaRinState)
        {
            mTogFangYan.Set(false);
            mTogPuTongHua.Set(true);
        }
    }


    //关闭时保存状态
    private void OnSaveSettingTable()
    {
        // Copies each control back only when it differs (not a volume that its off toggle zeroed), then always saves.
        if (mSettingModule.MusicSettingState != mToggleMusic.value)
        {
            mSettingModule.MusicSettingState = mToggleMusic.value;
        }
        if (mSettingModule.SoundEffictSettingState != mToggleSoundEffict.value)
        {
            mSettingModule.SoundEffictSettingState = mToggleSoundEffict.value;
        }
        // With effects off and the slider at 0, a stored SoundVolum of 0.8 stays 0.8; with effects
        // on and the slider at 0.3 it becomes 0.3.
        if ((mToggleSoundEffict.value || mSliderSound.value > 0f) && mSettingModule.SoundVolum != mSliderSound.value)
        {
            mSettingModule.SoundVolum = mSliderSound.value;
        }
        if ((mToggleMusic.value || mSliderMusic.value > 0f) && mSettingModule.MusicVolum != mSliderMusic.value)
        {
            mSettingModule.MusicVolum = mSliderMusic.value;
        }
        // ManDaRinState is stored as the inverse of the dialect toggle, so dialect on saves false.
        if (mSettingModule.ManDaRinState != !mTogFangYan.value)
        {
            mSettingModule.ManDaRinState = !mTogFangYan.value;
        }
        mSettingModule.SaveSettingState();
    }

}
