/*
 * Builds a DeferredValue<T0> for an async method and skips the underlying Task when the result is
 * already known. Both flags start false. If SetResult runs before any await is registered and
 * before GetTask, the value is kept inline in result, and GetTask wraps it directly. Once an await
 * is scheduled or GetTask is called first, useBuilder is set, and completion flows through
 * AsyncTaskMethodBuilder<T0>, whose Task the DeferredValue wraps. Exceptions always go through the
 * builder.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Auto)]
internal struct AsyncTaskBuilder2<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AsyncTaskMethodBuilder<T0> builder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private T0 result;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasResult;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool useBuilder;

    /// <summary>
    /// The default value has useBuilder and hasResult false, so the inline path stays open until an
    /// await or GetTask sets useBuilder.
    /// </summary>
    public static AsyncTaskBuilder2<T0> Create()
    {
        return default(AsyncTaskBuilder2<T0>);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
    {
        builder.Start(ref stateMachine);
    }

    public void SetStateMachine(IAsyncStateMachine stateMachine)
    {
        builder.SetStateMachine(stateMachine);
    }

    public void SetResult(T0 value)
    {
        // Once useBuilder is set, a Task may already have been handed out, so the value must
        // complete that Task rather than the inline field.
        if (useBuilder)
        {
            builder.SetResult(value);
        }
        else
        {
            result = value;
            hasResult = true;
        }
    }

    /// <summary>
    /// There is no inline path for failures: hasResult stays false, so GetTask returns
    /// builder.Task, which carries the exception.
    /// </summary>
    public void SetException(Exception exc)
    {
        builder.SetException(exc);
    }

    /// <summary>
    /// Returns the inline value if SetResult already ran. Otherwise it hands out the builder's Task
    /// and sets useBuilder, so a later SetResult completes that same Task.
    /// </summary>
    public DeferredValue<T0> GetTask()
    {
        if (hasResult)
        {
            return new DeferredValue<T0>(result);
        }
        else
        {
            useBuilder = true;
            return new DeferredValue<T0>(builder.Task);
        }
    }

    public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
    {
        // After suspension the method finishes asynchronously, so the result has to reach callers
        // through the builder's Task, not the inline field.
        useBuilder = true;
        builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
    }

    [SecuritySafeCritical]
    public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
    {
        useBuilder = true;
        builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
