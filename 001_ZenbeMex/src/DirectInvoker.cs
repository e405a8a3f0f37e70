using System;

/// <summary>
/// Dispatcher that runs the action at once on the calling thread. Both entry points behave the same
/// way.
/// </summary>
internal sealed class DirectInvoker : Dispatcher
{
    public DirectInvoker()
    {
    }

    public override void Dispatch(Action<object> action, object state)
    {
        action(state);
    }

    internal override void InvokeDispatch(Action<object> action, object state)
    {
        action(state);
    }
}
