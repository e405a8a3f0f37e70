/*
 * Runs a subclass's Execute on a new dedicated thread and exposes the run through
 * IAsyncResult-style state. RunAsync checks the flags, resets them and calls StartThread.
 * StartThread makes a fresh interrupt monitor, resets the wait handle, captures an AsyncOperation
 * on the calling thread and starts Run. Run builds the task state, calls Execute, catches any
 * exception and passes it to Complete. Complete sets the final flags, signals the handle and
 * delivers the completion callback through the captured operation. Progress reports from Execute
 * travel the same way through ReportProgress.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Aspose.PSD;
using Aspose.PSD.AsyncTask;
using Aspose.PSD.Multithreading;

internal abstract class AsyncWorkItem : DisposableObject, IAsyncTask, IAsyncResult, IDisposable
{
    /// <summary>
    /// Reset in StartThread and set in Complete, so waiters block only while a run is in progress.
    /// </summary>
    private readonly ManualResetEvent waitHandle;
    /// <summary>
    /// Both posters are created once in the constructor, so every post reuses the same delegate
    /// instance.
    /// </summary>
    private readonly SendOrPostCallback completeCallbackPoster;
    private readonly SendOrPostCallback progressCallbackPoster;
    /// <summary>
    /// Created in StartThread on the thread that calls RunAsync; callbacks posted through it run on
    /// that thread's synchronization context.
    /// </summary>
    private AsyncOperation asyncOperation;
    private ProgressCallback progressCallback;
    private CompleteCallback completeCallback;
    private bool isBusy;
    private bool isCompleted;
    private bool isCanceled;
    private Exception error;
    /// <summary>
    /// A new monitor is made for each start; Cancel interrupts it, and Execute reaches it through
    /// the task state.
    /// </summary>
    private InterruptMonitor interruptMonitor;
    /// <summary>
    /// Assigned on the worker thread in Run and set back to null in Complete.
    /// </summary>
    private IAsyncTaskState taskState;
    private Thread workerThread;

    /// <summary>
    /// Called only from Result, after the busy, completed, canceled and faulted checks have passed.
    /// </summary>
    protected abstract object ComputeResult();

    protected abstract void Execute(IAsyncTaskState state);

    protected AsyncWorkItem()
    {
        waitHandle = new ManualResetEvent(true);
        completeCallbackPoster = new SendOrPostCallback(OnCompletePosted);
        progressCallbackPoster = new SendOrPostCallback(OnProgressPosted);
    }

    public bool IsCompleted
    {
        get { return isCompleted; }
    }

    public WaitHandle AsyncWaitHandle
    {
        get
        {
            // When idle the owned event is already signalled, so waiting never blocks.
            return waitHandle;
        }
    }

    public virtual object AsyncState
    {
        get { return null; }
    }

    public virtual bool CompletedSynchronously
    {
        get { return false; }
    }

    /// <summary>
    /// The checks run in a fixed order, so a run that was canceled with an error reports the
    /// canceled message rather than the faulted one.
    /// </summary>
    public object Result
    {
        get
        {
            if (IsBusy)
            {
                throw new AsyncTaskException(StringTable.DecodeString(2109574155));
            }
            if (!IsCompleted)
            {
                throw new AsyncTaskException(StringTable.DecodeString(2109574228));
            }
            if (IsCanceled)
            {
                throw new AsyncTaskException(StringTable.DecodeString(2109574251));
            }
            if (IsFaulted)
            {
                throw new AsyncTaskException(StringTable.DecodeString(2109572023));
            }
            return ComputeResult();
        }
    }

    public AsyncTaskProgress Progress
    {
        get
        {
            // Read once into a local because Complete can null the field from the worker thread
            // between the check and the read.
            IAsyncTaskState state = taskState;
            if (state == null)
            {
                return null;
            }
            return state.Progress;
        }
    }

    public bool IsCanceled
    {
        get { return isCanceled; }
    }

    public bool IsFaulted
    {
        get { return Error != null; }
    }

    public Exception Error
    {
        get { return error; }
    }

    public bool IsBusy
    {
        get { return isBusy; }
    }

    public void RunAsync()
    {
        RunAsync(ThreadPriority.Normal);
    }

    /// <summary>
    /// Each instance runs at most once: a second call throws, whether the first run is still busy,
    /// was canceled or has completed.
    /// </summary>
    public void RunAsync(ThreadPriority priority)
    {
        if (IsBusy)
        {
            throw new AsyncTaskException(StringTable.DecodeString(2109574155));
        }
        if (IsCanceled)
        {
            throw new AsyncTaskException(StringTable.DecodeString(2109572061));
        }
        if (IsCompleted)
        {
            throw new AsyncTaskException(StringTable.DecodeString(2109571842));
        }
        isBusy = true;
        isCompleted = false;
        isCanceled = false;
        error = null;
        StartThread(priority);
    }

    /// <summary>
    /// Cancelling is cooperative: it only interrupts the monitor, and the run stops early only if
    /// Execute checks it.
    /// </summary>
    public void Cancel()
    {
        if (!IsBusy)
        {
            return;
        }
        interruptMonitor.Interrupt();
    }

    public void Abort()
    {
        if (!IsBusy)
        {
            return;
        }
        // After the thread abort, Complete runs on the caller's thread with canceled set and an
        // error, so IsFaulted is also true.
        workerThread.Abort();
        Complete(true, new AsyncTaskException(StringTable.DecodeString(2109571922)));
    }

    public void SetProgressCallback(ProgressCallback callback)
    {
        progressCallback = callback;
    }

    public void SetCompleteCallback(CompleteCallback callback)
    {
        completeCallback = callback;
    }

    protected override void ReleaseManagedResources()
    {
        if (workerThread != null && workerThread.IsAlive)
        {
            // A worker still running at disposal is aborted before the wait handle is closed.
            workerThread.Abort();
        }
        waitHandle.Close();
        base.ReleaseManagedResources();
    }

    private void StartThread(ThreadPriority priority)
    {
        interruptMonitor = new InterruptMonitor();
        // Reset before the thread starts so a waiter cannot see the signal left over from the idle
        // state.
        waitHandle.Reset();
        asyncOperation = AsyncOperationManager.CreateOperation(null);
        Thread thread = new Thread(new ThreadStart(Run));
        thread.Priority = priority;
        workerThread = thread;
        workerThread.Start();
    }

    private void ReportProgress(int progress)
    {
        ProgressCallback callback = progressCallback;
        if (callback == null)
        {
            return;
        }
        if (asyncOperation != null)
        {
            // Post is asynchronous; the boxed value reaches OnProgressPosted later on the captured
            // context.
            asyncOperation.Post(progressCallbackPoster, progress);
            return;
        }
        progressCallbackPoster(progress);
    }

    private void Complete(bool canceled, Exception exception)
    {
        // The flags change before the handle is set, so a thread woken by the handle sees the
        // final state.
        isBusy = false;
        isCompleted = true;
        isCanceled = canceled;
        error = exception;
        taskState = null;
        waitHandle.Set();
        if (completeCallback == null)
        {
            if (asyncOperation != null)
            {
                // Without a callback the operation is still ended, so the captured context is told
                // the work is finished.
                asyncOperation.OperationCompleted();
            }
            return;
        }
        CompletionArgs args = new CompletionArgs();
        args.SetCanceled(canceled);
        args.SetError(exception);
        if (asyncOperation != null)
        {
            asyncOperation.PostOperationCompleted(completeCallbackPoster, args);
            return;
        }
        completeCallbackPoster(args);
    }

    private void Run()
    {
        // The state is built on the worker thread, so Progress can return null for a short time
        // after RunAsync returns.
        taskState = new AsyncTaskState(interruptMonitor, new ProgressCallback(ReportProgress));
        Exception exception = null;
        try
        {
            Execute(taskState);
        }
        catch (Exception ex)
        {
            exception = ex;
        }
        // The canceled flag comes from the task state, not from whether Cancel was called; a run
        // can end both canceled and faulted.
        Complete(taskState.IsCanceled, exception);
    }

    private void OnCompletePosted(object state)
    {
        CompletionArgs args = (CompletionArgs)state;
        // Reads the field when the post is delivered, so a callback changed after posting is the
        // one invoked.
        CompleteCallback callback = completeCallback;
        if (callback != null)
        {
            callback(this, args.IsCanceled(), args.GetError());
        }
    }

    private void OnProgressPosted(object state)
    {
        ProgressCallback callback = progressCallback;
        if (callback != null)
        {
            callback((int)state);
        }
    }

    /// <summary>
    /// Carries the canceled flag and the error together, because a posted callback takes a single
    /// object.
    /// </summary>
    private sealed class CompletionArgs
    {
        private bool canceled;
        private Exception error;

        public CompletionArgs()
        {
        }

        public bool IsCanceled()
        {
            return canceled;
        }

        public void SetCanceled(bool value)
        {
            canceled = value;
        }

        public Exception GetError()
        {
            return error;
        }

        public void SetError(Exception value)
        {
            error = value;
        }
    }
}
