/*
 * Wraps AsyncTaskMethodBuilder so an async state machine can use this struct as its builder,
 * passing Start, the two await-completion hooks and SetResult straight through. It adds a lock
 * object that is created lazily on first request.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Auto)]
internal struct AsyncTaskBuilder2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AsyncTaskMethodBuilder builder;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object lockObject;

    public static AsyncTaskBuilder2 Create()
    {
        return new AsyncTaskBuilder2()
        {
            builder = AsyncTaskMethodBuilder.Create()
        };
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
    {
        builder.Start<TStateMachine>(ref stateMachine);
    }

    public void AwaitOnCompleted<TAwaiter, TStateMachine>(
        ref TAwaiter awaiter,
        ref TStateMachine stateMachine)
        where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
    {
        builder.AwaitOnCompleted<TAwaiter, TStateMachine>(ref awaiter, ref stateMachine);
    }

    public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(
        ref TAwaiter awaiter,
        ref TStateMachine stateMachine)
        where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
    {
        builder.AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref awaiter, ref stateMachine);
    }
    
    public void SetResult()
    {
        builder.SetResult();
    }

    internal object GetLockObject()
    {
        // If the field is null, CompareExchange stores a new object only while the field is still
        // null and returns the earlier value; a null result means this call stored it, so the
        // field is read again. Concurrent callers thus all get one object, though struct copies
        // taken before it exists keep their own field.
        return this.lockObject ?? Interlocked.CompareExchange(ref this.lockObject, new object(), (object) null) ?? this.lockObject;
    }
}
