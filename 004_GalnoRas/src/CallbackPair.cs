/// <summary>
/// Wraps two delegates as one operation: DoExecute invokes the first constructor argument and
/// DoRollback the second, so they must be passed in execute-then-undo order, and a null delegate
/// throws when its step runs.
/// </summary>
internal sealed class CallbackPair : OperationBase
{
    private readonly ActionHandler executeAction;
    private readonly ActionHandler rollbackAction;

    public CallbackPair(ActionHandler action1, ActionHandler action2)
    {
        executeAction = action1;
        rollbackAction = action2;
    }

    protected override void DoExecute()
    {
        executeAction.Invoke();
    }

    protected override void DoRollback()
    {
        rollbackAction.Invoke();
    }
}
