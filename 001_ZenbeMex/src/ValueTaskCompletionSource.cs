/*
 * A reusable completion source. A producer calls SetResult or SetException once per round, and a
 * consumer polls GetStatus and GetResult or registers one continuation through OnCompleted. Reset
 * starts the next round, and each consumer call must pass the current version as its token. The
 * continuation field doubles as a handshake: whichever of SignalCompletion and OnCompleted swaps
 * into it second runs the continuation. As a struct, its state lives in the variable that holds
 * it, and a copy has its own.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
[StructLayout(LayoutKind.Auto)]
internal struct ValueTaskCompletionSource<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<object> continuation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object continuationState;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ExecutionContext executionContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object capturedContext;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool completed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T0 result;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ExceptionDispatchInfo error;

	/// <summary>
	/// Reset increments this, so tokens from an earlier round fail ValidateToken. Being a short, it
	/// wraps from 32767 to -32768.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private short version;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool runContinuationsAsynchronously;

	public readonly bool GetRunContinuationsAsynchronously()
	{
		return this.runContinuationsAsynchronously;
	}

	public void SetRunContinuationsAsynchronously(bool value)
	{
		this.runContinuationsAsynchronously = value;
	}

	public void Reset()
	{
		this.version++;
		this.completed = false;
		this.result = default(T0);
		this.error = null;
		this.executionContext = null;
		this.capturedContext = null;
		this.continuation = null;
		this.continuationState = null;
	}

	public void SetResult(T0 value)
	{
		this.result = value;
		this.SignalCompletion();
	}

	public void SetException(Exception exception)
	{
		this.error = ExceptionDispatchInfo.Capture(exception);
		this.SignalCompletion();
	}

	public short GetVersion()
	{
		return this.version;
	}

	public ValueSourceStatus GetStatus(short token)
	{
		this.ValidateToken(token);
		// continuation is non-null after completion even with no consumer registered, because
		// SignalCompletion stores the Completed sentinel.
		if (this.continuation != null && this.completed)
		{
			if (this.error != null)
			{
				// An OperationCanceledException, or a type derived from it, reports Canceled; any
				// other captured exception reports Faulted.
				if (!(this.error.SourceException is OperationCanceledException))
				{
					return ValueSourceStatus.Faulted;
				}
				return ValueSourceStatus.Canceled;
			}
			return ValueSourceStatus.Succeeded;
		}
		return ValueSourceStatus.Pending;
	}

	public T0 GetResult(short token)
	{
		this.ValidateToken(token);
		if (!this.completed)
		{
			throw new InvalidOperationException();
		}
		// ExceptionDispatchInfo rethrows the exception and keeps its original stack trace.
		this.error?.Throw();
		return this.result;
	}

	public void OnCompleted(Action<object> continuation, object state, short token, CompletionFlags flags)
	{
		if (continuation == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246175231));
		}
		this.ValidateToken(token);
		if ((flags & CompletionFlags.FlowExecutionContext) != 0)
		{
			this.executionContext = ExecutionContext.Capture();
		}
		if ((flags & CompletionFlags.UseSchedulingContext) != 0)
		{
			SynchronizationContext synchronizationContext = SynchronizationContext.Current;
			// A plain SynchronizationContext counts as none. Only a derived context is captured;
			// failing that, a non-default TaskScheduler is captured.
			if (synchronizationContext != null && synchronizationContext.GetType() != typeof(SynchronizationContext))
			{
				this.capturedContext = synchronizationContext;
			}
			else
			{
				TaskScheduler taskScheduler = TaskScheduler.Current;
				if (taskScheduler != TaskScheduler.Default)
				{
					this.capturedContext = taskScheduler;
				}
			}
		}
		Action<object> action = this.continuation;
		if (action == null)
		{
			this.continuationState = state;
			// The state is stored first, then this call races SignalCompletion for the field. A
			// null return means this continuation was installed and will run on completion.
			action = Interlocked.CompareExchange(ref this.continuation, continuation, null);
		}
		if (action == null)
		{
			return;
		}
		// Any other continuation already in the field means OnCompleted was called twice in one
		// round.
		if (action != ContinuationSentinel.Completed)
		{
			throw new InvalidOperationException();
		}
		// Completion has already happened, so the continuation is queued on the captured context
		// or scheduler, or on the default scheduler, and is never run inline here.
		object obj = this.capturedContext;
		if (obj == null)
		{
			Task.Factory.StartNew(continuation, state, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
		}
		else if (obj is SynchronizationContext synchronizationContext2)
		{
			synchronizationContext2.Post(posted =>
			{
				Tuple<Action<object>, object> pair = (Tuple<Action<object>, object>)posted;
				pair.Item1(pair.Item2);
			}, Tuple.Create(continuation, state));
		}
		else if (obj is TaskScheduler scheduler)
		{
			Task.Factory.StartNew(continuation, state, CancellationToken.None, TaskCreationOptions.DenyChildAttach, scheduler);
		}
	}

	private void ValidateToken(short token)
	{
		if (token != this.version)
		{
			throw new InvalidOperationException();
		}
	}

	private void SignalCompletion()
	{
		if (this.completed)
		{
			// A second SetResult or SetException in the same round throws here, after the first
			// one has already overwritten result or error.
			throw new InvalidOperationException();
		}
		this.completed = true;
		// A non-null value after the exchange means a continuation was registered, so it runs now.
		// Otherwise the stored sentinel tells a later OnCompleted to run it.
		if (this.continuation != null || Interlocked.CompareExchange(ref this.continuation, ContinuationSentinel.Completed, null) != null)
		{
			if (this.executionContext != null)
			{
				ExecutionContext.Run(this.executionContext, boxed => ((ValueTaskCompletionSource<T0>)boxed).InvokeContinuation(), this);
				return;
			}
			this.InvokeContinuation();
		}
	}

	private void InvokeContinuation()
	{
		object obj = this.capturedContext;
		if (obj == null)
		{
			// The asynchronous option applies only when no context was captured. A captured
			// context always receives a post or a scheduled task.
			if (this.GetRunContinuationsAsynchronously())
			{
				Task.Factory.StartNew(this.continuation, this.continuationState, CancellationToken.None, TaskCreationOptions.DenyChildAttach, TaskScheduler.Default);
			}
			else
			{
				this.continuation(this.continuationState);
			}
		}
		else if (obj is SynchronizationContext synchronizationContext)
		{
			synchronizationContext.Post(posted =>
			{
				Tuple<Action<object>, object> pair = (Tuple<Action<object>, object>)posted;
				pair.Item1(pair.Item2);
			}, Tuple.Create(this.continuation, this.continuationState));
		}
		else if (obj is TaskScheduler scheduler)
		{
			Task.Factory.StartNew(this.continuation, this.continuationState, CancellationToken.None, TaskCreationOptions.DenyChildAttach, scheduler);
		}
	}
}
