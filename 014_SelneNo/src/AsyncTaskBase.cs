/*
 * Runs ExecuteTask on a dedicated worker thread and tracks the run as busy, completed, canceled or
 * faulted, exposing it through IAsyncResult. RunAsync checks and resets the flags, and StartWorker
 * creates a fresh InterruptMonitor, resets the wait handle, captures an AsyncOperation and starts
 * Run on a new thread. Run catches any exception from ExecuteTask and hands the outcome to
 * Complete. Complete records the outcome, signals the wait handle, raises the finalization
 * progress event and delivers the completion callback through the captured operation. An instance
 * runs only once, because RunAsync throws after completion or cancellation.
 */
using System;
using System.ComponentModel;
using System.Threading;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Multithreading;
using SelneNo.ProgressManagement;

internal abstract class AsyncTaskBase : DisposableObject, IAsyncTask, IAsyncResult, IProgressSource, IProgressSource2
{
	private readonly ManualResetEvent completedEvent;
	private readonly SendOrPostCallback completionCallback;
	private AsyncOperation asyncOperation;
	private CompleteCallback completeCallback;
	private bool isBusy;
	private bool isCompleted;
	private bool isCanceled;
	private Exception error;
	private InterruptMonitor interruptMonitor;
	private IAsyncTaskState taskState;
	private Thread workerThread;
	private ProgressEventHandlerInfo progressInfo;
	private ProgressEventHandler progressEventHandler;

	protected abstract object ComputeResult();

	protected abstract void ExecuteTask(IAsyncTaskState asyncState);

	protected AsyncTaskBase()
	{
		// Created signaled, so waiting on a task that was never started returns at once;
		// StartWorker resets it for the run.
		this.completedEvent = new ManualResetEvent(true);
		// Reads completeCallback when it is invoked, not when it is created, so a callback set
		// after RunAsync is still used.
		this.completionCallback = new SendOrPostCallback(state =>
		{
			CompletionState completion = (CompletionState)state;
			CompleteCallback callback = this.completeCallback;
			if (callback != null)
			{
				callback(this, completion.GetIsCanceled(), completion.GetError());
			}
		});
	}

	ProgressEventHandler IProgressSource2.ProgressEventHandler
	{
		get
		{
			if (this.progressInfo == null)
			{
				return null;
			}

			return this.progressInfo.cxce();
		}
	}

	ProgressEventHandlerInfo IProgressSource.ProgressEventHandlerInfo
	{
		get
		{
			return this.progressInfo;
		}
	}

	public bool IsCompleted
	{
		get
		{
			return this.isCompleted;
		}
	}

	public WaitHandle AsyncWaitHandle
	{
		get
		{
			return this.completedEvent;
		}
	}

	public virtual object AsyncState
	{
		get
		{
			return null;
		}
	}

	public virtual bool CompletedSynchronously
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Checks run in order busy, not completed, canceled, then faulted, so ComputeResult is reached
	/// only after a successful finish.
	/// </summary>
	public object Result
	{
		get
		{
			if (IsBusy)
			{
				throw new AsyncTaskException(StringDecoder.DecodeString(312525091));
			}
			if (!IsCompleted)
			{
				throw new AsyncTaskException(StringDecoder.DecodeString(312525012));
			}
			else if (IsCanceled)
			{
				throw new AsyncTaskException(StringDecoder.DecodeString(312524931));
			}
			else if (IsFaulted)
			{
				throw new AsyncTaskException(StringDecoder.DecodeString(312524983));
			}

			return ComputeResult();
		}
	}

	public ProgressEventHandler ProgressEventHandler
	{
		get
		{
			return this.progressEventHandler;
		}
		set
		{
			this.progressEventHandler = value;
		}
	}

	public bool IsCanceled
	{
		get
		{
			return this.isCanceled;
		}
	}

	public bool IsFaulted
	{
		get
		{
			return Error != null;
		}
	}

	public Exception Error
	{
		get
		{
			return this.error;
		}
	}

	public bool IsBusy
	{
		get
		{
			return this.isBusy;
		}
	}

	public void RunAsync()
	{
		RunAsync(ThreadPriority.Normal);
	}

	public void RunAsync(ThreadPriority priority)
	{
		if (ProgressEventHandler != null)
		{
			// Rebuilt on each run from the current handler; when no handler is set, any earlier
			// progressInfo is left as it was.
			progressInfo = new ProgressEventHandlerInfo(3);
			progressInfo.cxch(ProgressEventHandler);
		}

		ProgressTracker.TryRaiseProgressEvent((IProgressSource)this, EventType.Initialization);

		if (IsBusy)
		{
			throw new AsyncTaskException(StringDecoder.DecodeString(312525091));
		}

		if (IsCanceled)
		{
			throw new AsyncTaskException(StringDecoder.DecodeString(312524909));
		}

		if (IsCompleted)
		{
			throw new AsyncTaskException(StringDecoder.DecodeString(312524842));
		}

		// Set before the thread starts, so IsBusy is already true when RunAsync returns and a
		// second call throws.
		this.isBusy = true;
		this.isCompleted = false;
		this.isCanceled = false;
		this.error = null;

		StartWorker(priority);
	}

	public void Cancel()
	{
		if (!IsBusy)
		{
			return;
		}

		// Only signals the monitor; the task stops only if ExecuteTask observes it, and Run then
		// passes taskState.IsCanceled to Complete.
		this.interruptMonitor.Interrupt();
	}

	public void Abort()
	{
		if (!IsBusy)
		{
			return;
		}

		this.workerThread.Abort();
		// Marks the task canceled and also sets Error, so IsFaulted is true after an abort.
		Complete(true, new AsyncTaskException(StringDecoder.DecodeString(312525786)));
	}

	public void SetCompleteCallback(CompleteCallback completeCallback)
	{
		this.completeCallback = completeCallback;
	}

	protected override void ReleaseManagedResources()
	{
		if (this.workerThread != null && this.workerThread.IsAlive)
		{
			this.workerThread.Abort();
		}

		this.completedEvent.Close();
		base.ReleaseManagedResources();
	}

	private void StartWorker(ThreadPriority priority)
	{
		this.interruptMonitor = new InterruptMonitor();
		this.completedEvent.Reset();
		// Captures the caller's synchronization context, so the completion callback is posted back
		// to it instead of running on the worker.
		this.asyncOperation = AsyncOperationManager.CreateOperation(null);
		this.workerThread = new Thread(new ThreadStart(Run)) { Priority = priority };
		this.workerThread.Start();
	}

	private void Complete(bool canceled, Exception exception)
	{
		this.isBusy = false;
		this.isCompleted = true;
		this.isCanceled = canceled;
		this.error = exception;
		this.taskState = null;
		// Signaled before the callback is posted, so waiters can resume before the callback runs.
		this.completedEvent.Set();

		ProgressTracker.TryRaiseProgressEvent((IProgressSource)this, EventType.Finalization);

		if (this.completeCallback == null)
		{
			if (this.asyncOperation != null)
			{
				// Without a callback the operation still has to be ended.
				this.asyncOperation.OperationCompleted();
			}
			return;
		}

		CompletionState state = new CompletionState();
		state.SetIsCanceled(canceled);
		state.SetError(exception);

		if (this.asyncOperation != null)
		{
			this.asyncOperation.PostOperationCompleted(this.completionCallback, state);
			return;
		}

		// With no captured operation the callback runs directly on the thread calling Complete.
		this.completionCallback(state);
	}

	private void Run()
	{
		this.taskState = new ProgressReporter(this.interruptMonitor, this);
		Exception failure = null;

		ProgressTracker.TryRaiseProgressEvent((IProgressSource)this, EventType.Processing);

		try
		{
			ExecuteTask(this.taskState);
		}
		catch (Exception ex)
		{
			failure = ex;
		}

		// Exceptions become Error instead of escaping on the worker thread.
		Complete(this.taskState.IsCanceled, failure);
	}

	/// <summary>
	/// Bundles both outcome values into the single state object that SendOrPostCallback accepts.
	/// </summary>
	private sealed class CompletionState
	{
		private bool isCanceled;
		private Exception error;

		public bool GetIsCanceled()
		{
			return this.isCanceled;
		}

		public void SetIsCanceled(bool value)
		{
			this.isCanceled = value;
		}

		public Exception GetError()
		{
			return this.error;
		}

		public void SetError(Exception value)
		{
			this.error = value;
		}
	}
}
