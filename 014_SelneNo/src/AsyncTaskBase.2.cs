using System;
using System.ComponentModel;
using System.Threading;

using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Multithreading;
using SelneNo.ProgressManagement;

/// <summary>
/// Asynchronous task.
/// </summary>
internal abstract class AsyncTaskBase : DisposableObject, IAsyncTask, IProgressSource2, IProgressSource
{
    #region Instance Fields

    private readonly ManualResetEvent waitHandle;

    private readonly SendOrPostCallback operationCompleted;

    private AsyncOperation asyncOperation;

    private CompleteCallback completeCallback;

    private bool isBusy;

    private bool isCompleted;

    private bool isCanceled;

    private Exception error;

    private InterruptMonitor interruptMonitor;

    private IAsyncTaskState state;

    private Thread thread;

    #region progress stuff
    private ProgressEventHandlerInfo progressEventHandlerInfo;
    #endregion

    #endregion

    #region  Constructors and Destructors

    protected AsyncTaskBase()
    {
        this.waitHandle = new ManualResetEvent(true);
        // Invoked through the captured AsyncOperation, so the completion callback runs on the
        // context that started the task, whenever that context provides one.
        this.operationCompleted = delegate (object o)
        {
            CompletionState completedCallback = (CompletionState)o;

            // The field is copied first so that a callback replaced or cleared at the same time is
            // not invoked after being checked for null.
            CompleteCallback handler = this.completeCallback;
            handler?.Invoke(this, completedCallback.GetCanceled(), completedCallback.GetError());
        };
    }

    #endregion

    #region Public Properties

    public bool IsCompleted
    {
        get
        {
            return this.isCompleted;
        }
    }

    /// <summary>
    /// <see cref="WaitHandle"/> associated with this async call.
    /// If no async calls are pending then a managed event that is ready for waiting is
    ///  returned.
    /// </summary>
    public WaitHandle AsyncWaitHandle
    {
        get
        {
            // When nothing is running the owned event is already signalled, so waiting on it
            // returns at once.
            return this.waitHandle;
        }
    }

    /// <summary>
    /// <see cref="IAsyncResult.AsyncState"/>
    /// </summary>
    public virtual object AsyncState
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// <see cref="IAsyncResult.CompletedSynchronously"/>
    /// </summary>
    public virtual bool CompletedSynchronously
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Result of the asynchronous call.
    /// </summary>
    public object Result
    {
        // The result is available only after a run that finished without being canceled and
        // without an error; every other state throws.
        get
        {
            if (this.IsBusy)
            {
                throw new AsyncTaskException("Request in progress. Task result is not available.");
            }

            if (!this.IsCompleted)
            {
                throw new AsyncTaskException("Request is not completed yet.");
            }

            if (this.IsCanceled)
            {
                throw new AsyncTaskException("Task is canceled. Task result is not available.");
            }

            if (this.IsFaulted)
            {
                throw new AsyncTaskException("Task completed with error. Task result is not available.");
            }

            return this.ComputeResult();
        }
    }

    /// <summary>
    /// the progress event handler
    /// </summary>
    public ProgressEventHandler ProgressEventHandler
    {
        get;
        set;
    }


    /// <summary>
    /// Gets a value indicating whether this task is canceled while running asynchronous operation.
    /// </summary>
    public bool IsCanceled
    {
        get
        {
            return this.isCanceled;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this task is completed with an error while running asynchronous operation.
    /// </summary>
    public bool IsFaulted
    {
        get
        {
            return this.Error != null;
        }
    }

    /// <summary>
    /// Gets an <see cref="System.Exception"/> if this task is completed with an error while running asynchronous operation; otherwise return null.
    /// </summary>
    public Exception Error
    {
        get
        {
            return this.error;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this task is running asynchronous operation.
    /// </summary>
    public bool IsBusy
    {
        get
        {
            return this.isBusy;
        }
    }

    #endregion

    #region  Public Methods and Operators

    /// <summary>
    /// Runs a task on secondary thread.
    /// </summary>
    public void RunAsync()
    {
        this.RunAsync(ThreadPriority.Normal);
    }

    /// <summary>
    /// Runs a task on secondary with specified thread priority.
    /// </summary>
    /// <param name="threadPriority">The thread priority.</param>
    public void RunAsync(ThreadPriority threadPriority)
    {
        if (this.ProgressEventHandler != null)
        {
            // The handler info is created before the Initialization progress event, so that event
            // can reach the handler set on ProgressEventHandler.
            this.progressEventHandlerInfo = new ProgressEventHandlerInfo(3);
            this.progressEventHandlerInfo.AddProgressEventHandler(this.ProgressEventHandler);
        }

        // The Initialization event is raised before the state checks, so it is raised even when
        // the call then throws.
        ProgressHelper.HasEvent((IProgressSource2)this, EventType.Initialization);
        if (this.IsBusy)
        {
            throw new AsyncTaskException("Request in progress. Task result is not available.");
        }

        if (this.IsCanceled)
        {
            throw new AsyncTaskException("Task is canceled.");
        }

        if (this.IsCompleted)
        {
            throw new AsyncTaskException("Task is already completed.");
        }

        // The flags are set before the worker thread starts, so IsBusy is true as soon as RunAsync
        // returns.
        this.isBusy = true;
        this.isCompleted = false;
        this.isCanceled = false;
        this.error = null;

        this.BeginRun(threadPriority);
    }

    /// <summary>
    /// Cancels this asynchronous operation.
    /// </summary>
    public void Cancel()
    {
        if (!this.IsBusy)
        {
            return;
        }

        // Cancellation is only requested through the monitor; the task ends when Execute notices
        // the interrupt, and IsCanceled comes from the task state.
        this.interruptMonitor.Interrupt();
    }

    /// <summary>
    /// Kills this thread and waits until it terminates. Use it only in emergency.
    /// </summary>
    public void Abort()
    {
        if (!this.IsBusy)
        {
            return;
        }

        // Thread.Abort stops the worker at an arbitrary point; the task is then completed here as
        // canceled with a termination error.
        this.thread.Abort();
        this.CompleteRun(true, new AsyncTaskException("Task was terminated. The result of the task is not available."));
    }

    /// <summary>
    /// Sets the complete callback.
    /// </summary>
    /// <param name="complete">The complete.</param>
    public void SetCompleteCallback(CompleteCallback complete)
    {
        this.completeCallback = complete;
    }
    #endregion

    #region Methods

    protected override void ReleaseManagedResources()
    {
        // A worker still running when the object is released is aborted, so no thread keeps using
        // released resources.
        if (this.thread != null && this.thread.IsAlive)
        {
            this.thread.Abort();
        }

        this.waitHandle.Close();
        base.ReleaseManagedResources();
    }

    private void BeginRun(ThreadPriority threadPriority)
    {
        this.interruptMonitor = new InterruptMonitor();
        this.waitHandle.Reset();
        // Captures the caller's synchronization context, which is later used to post the
        // completion callback back to it.
        this.asyncOperation = AsyncOperationManager.CreateOperation(null);

        this.thread = new Thread(
            delegate ()
            {
                this.state = new ExportTaskState(this.interruptMonitor, this);

                Exception exception = null;

                ProgressHelper.HasEvent((IProgressSource2)this, EventType.Processing);
                try
                {
                    this.Execute(this.state);
                }
                catch (Exception ex)
                {
                    // Any exception from Execute becomes the task's Error instead of ending the
                    // worker thread.
                    exception = ex;
                }

                this.CompleteRun(this.state.IsCanceled, exception);
            }) { Priority = threadPriority };
        this.thread.Start();
    }

    /// <summary>
    /// Can be reached both from the worker thread and from Abort; it sets the final state, signals
    /// waiters and then raises the callback.
    /// </summary>
    private void CompleteRun(bool isTaskCanceled, Exception exception)
    {
        this.isBusy = false;
        this.isCompleted = true;
        this.isCanceled = isTaskCanceled;
        this.error = exception;

        this.state = null;

        //first finalize access to this instance's readonly fields and then set the event, because the other thread may start waiting for that event
        this.waitHandle.Set();
        ProgressHelper.HasEvent((IProgressSource2)this, EventType.Finalization);

        if (this.completeCallback == null)
        {
            if (this.asyncOperation != null)
            {
                this.asyncOperation.OperationCompleted();
            }
            return;
        }

        // The canceled flag and error are bundled into one object because Post passes a single
        // state argument to the callback.
        var operationCompletedCallback = new CompletionState();
        operationCompletedCallback.SetCanceled(isTaskCanceled);
        operationCompletedCallback.SetError(exception);
        CompletionState completedCallback = operationCompletedCallback;
        if (this.asyncOperation != null)
        {
            this.asyncOperation.PostOperationCompleted(this.operationCompleted, completedCallback);
        }
        else
        {
            // Without an AsyncOperation the callback runs at once on the thread that finished the
            // task.
            this.operationCompleted(completedCallback);
        }
    }

    /// <summary>
    /// <see cref="IAsyncResult"/> related information.
    /// </summary>
    protected abstract object ComputeResult();

    /// <summary>
    /// Method will be called by <see cref="RunAsync()"/> on worker thread.
    /// Should implement worker function here.
    /// </summary>
    /// <param name="state">Async execution state readonly.</param>
    protected abstract void Execute(IAsyncTaskState state);

    #endregion

    #region progress event stuff
    /// <summary>
    /// Returns null until RunAsync has created the handler info from a non-null
    /// ProgressEventHandler.
    /// </summary>
    ProgressEventHandler IProgressSource.ProgressEventHandler
    {
        get
        {
            return this.progressEventHandlerInfo == null ? null : this.progressEventHandlerInfo.GetProgressEventHandler();
        }
    }

    ProgressEventHandlerInfo IProgressSource2.GetProgressInfo()
    {
        return this.progressEventHandlerInfo;
    }

    #endregion

    #region Completion state

    private sealed class CompletionState
    {
        private bool canceled;

        private Exception error;

        public bool GetCanceled()
        {
            return this.canceled;
        }

        public void SetCanceled(bool value)
        {
            this.canceled = value;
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

    #endregion
}
