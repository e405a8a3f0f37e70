/// <summary>
/// Runs the subclass's Execute step on its own thread and reports the end through a wait handle,
/// status flags and an optional callback. Wait(priority) throws unless the instance is idle,
/// unfaulted and not yet completed, then clears the flags. StartWorker then creates a new context
/// holder, resets the event, captures an AsyncOperation and starts RunWorker. RunWorker hands
/// Execute a SubscriptionHandler, catches any exception and calls SignalCompleted, which records
/// the outcome, sets the event and posts the callback. ReaderCursor is given Started, Running and
/// Finished commands through the IRootProvider view of the instance.
/// </summary>
internal abstract class BackgroundOperation : ZenviNor.DisposableObject, IAsyncOperation, System.IAsyncResult, System.IDisposable, IRootProvider, IContentSource
{
    /// <summary>
    /// StartWorker resets this event and SignalCompleted sets it, so it is unsignalled only between
    /// those two calls.
    /// </summary>
    private readonly System.Threading.ManualResetEvent completedEvent = new System.Threading.ManualResetEvent(initialState: true);

    /// <summary>
    /// Built once in the constructor. It reads completionCallback when it is invoked, not when it
    /// is posted, so it calls whichever callback is stored at that moment.
    /// </summary>
    private readonly System.Threading.SendOrPostCallback completionInvoker;

    /// <summary>
    /// Created anew for each run in StartWorker. SignalCompleted uses it to run the callback on the
    /// captured context, or only to end the operation when no callback is set.
    /// </summary>
    private System.ComponentModel.AsyncOperation asyncOperation;

    private CompletionCallback completionCallback;

    private bool isRunning;

    private bool isCompleted;

    private bool isFaulted;

    private System.Exception error;

    /// <summary>
    /// Recreated for each run and passed into the SubscriptionHandler that RunWorker builds.
    /// </summary>
    private AmbientContextHolder contextHolder;

    /// <summary>
    /// Holds the handler given to Execute during a run; SignalCompleted sets it back to null.
    /// </summary>
    private IModeProvider modeProvider;

    private System.Threading.Thread workerThread;

    private StateChangeNotifier notifier;

    private ElementHandler2 stateHandler;

    /// <summary>
    /// Returns the notifier's last handler. It returns null until a Wait call made while a state
    /// handler was set has created a notifier.
    /// </summary>
    ElementHandler2 IContentSource.GetState()
    {
        if (notifier == null)
        {
            return null;
        }
        return notifier.GetLastHandler();
    }

    StateChangeNotifier IRootProvider.__n8efdc00a27608decc9967129()
    {
        return notifier;
    }

    /// <summary>
    /// Returns the handler stored by SetState, which Wait subscribes to a new notifier; the
    /// explicit IContentSource.GetState reads the notifier instead.
    /// </summary>
    public ElementHandler2 GetState()
    {
        return stateHandler;
    }

    public void SetState(ElementHandler2 handler)
    {
        stateHandler = handler;
    }

    public bool IsCompleted => isCompleted;

    public System.Threading.WaitHandle AsyncWaitHandle
    {
        get
        {
            // While the worker is not running the owned event is already signalled, so waiting
            // on it never blocks.
            return completedEvent;
        }
    }

    public virtual object AsyncState => null;

    public virtual bool CompletedSynchronously => false;

    protected BackgroundOperation()
    {
        completionInvoker = delegate(object state)
        {
            CompletionArgs args = (CompletionArgs)state;
            CompletionCallback callback = completionCallback;
            if (callback != null)
            {
                callback.Invoke(this, args.GetSucceeded(), args.GetError());
            }
        };
    }

    protected abstract object GetResult();

    protected abstract void Execute(IModeProvider context);

    /// <summary>
    /// The checks run in a fixed order, and the first one reads isRunning, so a run still in
    /// progress fails there. GetResult is reached only after a completed run with no fault flag and
    /// no stored exception.
    /// </summary>
    public object GetCompletedResult()
    {
        if (IsAborted())
        {
            throw new OperationException(ResourceStrings2.GetString(-923703403));
        }
        if (!IsCompleted)
        {
            throw new OperationException(ResourceStrings2.GetString(-923703432));
        }
        if (IsFaulted())
        {
            throw new OperationException(ResourceStrings2.GetString(-923703499));
        }
        if (HasError())
        {
            throw new OperationException(ResourceStrings2.GetString(-923703527));
        }
        return GetResult();
    }

    public bool IsFaulted()
    {
        return isFaulted;
    }

    /// <summary>
    /// Gets whether or not an exception occurred while in the process of
    /// waiting.
    /// </summary>
    public bool HasError()
    {
        return GetError() != null;
    }

    /// <summary>
    /// Gets the exception that occurred while in the process of waiting.
    /// </summary>
    public System.Exception GetError()
    {
        return error;
    }

    public bool IsAborted()
    {
        return isRunning;
    }

    /// <summary>
    /// Returns as soon as the worker thread has started; block on AsyncWaitHandle to wait for the
    /// run to end.
    /// </summary>
    public void Wait()
    {
        Wait(System.Threading.ThreadPriority.Normal);
    }

    /// <summary>
    /// Execute the task.
    /// </summary>
    /// <param name="priority">
    /// Specifies the priority of the worker thread.
    /// </param>
    public void Wait(System.Threading.ThreadPriority priority)
    {
        // The notifier is replaced before the checks below, so a call that then throws still
        // leaves a new notifier subscribed to the current state handler.
        if (GetState() != null)
        {
            notifier = new StateChangeNotifier(3);
            notifier.Subscribe(GetState());
        }
        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Started);
        if (IsAborted())
        {
            throw new OperationException(ResourceStrings2.GetString(-923703403));
        }
        if (IsFaulted())
        {
            throw new OperationException(ResourceStrings2.GetString(-923698993));
        }
        if (IsCompleted)
        {
            throw new OperationException(ResourceStrings2.GetString(-923699058));
        }
        isRunning = true;
        isCompleted = false;
        isFaulted = false;
        error = null;
        StartWorker(priority);
    }

    public void Resume()
    {
        if (!IsAborted())
        {
            return;
        }
        contextHolder.Close();
    }

    public void Pause()
    {
        if (!IsAborted())
        {
            return;
        }
        workerThread.Abort();
        SignalCompleted(failed: true, new OperationException(ResourceStrings2.GetString(-923699074)));
    }

    /// <summary>
    /// The callback has to be stored before the run ends, because SignalCompleted checks for it
    /// once. Without one, it only ends the AsyncOperation.
    /// </summary>
    public void Complete(CompletionCallback callback)
    {
        completionCallback = callback;
    }

    /// <summary>
    /// Releases the managed resources used by this instance.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (workerThread != null && workerThread.IsAlive)
        {
            workerThread.Abort();
        }
        completedEvent.Close();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Starts the worker on a new thread
    /// </summary>
    private void StartWorker(System.Threading.ThreadPriority priority)
    {
        contextHolder = new AmbientContextHolder();
        // The event is reset here rather than in RunWorker, so it is already unsignalled when Wait
        // returns. A caller that blocks on it therefore waits for this run.
        completedEvent.Reset();
        // CreateOperation captures the current SynchronizationContext, so the completion callback
        // is posted back to the context of the thread that called Wait.
        asyncOperation = System.ComponentModel.AsyncOperationManager.CreateOperation(null);
        workerThread = new System.Threading.Thread(RunWorker)
        {
            Priority = priority
        };
        workerThread.Start();
    }

    /// <summary>
    /// Marks the task as completed and notifies the completion callback.
    /// </summary>
    private void SignalCompleted(bool failed, System.Exception failureException)
    {
        // Flags and the error are written before the event is set and before the callback is
        // posted.
        isRunning = false;
        isCompleted = true;
        isFaulted = failed;
        error = failureException;
        modeProvider = null;
        completedEvent.Set();
        // Finished is sent after the event is set, so waiters may resume before ReaderCursor
        // receives it.
        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Finished);
        if (completionCallback != null)
        {
            CompletionArgs args = new CompletionArgs();
            args.SetSucceeded(failed);
            args.SetError(failureException);
            if (asyncOperation != null)
            {
                // PostOperationCompleted runs the invoker through the captured context and ends
                // the operation. An AsyncOperation accepts this only once, which is why
                // StartWorker creates a new one for each run.
                asyncOperation.PostOperationCompleted(completionInvoker, args);
            }
            else
            {
                completionInvoker(args);
            }
        }
        else if (asyncOperation != null)
        {
            // Ends the AsyncOperation even without a callback, so the captured context is told the
            // operation finished.
            asyncOperation.OperationCompleted();
        }
    }

    /// <summary>
    /// Called to start the async process
    /// </summary>
    private void RunWorker()
    {
        // The handler wraps this run's context holder and is the object Execute receives.
        modeProvider = new SubscriptionHandler(contextHolder, this);
        System.Exception failureException = null;
        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Running);
        try
        {
            Execute(modeProvider);
        }
        catch (System.Exception ex)
        {
            // Any exception from Execute is kept and passed to SignalCompleted instead of escaping
            // the worker thread, where an unhandled exception would end the process.
            failureException = ex;
        }
        SignalCompleted(modeProvider.GetIsActive(), failureException);
    }

    /// <summary>
    /// Carries the two values into completionInvoker as the single state object that
    /// PostOperationCompleted accepts.
    /// </summary>
    private sealed class CompletionArgs
    {
        private bool succeeded;

        private System.Exception error;

        public bool GetSucceeded()
        {
            return succeeded;
        }

        public void SetSucceeded(bool value)
        {
            succeeded = value;
        }

        public System.Exception GetError()
        {
            return error;
        }

        public void SetError(System.Exception value)
        {
            error = value;
        }
    }
}
