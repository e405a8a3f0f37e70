/*
 * Wraps AsyncTaskMethodBuilder so that an async body which finishes before anyone asks for its
 * task never touches the real task. SetResult only records completion while no task has been
 * requested, and GetTask then returns a default AwaitableTask. Any await, and any GetTask call
 * made before completion, first sets taskRequested, so a later SetResult reaches the inner
 * builder. Start must run before GetTask for this shortcut to apply.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Auto)]
internal struct AsyncTaskBuilder {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AsyncTaskMethodBuilder builder;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool completedSynchronously;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool taskRequested;

	public static AsyncTaskBuilder Create() {
		return default(AsyncTaskBuilder);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine {
		builder.Start(ref stateMachine);
	}

	public void SetStateMachine(IAsyncStateMachine stateMachine) {
		builder.SetStateMachine(stateMachine);
	}

	public void SetResult() {
		if (taskRequested) {
			builder.SetResult();
			return;
		}
		completedSynchronously = true;
	}

	/// <summary>
	/// Exceptions always go to the inner builder, so calling GetTask after a synchronous failure
	/// returns the faulted builder.Task.
	/// </summary>
	public void SetException(Exception exception) {
		builder.SetException(exception);
	}

	public AwaitableTask GetTask() {
		if (completedSynchronously) {
			return default(AwaitableTask);
		}
		taskRequested = true;
		return new AwaitableTask(builder.Task);
	}

	public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine {
		taskRequested = true;
		builder.AwaitOnCompleted(ref awaiter, ref stateMachine);
	}

	[SecuritySafeCritical]
	public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine) where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine {
		taskRequested = true;
		builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
	}
}
