/*
 * Shows the countdown for the current game state and a flashing marker for one seat at the table
 * centre. RefreshTime reads the state's time limit from MahJongConfig for the selected room, shows
 * it on the label and registers RefreshSurplusTime with GlobalTimerTrigger the first time only.
 * Each call of RefreshSurplusTime takes one off the shared mTimeTotal and rewrites the label.
 * BeginFlash clears all four markers through EndFlash and then starts the tween for the given
 * seat. OnDestroy removes the timer.
 */
using UnityEngine;
using SolnoVia;
using MahJong;
using GAMETimer;

/// <summary>
/// 中心提示
/// </summary>
public class CenterHint : MonoBehaviour {

    public UISprite mTopSprite;
    public UISprite mBottomSprite;
    public UISprite mLeftSprite;
    public UISprite mRightSprite;

    public UILabel mTimeLabel;

    public TweenAlpha mTopTween;
    public TweenAlpha mBottomTween;
    public TweenAlpha mLeftTween;
    public TweenAlpha mRightTween;

    /// <summary>
    /// 定时器ID
    /// </summary>
    private int mTimerID;
    /// <summary>
    /// 总时间
    /// </summary>
    private int mTimeTotal;

    private PlayerData mPlayerData;
    private MahJongGameScenes mGameScenes;
    private MahJongSeats mMahJongSeats;

    void Start()
    {
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        // The as cast leaves mGameScenes null when the current scene is not a MahJongGameScenes.
        mGameScenes = Game.Instance.CurScene as MahJongGameScenes;
    }

    void OnDestroy()
    {
        GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    public void RefreshTime(TMahJongState state)
    {
        // PlayerData is fetched again here so this call does not depend on Start having run first.
        mPlayerData = ModuleManager.Instance.GetModule<PlayerData>();
        mTimeTotal = (int)MahJongConfig.Instance.GetStateTime(state, mPlayerData.SelectRoom);

        // A limit of zero or less returns before the label is shown, and it also leaves mTimeTotal
        // at that value, so a timer that is already running stops counting.
        if (mTimeTotal <= 0)
            return;

        ShowTimeState(true);

        //精确到秒
        mTimeLabel.text = mTimeTotal.ToString();
        // Only one timer is ever registered. Later calls just reset mTimeTotal, and the same timer
        // keeps counting it down until OnDestroy removes it.
        if (mTimerID == 0)
        {
            mTimerID = GlobalTimerTrigger.AddTimerEvent(RefreshSurplusTime, 1, true);
        }
    }

    /// <summary>
    /// 显示时间状态
    /// </summary>
    /// <param name="state"></param>
    public void ShowTimeState(bool state)
    {
        mTimeLabel.gameObject.SetActive(state);
    }

    /// <summary>
    /// 开始闪烁
    /// </summary>
    public void BeginFlash(MahJongSeats seats)
    {
        mMahJongSeats = seats;
        // All markers are cleared first, so only one seat flashes at a time. A seat value outside
        // the four cases leaves all of them dim.
        EndFlash();
        switch (seats)
        {
            case MahJongSeats.TOP:
                mTopTween.Play(true);
                mTopSprite.alpha = MahJongGlobal.MaxAlpha;
                break;
            case MahJongSeats.BOTTOM:
                mBottomTween.Play(true);
                mBottomSprite.alpha = MahJongGlobal.MaxAlpha;
                break;
            case MahJongSeats.LEFT:
                mLeftTween.Play(true);
                mLeftSprite.alpha = MahJongGlobal.MaxAlpha;
                break;
            case MahJongSeats.RIGHT:
                mRightTween.Play(true);
                mRightSprite.alpha = MahJongGlobal.MaxAlpha;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 结束闪烁
    /// </summary>
    public void EndFlash()
    {
        // Disabling each tween stops its fade. The alphas are then forced to MinAlpha so no marker
        // stays halfway through a fade.
        mTopTween.enabled = false;
        mBottomTween.enabled = false;
        mLeftTween.enabled = false;
        mRightTween.enabled = false;

        mTopSprite.alpha = MahJongGlobal.MinAlpha;
        mBottomSprite.alpha = MahJongGlobal.MinAlpha;
        mLeftSprite.alpha = MahJongGlobal.MinAlpha;
        mRightSprite.alpha = MahJongGlobal.MinAlpha;
    }

    /// <summary>
    /// 刷新剩余时间
    /// </summary>
    private void RefreshSurplusTime()
    {
        // The count stops at 0 and never goes negative while the timer keeps firing.
        if (0 >= mTimeTotal) return;
        //倒计时减1
        mTimeTotal--;
        // Values above 10 are shown as a plain number, and 10 or less go through format string
        // 122. For example, 12 ticks to 11 and shows "11", and the next tick gives 10, which is
        // shown through the format.
        mTimeLabel.text = mTimeTotal > 10 ? mTimeTotal.ToString() : string.Format(MessageConfig.Instance.GetString(122), mTimeTotal);
    }
}
