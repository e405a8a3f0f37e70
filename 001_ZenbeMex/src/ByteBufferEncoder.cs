using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Collects bytes into a buffer and passes them to the wrapped writer when finished.
/// </summary>
internal sealed class ByteBufferEncoder : BlockTransform3
{
    private readonly IStreamWriter2 writer;
    private byte[] buffer;
    private int position;

    public ByteBufferEncoder(IStreamWriter2 d)
    {
        writer = d;
    }

    /// <summary>
    /// Gets the number of buffered bytes.
    /// </summary>
    internal int GetPosition()
    {
        return position;
    }

    public override string ValueString()
    {
        return writer.Name();
    }

    public override int ValueLength()
    {
        return writer.GetInputSize();
    }

    public override int ReadInt(int d)
    {
        return writer.GetOutputSize();
    }

    public override int SkipValue(int d)
    {
        return 0;
    }

    public override void Begin(bool d, ICipherParameters e)
    {
        Reset();
        writer.Initialize(d, e);
        buffer = new byte[writer.GetInputSize() + (d ? 1 : 0)];
        position = 0;
    }

    public override byte[] WriteByte(byte d)
    {
        ArgumentChecks.daag(position >= buffer.Length, StringTable2.Lookup(-2078013480));
        buffer[position++] = d;
        return null;
    }

    public override int WriteByteWithBuffer(byte d, byte[] e, int x)
    {
        ArgumentChecks.daag(position >= buffer.Length, StringTable2.Lookup(-2078013480));
        buffer[position++] = d;
        return 0;
    }

    public override byte[] WriteBytes(byte[] d, int e, int x)
    {
        if (x < 1)
            return null;

        if (d == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2078013469));

        ArgumentChecks.daag(x > buffer.Length - position, StringTable2.Lookup(-2078013480));

        Array.Copy(d, e, buffer, position, x);
        position += x;

        return null;
    }

    public override byte[] Finish()
    {
        byte[] res = position > 0 ? writer.Process(buffer, 0, position) : BlockTransform3.cyth;
        Reset();
        return res;
    }

    public override byte[] WriteAndFinish(byte[] d, int e, int x)
    {
        WriteBytes(d, e, x);
        return Finish();
    }

    public override void Reset()
    {
        if (buffer != null)
        {
            Array.Clear(buffer, 0, buffer.Length);
            position = 0;
        }
    }
}

/// <summary>
/// A deferred result that applies its transform function to the published value
/// and runs the registered continuations once it has completed.
/// </summary>
/// <typeparam name="T">Specifies the type of the transformation input and of the result.</typeparam>
internal sealed class DeferredResult<T> : dvz<T, T>, IChainVisitor<T>, IAsyncOperation, IChainReader<T>, IChainQueue<T>, IBoxed
{
    private readonly EntryTracker<T> continuations;
    private readonly Func<T, T> transform;
    private readonly TaskSettings settings;
    private TaskCompletionSource<qio> completionSource;
    private bool completed;
    private bool continuationsScheduled;
    private ContextToken token;
    private T publishedValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeferredResult{T}"/> class.
    /// </summary>
    /// <param name="d">The transform function that is applied to the value.</param>
    public DeferredResult(Func<T, T> d) : this(d, TaskSettings.bhog)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeferredResult{T}"/> class with the given settings.
    /// </summary>
    /// <param name="d">The transform function that is applied to the value.</param>
    /// <param name="e">The task settings.</param>
    /// <exception cref="ArgumentNullException">
    /// The specified <paramref name="e"/> value is null.
    /// </exception>
    public DeferredResult(Func<T, T> d, TaskSettings e)
    {
        if (e == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883890));

        transform = d;
        settings = e.Snapshot();
        continuations = new EntryTracker<T>(this);

        CancellationToken cancellationToken = e.GetCancellation();
        if (cancellationToken.CanBeCanceled)
        {
            completionSource = new TaskCompletionSource<qio>();

            cancellationToken = e.GetCancellation();
            if (cancellationToken.IsCancellationRequested)
            {
                continuationsScheduled = completed = true;
                completionSource.SetCanceled();
            }
            else
            {
                TaskHelper.ajgn(e.GetCancellation(), completionSource.Task, state => ((DeferredResult<T>)state).Complete(), this);
            }
        }

        // Debugger support
        DiagnosticTracer md = DiagnosticTracer.dsdp;
        if (md.IsEnabled())
            md.dsdq((IAsyncOperation)this, e);
    }

    private object SyncRoot()
    {
        return continuations;
    }

    /// <summary>
    /// Runs the continuations inline when there are no exceptions, otherwise completes on a separate task.
    /// </summary>
    /// <param name="d">The exceptions to propagate.</param>
    private void ScheduleCompletion(IList<Exception> d)
    {
        if (d == null)
        {
            Task task = new Task(state => ((DeferredResult<T>)state).RunContinuations(), this, TaskHelper.ajgo(false));

            DiagnosticTracer md = DiagnosticTracer.dsdp;
            if (md.IsEnabled())
                md.dsdq((IAsyncOperation)this, task, DiagnosticTracer.rfm.OfferingOutputMessages, token.ezdr() ? 1 : 0);
            Exception edi = TaskHelper.ajgn(task, settings.GetScheduler());
            if (edi != null) // error happened in synchronous continuation
            {
                Finish(edi, true);
                return;
            }
        }
        else
        {
            Task.Factory.StartNew(state =>
            {
                var pair = (Tuple<DeferredResult<T>, IList<Exception>>)state;
                pair.Item1.CompleteWith(pair.Item2);
            }, Tuple.Create<DeferredResult<T>, IList<Exception>>(this, d), CancellationToken.None, TaskHelper.ajgo(false), TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Invokes the registered continuations and completes with any exceptions they threw.
    /// </summary>
    private void RunContinuations()
    {
        List<Exception> exceptionalContinuationsThatThrew = InvokeContinuations();
        CompleteWith(exceptionalContinuationsThatThrew);
    }

    /// <summary>
    /// Completes the completion task with the given exceptions, cancellation or success,
    /// then runs the remaining continuations.
    /// </summary>
    /// <param name="d">Exceptions to report. May be null.</param>
    private void CompleteWith(IList<Exception> d)
    {
        // Capture and clear the list of continuations to run.
        EntryTracker<T>.TrackedNode next = continuations.TakeAll();

        // Set the continuation task as appropriate
        if (d != null && d.Count > 0) GetCompletionSource().TrySetException(d);
        else
        {
            CancellationToken ct = settings.GetCancellation();
            if (ct.IsCancellationRequested)
            {
                GetCompletionSource().TrySetCanceled();
            }
            else if (Interlocked.CompareExchange(ref completionSource, TaskHelper.ajgk, null) != null)
            {
                completionSource.TrySetResult(default(qio));
            }
        }

        // Then run our own continuations
        continuations.ContinueAll(next);

        // Debugger support
        DiagnosticTracer md = DiagnosticTracer.dsdp;
        if (md.IsEnabled())
            md.dsdq((IAsyncOperation)this);
    }

    /// <summary>
    /// Sets an exception and completes the task.
    /// </summary>
    /// <param name="d">The exception.</param>
    void IAsyncOperation.Fail(Exception d)
    {
        if (d == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883845));

        Finish(d, false);
    }

    /// <summary>
    /// Completes the task without a value.
    /// </summary>
    public void Complete()
    {
        Finish(null, false);
    }

    private void Finish(Exception d, bool e)
    {
        List<Exception> exceptions;
        bool schedule = false;
        lock (SyncRoot())
        {
            if (completed && !e) return;
            completed = true;
            if (!continuationsScheduled || e)
                schedule = continuationsScheduled = true;
        }

        if (schedule)
        {
            exceptions = null;
            if (d != null)
            {
                exceptions = new List<Exception>();
                exceptions.Add(d);
            }

            ScheduleCompletion(exceptions);
        }
    }

    /// <summary>Attempts to get the result of the transformation, if it has finished execution successfully.</summary>
    /// <returns>true if a result is available; otherwise, false.</returns>
    public bool TryGetResult(Predicate<T> predicate, [MaybeNullWhen(false)] out T value)
    {
        if (token.ezdr())
        {
            if (predicate == null || predicate(publishedValue))
            {
                value = ApplyTransform(publishedValue);
                return true;
            }
        }

        value = default(T);
        return false;
    }

    /// <summary>Attempts to get the result of the transformation, if it has finished execution successfully.</summary>
    /// <returns>true if a result is available; otherwise, false.</returns>
    bool IChainQueue<T>.aoqv([NotNullWhen(true)] out IList<T> values)
    {
        T value;
        if (TryGetResult(null, out value))
        {
            values = new T[] { value };
            return true;
        }

        values = null;
        return false;
    }

    /// <summary>
    /// Registers a visitor to be notified once this result has completed.
    /// </summary>
    /// <returns>A handle to unregister the visitor.</returns>
    /// <exception cref="ArgumentNullException">
    /// One of the arguments is null.
    /// </exception>
    public IDisposable Subscribe(IChainVisitor<T> onComplete, RetryPolicy policy)
    {
        if (onComplete == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883856));

        if (policy == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883859));

        bool isValueCreated;
        lock (SyncRoot())
        {
            isValueCreated = HasValue();
            bool canBeCompleted = continuationsScheduled;
            if (!isValueCreated && !canBeCompleted)
            {
                // We're not done, so just add it to the list
                continuations.TrackEntry(ref onComplete, policy);
                return TaskHelper.ajgt<T>(SyncRoot(), continuations, onComplete);
            }
        }

        // The operation has completed, so now run the callback.
        if (isValueCreated)
        {
            bool hasTransformer = transform != null;
            onComplete.adie(token, publishedValue, this, hasTransformer);
        }

        if (policy.GetEnabled())
            TaskHelper.ajgo(GetTask(), (IAsyncOperation)onComplete);

        return pka.djre;
    }

    /// <summary>Gets a <see cref="System.Threading.Tasks.Task"/> that represents this result's completion.</summary>
    public Task GetTask()
    {
        return GetCompletionSource().Task;
    }

    /// <summary>Publishes a value, transformed through the given reader if requested.</summary>
    AddResult IChainVisitor<T>.adie(ContextToken d, T e, IChainReader<T> x, bool y)
    {
        if (!d.ezdr())
        {
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077883814));
        }

        if (x == null && y)
            throw new ArgumentException(LocalizedStrings2.LocalizedText05(), StringTable2.Lookup(-2077883817));

        bool runContinuations = false;

        lock (SyncRoot())
        {
            if (completed) return AddResult.AlreadyCompleted;

            if (y)
            {
                bool found;
                e = x.cifb(d, this, out found);
                if (!found)
                    return AddResult.NotAvailable;
            }

            token = TaskHelper.ajgh;
            publishedValue = e;
            completed = true;
            if (!continuationsScheduled) runContinuations = continuationsScheduled = true;
        }

        if (runContinuations) ScheduleCompletion(null);
        return AddResult.Added;
    }

    /// <summary>
    /// Tries to get a previously committed value for the specified token.
    /// </summary>
    T IChainReader<T>.cifb(ContextToken d, IChainVisitor<T> e, out bool x)
    {
        if (!d.ezdr())
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077883828));

        if (e == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883783));

        if (token.ezds() == d.ezds())
        {
            x = true;
            return ApplyTransform(publishedValue);
        }

        x = false;
        return default(T);
    }

    /// <summary>Checks whether the value for a given token is present.</summary>
    bool IChainReader<T>.cifc(ContextToken d, IChainVisitor<T> e)
    {
        if (!d.ezdr())
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077883786));

        if (e == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883805));

        return token.ezds() == d.ezds();
    }

    /// <summary>Passes the committed value for a given token to the visitor.</summary>
    void IChainReader<T>.cifd(ContextToken d, IChainVisitor<T> e)
    {
        if (!d.ezdr())
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077883752));

        if (e == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883755));

        if (token.ezds() != d.ezds())
            throw new InvalidOperationException(LocalizedStrings2.LocalizedText11());

        bool hasTransformer = transform != null;
        e.adie(token, publishedValue, this, hasTransformer);
    }

    /// <summary>Transforms the published value using the transform function provided.</summary>
    /// <param name="d">The published value.</param>
    /// <returns>The transformed value.</returns>
    private T ApplyTransform(T d)
    {
        if (transform == null)
            return d;
        return transform.Invoke(d);
    }

    /// <summary>Invokes the registered continuations and returns the exceptions of any that threw.</summary>
    /// <returns>
    /// A list of exceptions.  May be null.</returns>
    private List<Exception> InvokeContinuations()
    {
        List<Exception> exceptionalContinuationsThatThrew = null;

        if (HasValue())
        {
            EntryTracker<T>.TrackedNode continuationCell = continuations.GetFirst();

            // Loop through the continuation cells, invoking the callbacks.
            while (continuationCell != null)
            {
                EntryTracker<T>.TrackedNode nextCell = continuationCell.next;
                IChainVisitor<T> visitor = continuationCell.key;
                try
                {
                    bool hasTransformer = transform != null;
                    visitor.adie(token, publishedValue, this, hasTransformer);
                }
                catch (Exception exception)
                {
                    TaskHelper.ajgp<T>(exception, publishedValue, false);
                    TaskHelper.ajgn(ref exceptionalContinuationsThatThrew, exception, false);
                }

                continuationCell = nextCell;
            }
        }

        return exceptionalContinuationsThatThrew;
    }

    /// <summary>Gets the source used to signal that all continuations added thus far have completed.</summary>
    private TaskCompletionSource<qio> GetCompletionSource()
    {
        if (completionSource == null)
        {
            Interlocked.CompareExchange(ref completionSource, new TaskCompletionSource<qio>(), null);
        }

        return completionSource;
    }

    /// <summary>
    /// Gets whether a value has been published.
    /// </summary>
    private bool HasValue()
    {
        return token.ezdr();
    }

    /// <summary>
    /// Gets the published value, or the default value if none has been published.
    /// </summary>
    private T CurrentValue
    {
        get
        {
            if (!token.ezdr())
                return default(T);
            return publishedValue;
        }
    }

    public override string ToString()
    {
        return TaskHelper.ajgn((IAsyncOperation)this, settings);
    }

    /// <summary>
    /// Creates a string-based debugging representation of this instance.
    /// </summary>
    private object GetDebugView()
    {
        return string.Format(StringTable2.Lookup(-2077881162),
            TaskHelper.ajgn((IAsyncOperation)this, settings),
            HasValue(),
            CurrentValue);
    }

    object IBoxed.dehb()
    {
        return GetDebugView();
    }

    /// <summary>
    /// A debugger view of the result that does not cause it to complete.
    /// </summary>
    private sealed class StateView
    {
        private readonly DeferredResult<T> owner;

        public StateView(DeferredResult<T> d)
        {
            owner = d;
        }

        public bool IsCompleted()
        {
            return owner.GetTask().IsCompleted;
        }

        public int GetContinuationCount()
        {
            return TaskHelper.ajgn((IAsyncOperation)owner);
        }

        public bool HasValue()
        {
            return owner.HasValue();
        }

        public T GetValue()
        {
            return owner.CurrentValue;
        }

        public TaskSettings GetSettings()
        {
            return owner.settings;
        }

        public EntryTracker<T> GetContinuations()
        {
            return owner.continuations;
        }
    }
}
