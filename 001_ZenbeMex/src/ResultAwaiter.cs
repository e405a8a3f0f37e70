/// <summary>
/// Awaits a deferred value and returns its result.
/// </summary>
internal readonly partial struct ResultAwaiter<T> : System.Runtime.CompilerServices.ICriticalNotifyCompletion, System.Runtime.CompilerServices.INotifyCompletion
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly DeferredValue<T> deferred;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal ResultAwaiter(DeferredValue<T> deferred)
    {
        this.deferred = deferred;
    }

    /// <summary>
    /// Gets whether the deferred value has completed.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public bool IsTaskDone()
    {
        // Only reports the state of the deferred value; it does not wait or fetch the result.
        return deferred.IsCompleted();
    }

    /// <summary>
    /// Gets the result of the deferred value.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    [Profiling]
    public T GetResult()
    {
        // Returns whatever the deferred value yields, without checking IsTaskDone first.
        return deferred.GetResult();
    }
}
