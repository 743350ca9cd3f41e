/// <summary>
/// CTimerData 的时间到回调
/// </summary>
public delegate void TimeFinishHandler(BaseObject obj);
