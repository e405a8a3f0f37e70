using System;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Helpers for working with .NET asynchrony with the async IAsyncResult-based pattern.
/// </summary>
internal static partial class TaskAsyncExtensions
{
	/// <summary>
	/// Wraps the specified task in an IAsyncResult.
	/// </summary>
	/// <param name="task">The task to wrap.</param>
	/// <param name="callback">An optional callback to execute when the result is available.</param>
	/// <param name="state">An optional user-defined object.</param>
	/// <returns>The wrapped task.</returns>
	public static IAsyncResult ToAsyncResult(Task task, AsyncCallback callback, object state)
	{
		// The null check runs before anything is wrapped, so the callback never sees a null task.
		if (task == null)
			throw new ArgumentNullException("task");
		return new TaskAsyncResult(task, state, callback);
	}

	/// <summary>
	/// Ends a pending asynchronous operation represented by an IAsyncResult returned by ToAsyncResult.
	/// </summary>
	/// <param name="result">The IAsyncResult that represents the pending asynchronous operation.</param>
	public static void EndAsync(IAsyncResult result)
	{
		// GetResult blocks until the task finishes and rethrows its exception directly instead of
		// wrapping it in AggregateException.
		TaskAsyncExtensions.UnwrapTask(result).GetAwaiter().GetResult();
	}

	/// <summary>
	/// Gets the task represented by a AsyncResult returned by ToAsyncResult.
	/// </summary>
	/// <param name="result">The IAsyncResult that represents the pending asynchronous operation.</param>
	public static Task UnwrapTask(IAsyncResult result)
	{
		if (result == null)
			throw new ArgumentNullException("result");

		// Only results created by ToAsyncResult are accepted. Any other IAsyncResult gives
		// ArgumentException.
		var asyncResult = result as TaskAsyncResult;
		var task = asyncResult == null ? null : asyncResult.Task;
		if (task == null)
			throw new ArgumentException(null, "result");

		return task;
	}


	/// <summary>
	/// Gets the task represented by a AsyncResult returned by ToAsyncResult.
	/// </summary>
	/// <param name="result">The IAsyncResult that represents the pending asynchronous operation.</param>
	public static Task<TResult> UnwrapTask<TResult>(IAsyncResult result)
	{
		if (result == null)
			throw new ArgumentNullException("result");

		var asyncResult = result as TaskAsyncResult;
		var task = asyncResult == null ? null : asyncResult.Task;
		// The wrapped task must also be a Task<TResult>; a nongeneric task or one with a different
		// result type is rejected.
		var genericTask = task as Task<TResult>;

		if (genericTask == null)
			throw new ArgumentException(null, "result");

		return genericTask;
	}

	private sealed partial class TaskAsyncResult : IAsyncResult
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly Task Task;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly AsyncCallback m_callback;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly object m_state;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool m_completedSynchronously;

		public object AsyncState { get { return m_state; } }
		public bool CompletedSynchronously { get { return m_completedSynchronously; } }

		internal TaskAsyncResult(Task task, object state, AsyncCallback callback)
		{
			Task = task;
			m_state = state;

			// An already finished task is reported as completed synchronously, and the callback
			// runs on the calling thread before the constructor returns.
			if (task.IsCompleted)
			{
				m_completedSynchronously = true;
				if (callback != null)
					callback(this);
			}
			else if (callback != null)
			{
				m_callback = callback;
				// ConfigureAwait(false) keeps the completion continuation off the captured
				// synchronization context.
				Task.ConfigureAwait(continueOnCapturedContext: false).GetAwaiter().OnCompleted(ExecuteCallback);
			}
		}

		public bool IsCompleted => Task.IsCompleted;

		public WaitHandle AsyncWaitHandle => ((IAsyncResult)this.Task).AsyncWaitHandle;
	}
} // class
