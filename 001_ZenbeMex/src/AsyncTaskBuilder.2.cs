/*
 * Wraps the framework's AsyncTaskMethodBuilder in a struct that forwards Start and the two
 * await-scheduling calls straight to it, and adds a lock object that is created on first request.
 * The compiler-generated state machine drives it in order: Create, then Start, then
 * AwaitOnCompleted or AwaitUnsafeOnCompleted at each pending await, and SetResult once at the end.
 */
using System.Runtime.CompilerServices;
using System.Threading;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct AsyncTaskBuilder
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Runtime.CompilerServices.AsyncTaskMethodBuilder builder;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private object syncRoot;
    public static AsyncTaskBuilder Create()
    {
        var result = new AsyncTaskBuilder();
        result.builder = System.Runtime.CompilerServices.AsyncTaskMethodBuilder.Create();
        return result;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine => this.builder.Start<TStateMachine>(ref stateMachine);
    public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : System.Runtime.CompilerServices.INotifyCompletion where TStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine => this.builder.AwaitOnCompleted<TAwaiter, TStateMachine>(ref awaiter, ref stateMachine);
    public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : System.Runtime.CompilerServices.ICriticalNotifyCompletion where TStateMachine : System.Runtime.CompilerServices.IAsyncStateMachine => this.builder.AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref awaiter, ref stateMachine);
    public void SetResult()
    {
        this.builder.SetResult();
    }
    /// <summary>
    /// Creates the lock object without taking a lock. If syncRoot is null, CompareExchange stores a
    /// new object only while the field is still null and returns the previous value. A null return
    /// means this call won, so the final ?? rereads the field; a racing thread gets the winner's
    /// object instead. The struct is changed in place, so this must be called on the stored
    /// builder, not on a copy.
    /// </summary>
    internal object GetOrCreateSyncRoot() => this.syncRoot ?? System.Threading.Interlocked.CompareExchange(ref this.syncRoot, new object(), null) ?? this.syncRoot;
}
