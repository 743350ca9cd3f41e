/// <summary>
/// 等待菊花：等回复时盖在界面上；ZHUAN_JU_HUA_COUNT_DOWN 给出最多等待的秒数，到时自己关闭
/// </summary>
public class ChrysanthemumGUI : BaseUI
{
    /// <summary>
    /// Zero means no timer is set; TimeOut resets it so OnRelease does not remove a timer that has
    /// already fired.
    /// </summary>
    private int mTimerID = 0;

    public override EnumUIType GetUIType()
    {
        return EnumUIType.ChrysanthemumGUI;
    }

    protected override void OnLoad()
    {
        MessageController.Instance.AddNotification("ZHUAN_JU_HUA_COUNT_DOWN", NotificationCountDown);
        base.OnLoad();
    }

    protected override void OnRelease()
    {
        MessageController.Instance.RemoveNotification("ZHUAN_JU_HUA_COUNT_DOWN", NotificationCountDown);
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
        base.OnRelease();
    }

    private void NotificationCountDown(Notification notify)
    {
        if (notify == null || notify.Content == null)
        {
            return;
        }
        // 重新计时
        GAMETimer.GlobalTimerTrigger.RemoveTimerEvent(mTimerID);
        // The content must be a boxed int number of seconds for this cast to succeed. Each new
        // countdown replaces the previous one, so only the latest limit closes the panel.
        mTimerID = GAMETimer.GlobalTimerTrigger.AddTimerEvent(TimeOut, (int)notify.Content, false);
    }

    private void TimeOut()
    {
        mTimerID = 0;
        UIManager.GetInstance().CloseUI(EnumUIType.ChrysanthemumGUI);
    }
}
