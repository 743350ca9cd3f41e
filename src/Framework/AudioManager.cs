/*
 * Keeps audio as state only. PlayGameAudio sorts an ID by its kind (the ID divided by 1000) into
 * either the background slot or the played-effects list, and each path is gated by its own switch.
 * The background ID is stored even while music is switched off, so a later PlayBackgroundAudio can
 * start it from that stored ID. Instance builds the single object on first use through Load.
 */
using System.Collections.Generic;

/// <summary>
/// 声音管理。没有声音设备：只记下在放的背景音乐和放过的音效。
/// 声音 ID 的前五位是种类：10001xxx 是背景音乐，其他是音效和语音。
/// </summary>
public class AudioManager
{
    private const int BACKGROUND_KIND = 10001;

    private static AudioManager mInstance;
    public static AudioManager Instance
    {
        get
        {
            Load();
            return mInstance;
        }
    }

    public static void Load()
    {
        if (mInstance == null)
        {
            mInstance = new AudioManager();
        }
    }

    public float mSoundVolum = 1f;
    public float mMusicVolum = 1f;

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public bool BackgroundState = true;
    /// <summary>
    /// 音效开关
    /// </summary>
    public bool EffectState = true;
    /// <summary>
    /// 普通话（true）或方言
    /// </summary>
    public bool ManDaRinState = true;

    /// <summary>
    /// 最近的背景音乐，0 为没有；mBackgroundPlaying 为正在放
    /// </summary>
    public int mBackgroundID = 0;
    public bool mBackgroundPlaying = false;

    /// <summary>
    /// 放过的音效，按顺序
    /// </summary>
    public List<int> mPlayedEffects = new List<int>();

    public void PlayGameAudio(int audioID)
    {
        // Integer division drops the last three digits: 10001003 / 1000 = 10001 is background,
        // while 10002015 / 1000 = 10002 goes down the effect path.
        if (audioID / 1000 == BACKGROUND_KIND)
        {
            mBackgroundID = audioID;
            PlayBackgroundAudio();
            return;
        }
        if (EffectState)
        {
            mPlayedEffects.Add(audioID);
        }
    }

    public void PlayBackgroundAudio()
    {
        // Both the switch and a stored ID are needed; with ID 0 the flag stays false even when
        // music is on.
        mBackgroundPlaying = BackgroundState && mBackgroundID != 0;
    }

    public void StopBackgroundAudio()
    {
        mBackgroundPlaying = false;
    }

    // 音效只是记录，放完即止，停止和暂停没有要做的

    public void StopEffectAudio()
    {
    }

    public void StopEffectAudio(int audioID)
    {
    }

    public void PauseEffectAudio()
    {
    }

    public void SetSoundVolum(float volum)
    {
        mSoundVolum = volum;
    }

    public void SetMusicVolum(float volum)
    {
        mMusicVolum = volum;
    }
}
