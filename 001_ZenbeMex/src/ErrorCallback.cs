/// <summary>
/// Read-only pair of a handler that takes an exception and an object, and the state object that
/// goes with it, both hidden from the debugger view.
/// </summary>
internal readonly struct ErrorCallback
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly System.Action<System.Exception, object> Handler;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public readonly object State;
    public ErrorCallback(System.Action<System.Exception, object> handler, object state)
    {
        this.Handler = handler;
        this.State = state;
    }
}
