/*
 * Runs work on a dedicated thread and exposes it through IAsyncResult. Start only accepts a task
 * that has never run; it resets the flags and launches Run, which calls the abstract Execute with
 * a sink tied to a cancellation object. Complete records the outcome, signals the wait handle and
 * delivers the optional Worker callback through the AsyncOperation captured at launch, so the
 * handler runs through the starting thread's synchronization context. GetResult works only after a
 * finish without cancel or error. Cancel merely signals the cancellation object, while Abort calls
 * Thread.Abort and completes the task at once.
 */
using System;

internal abstract partial class AsyncTask : DisposableBase, IAsyncWorkItem, System.IAsyncResult, System.IDisposable, IProfileSource, IProfileProvider
{
    /// <summary>
    /// Manual-reset event returned as AsyncWaitHandle: reset at launch and set by Complete, so
    /// every waiter is released together when the task finishes.
    /// </summary>
    private readonly System.Threading.ManualResetEvent completedEvent;

    /// <summary>
    /// Captures the synchronization context of the thread that called Start; used to post the
    /// completion callback or to end the operation.
    /// </summary>
    private System.ComponentModel.AsyncOperation operation;

    private void LaunchThread(System.Threading.ThreadPriority priority)
    {
        // Cancel and the sink built in Run both refer to this object; Cancel cannot reach it
        // before it exists because it returns early unless running is already true.
        this.cancellation = new ImageMetadata();
        // Reset before the thread starts so a waiter that arrives after Start blocks until
        // Complete sets it.
        this.completedEvent.Reset();

        // Null user state; the operation captures whatever synchronization context is current on
        // the thread calling Start.
        this.operation = System.ComponentModel.AsyncOperationManager.CreateOperation(null);

        // launch the thread ...
        this.thread = new System.Threading.Thread(this.Run);
        this.thread.Priority = priority;
        
        this.thread.Start();
    }

    private readonly System.Threading.SendOrPostCallback completedCallback;

    protected AsyncTask()
        : base()
    {
        this.completedEvent = new System.Threading.ManualResetEvent(true);
        this.completedCallback = new System.Threading.SendOrPostCallback(this.OnCompleted);
    }

    ExecutionOptions IProfileProvider.GetExecutionOptions()
    {
        // Null until Start creates a log, which happens only when execution options were set
        // through Trace beforehand.
        return this.log == null ? null : this.log.Options();
    }

    ProgressLog IProfileSource.GetLog()
    {
        return this.log;
    }
        
    public bool IsCompleted { get { return this.completed; } }

    /// <summary>
    ///   Gets a <c>WaitHandle</c> that is used to wait for an asynchronous operation to complete.
    /// </summary>
    public System.Threading.WaitHandle AsyncWaitHandle
    {
        get
        {
            // When not running, the owned event is already signalled, so waiting never blocks.
            return this.completedEvent;

        }
    }

    public virtual object AsyncState { get { return null; } }

    public virtual bool CompletedSynchronously { get { return false; } }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetResult()
    {
        // The order matters: a running task reports that first, a finished task reports
        // cancellation before error, and ComputeResult is reached only after a clean finish.
        if (this.IsRunning())
            throw new CodecException(StringTable.Get(2013458811));
        if (!this.IsCompleted)
            throw new CodecException(StringTable.Get(2013458764));
        if (this.IsCanceled())
            throw new CodecException(StringTable.Get(2013458715));
        if (this.HasError())
            throw new CodecException(StringTable.Get(2013458927));
        return this.ComputeResult();
    }

    /// <summary>
    /// Read back by Priority(); Start uses it only to decide whether to create a progress log, and
    /// it is unrelated to the thread priority passed to Start.
    /// </summary>
    private ExecutionOptions options;

    [System.Runtime.CompilerServices.SpecialName]
    public ExecutionOptions Priority()
    {
        return this.options;
    }
            

    [System.Runtime.CompilerServices.SpecialName]
    public void Trace(ExecutionOptions options)
    {
        this.options = options;
    }
    
    private bool running;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsRunning()
    {
        return this.running;
    }

    private bool completed;

    private bool canceled;

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsCanceled()
    {
        return this.canceled;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasError()
    {
        return this.GetError() != null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Exception GetError()
    {
        return this.error;
    }

    private System.Exception error;

    private ImageMetadata cancellation;

    public void Start()
    {
        this.Start(System.Threading.ThreadPriority.Normal);
    }

    public void Start(System.Threading.ThreadPriority priority)
    {
        // Options must be set through Trace before Start for a log to exist; the log is created
        // even when the checks below then throw.
        if (this.Priority() != null)
        {
            this.log = new ProgressLog(3);
            this.log.SetOptions(this.Priority());
        }
        // Logged before the state checks, so a rejected Start still records a Starting entry.
        RenderTracer.Log((IProfileSource)this, PolicyKind.Starting);

        if (this.IsRunning()) throw new CodecException(StringTable.Get(2013458811));
        if (this.IsCanceled()) throw new CodecException(StringTable.Get(2013458869));
        // completed is never reset after a finish, so each instance runs at most once.
        if (this.IsCompleted) throw new CodecException(StringTable.Get(2013458546));

        // The flags are set before LaunchThread, so IsRunning is already true when the worker
        // thread begins.
        this.running = true;
        this.completed = false;
        this.canceled = false;
        this.error = null;
        this.LaunchThread(priority);
    }

    public void Cancel()
    {
        // Does nothing when the task is not running, including after it has finished.
        if (!this.IsRunning())
            return;
        // Only signals the cancellation object; work stops when Execute observes it through the
        // sink, and Run then reports the canceled flag from the sink.
        this.cancellation.Cancel();
    }

    public void Abort()
    {
        if (!this.IsRunning())
            return;
        this.thread.Abort();
        // Completes immediately as canceled with an error, without waiting for Run to reach its
        // own Complete.
        this.Complete(true, new CodecException(StringTable.Get(2013458498)));
    }

    private Worker callback;

    public void SetCallback(Worker callback)
    {
        this.callback = callback;
    }

    private System.Threading.Thread thread;

    /// <summary>
    /// A still-live worker thread is aborted before the wait handle is closed.
    /// </summary>
    protected override void Release()
    {
        if (this.thread != null)
        {
            if (this.thread.IsAlive)
                this.thread.Abort();
        }
        this.completedEvent.Close();
        base.Release();
    }

    /// <summary>
    /// Carries the outcome from the completing thread to OnCompleted as the single state object a
    /// SendOrPostCallback accepts.
    /// </summary>
    private sealed class CompletionArgs
    {
        private bool succeeded;

        public bool Succeeded()
        {
            return succeeded;
        }

        public void Succeeded(bool value)
        {
            succeeded = value;
        }

        private System.Exception error;

        public System.Exception Error()
        {
            return this.error;
        }

        public void Error(System.Exception value)
        {
            this.error = value;
        }
    }

    /// <summary>
    /// Called from Run on the worker thread or from Abort on the caller's thread; the flags are
    /// written before the event is set so that waiters woken by the handle find the finished state.
    /// </summary>
    private void Complete(bool canceled, System.Exception error)
    {
        this.running = false;
        this.completed = true;
        this.canceled = canceled;
        this.error = error;
        // The sink belongs to one run and is released here.
        this.sink = null;
        this.completedEvent.Set();
        
        RenderTracer.Log((IProfileSource)this, PolicyKind.Finished);
        // Without a callback the AsyncOperation is still ended so the synchronization context is
        // not left with an outstanding operation.
        if (this.callback != null)
        {
            CompletionArgs args = new CompletionArgs();
            args.Succeeded(canceled);
            args.Error(error);
            // PostOperationCompleted queues OnCompleted on the captured context and ends the
            // operation; without an operation the callback runs inline on the completing thread.
            if (this.operation != null)
                this.operation.PostOperationCompleted(this.completedCallback, args);
            else this.completedCallback.Invoke(args);
        }
        else if (this.operation != null)
            this.operation.OperationCompleted();
    }
    
    private void Run()
    {
        // Execute reports progress and cancellation through this sink, which wraps the
        // cancellation object made at launch.
        this.sink = new WorkSink(this.cancellation, this);
        System.Exception e = null;
        RenderTracer.Log((IProfileSource)this, PolicyKind.Running);
        // Any exception from Execute is caught and stored instead of escaping the worker thread,
        // so failures surface through HasError, GetError and the callback.
        try { this.Execute(this.sink); }
        catch (System.Exception ex) { e = ex; }
        // The canceled flag comes from the sink, so Cancel has an effect only if Execute observed
        // it.
        this.Complete(this.sink.WasCanceled(), e);
    }

    protected abstract void Execute(ILayoutSink sink);
    
    private void OnCompleted(object state)
    {
        CompletionArgs args = (CompletionArgs)state;
        
        // The field is read once so a concurrent SetCallback(null) cannot clear it between the
        // check and the call.
        Worker handler = this.callback;
        if (handler != null)
            handler(this, args.Succeeded(), args.Error());
    }
    
    private ILayoutSink sink;

    private ProgressLog log;
}
