/// <summary>
/// Runs a command through a small state machine: Execute moves the state to Start and calls the
/// OnExecute hook, a subclass calls Finish to reach Completed, and Cancel sets Canceled and calls
/// OnCancel. Listeners follow these moves through ActionStateChanged, which passes the action and
/// its state.
/// </summary>
public abstract class BaseAction : IAction, ICommand
{
    public event ActionHandler ActionStateChanged;

    private EnumActionState state;
    private bool waitingForCompleted;

    protected BaseAction()
    { }

    public void Cancel()
    {
        // The field is set directly, bypassing the State setter, so on cancel the only
        // ActionStateChanged raised comes from DoFinish, after OnCancel has run.
        state = EnumActionState.Canceled;
        OnCancel();
        DoFinish();
    }

    private void DoFinish()
    {
        if (ActionStateChanged != null)
            ActionStateChanged(this, state);
    }

    protected virtual void OnCancel()
    { }

    public bool WaitingToCompleted
    {
        get { return this.waitingForCompleted; }
        set { this.waitingForCompleted = value; }
    }

    public EnumActionState State
    {
        get { return this.state; }
        private set
        {
            if (this.state == value)
                return;
            this.state = value;
            if (this.ActionStateChanged != null)
                this.ActionStateChanged(this, value);
        }
    }

    public void Execute()
    {
        // The state becomes Start before OnExecute runs, so an OnExecute that calls Finish
        // synchronously leaves the action Completed.
        this.State = EnumActionState.Start;
        this.OnExecute();
    }

    protected virtual void OnExecute()
    { }

    protected void Finish()
    {
        State = EnumActionState.Completed;
        DoFinish();
    }

}
