/// <summary>
/// Immutable value that bundles a callback, the object passed to it, and the ExecutionContext and
/// SynchronizationContext captured with it, then hands each back unchanged through accessors
/// without ever invoking the callback itself. All four fields are hidden from the debugger. A
/// default instance of this readonly struct holds null in every field, so a caller reading
/// Continuation before running it must allow for null.
/// </summary>
internal readonly struct ContinuationState
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Action<object> callback;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly object state;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Threading.ExecutionContext executionContext;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Threading.SynchronizationContext syncContext;

	/// <summary>
	/// Stores each argument exactly as given; none is checked for null here.
	/// </summary>
	public ContinuationState(System.Action<object> callback, object state, System.Threading.ExecutionContext executionContext, System.Threading.SynchronizationContext syncContext)
	{
		this.callback = callback;
		this.state = state;
		this.executionContext = executionContext;
		this.syncContext = syncContext;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public System.Action<object> Continuation
	{
		get
		{
			return this.callback;
		}
	}

	public object GetState()
	{
		return this.state;
	}

	public System.Threading.ExecutionContext GetExecutionContext()
	{
		return this.executionContext;
	}

	public System.Threading.SynchronizationContext GetSynchronizationContext()
	{
		return this.syncContext;
	}
}
