/*
 * Dataflow block that joins three input targets into Tuple values. Each ValueSource2 feeds the
 * shared BatchTaskRunner, which calls OnBatchReady to build a tuple from the three current values
 * and add it to the inner BatchBlock; linking, receiving and buffering are forwarded to that inner
 * block. The output is signalled complete once all three inputs complete, and a faulted output
 * routes into Fail, which completes the inputs. Complete and Fail act on the inputs, so the output
 * finishes only after they do.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal sealed class TupleJoinBlock<T0, T1, T2> : IChainQueue<Tuple<T0, T1, T2>>, IChainReader<Tuple<T0, T1, T2>>, IAsyncOperation, IBoxed
{
    readonly BatchTaskRunner runner;
    readonly BatchBlock<Tuple<T0, T1, T2>> block;
    readonly ValueSource2<T0> first;
    readonly ValueSource2<T1> second;
    readonly ValueSource2<T2> third;
    public TupleJoinBlock():this(RenderOptions4.Default)
    {
    }

    public TupleJoinBlock(RenderOptions4 options)
    {
        if (options == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883499));

        // From here on the block works on options.Clone() rather than on the caller's instance.
        options = options.Clone();
        SourceSlot[] sources;

        Action<IChainReader<Tuple<T0, T1, T2>>, int> releaseThrottle = null;
        // The throttle release callback is supplied only when a maximum depth greater than 0 is
        // set.
        if (options.GetMaxDepth() > 0)
        {
            releaseThrottle = (owner, count) => ((TupleJoinBlock<T0, T1, T2>)owner).runner.ReleaseThrottle(count);
        }

        this.block = new BatchBlock<Tuple<T0, T1, T2>>(this, options,
            (owner) => ((TupleJoinBlock<T0, T1, T2>)owner).runner.AbortItems(),
            releaseThrottle, null);

        // The runner receives the sources array before it is filled; the three slots are assigned
        // just below, and the runner sees them through the same array reference.
        sources = new SourceSlot[3];
        this.runner = new BatchTaskRunner(this, sources,
            this.OnBatchReady,
            this.OnFault,
            options);

        sources[0] = this.first = new ValueSource2<T0>(this.runner);
        sources[1] = this.second = new ValueSource2<T1>(this.runner);
        sources[2] = this.third = new ValueSource2<T2>(this.runner);

        // Output completion is signalled only after all three input completions have finished.
        Task.Factory.ContinueWhenAll(
            new[] { this.first.GetCompletion(), this.second.GetCompletion(), this.third.GetCompletion() },
            this.OnSourcesCompleted,
            default(CancellationToken),
            TaskHelper.GetContinuationOptions(TaskContinuationOptions.None),
            TaskScheduler.Default);

        // Only a faulted output completion triggers this; its exception is routed into Fail, so
        // the inputs get completed too.
        block.GetCompletion().ContinueWith(
            (task, state) => ((IAsyncOperation)state).Fail(task.Exception),
            this,
            CancellationToken.None,
            TaskHelper.GetContinuationOptions(TaskContinuationOptions.None)
            | TaskContinuationOptions.OnlyOnFaulted,
            TaskScheduler.Default);

        // Registers the options' cancellation against the output completion, with AbortItems on
        // the runner as the callback.
        TaskHelper.RegisterCancellation(options.GetCancellation(), block.GetCompletion(),
            (state) => ((TupleJoinBlock<T0, T1, T2>)state).runner.AbortItems(),
            this);

        DiagnosticTracer tracer = DiagnosticTracer.Log;
        if (tracer.IsEnabled())
        {
            tracer.TraceBlockCreated(this, options);
        }
    }

    public IDisposable LinkTo(IChainVisitor<Tuple<T0, T1, T2>> target, RetryPolicy policy)
    {
        return this.block.LinkTo(target, policy);
    }

    public bool TryReceive(Predicate<Tuple<T0, T1, T2>> filter, out Tuple<T0, T1, T2> item)
    {
        return this.block.TryReceive(filter, out item);
    }

    public bool TryReceiveAll(out IList<Tuple<T0, T1, T2>> items)
    {
        return this.block.TryReceiveAll(out items);
    }

    public int GetCount()
    {
        return this.block.GetCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Task GetTask()
    {
        return this.block.GetCompletion();
    }

    /// <summary>
    /// Completes each input without an exception; the output then completes through
    /// OnSourcesCompleted once all three are done.
    /// </summary>
    public void Complete()
    {
        this.first.Complete(null, false, false);
        this.second.Complete(null, false, false);
        this.third.Complete(null, false, false);
    }

    /// <summary>
    /// A null exception throws. The error handler runs under the runner's lock and only while input
    /// is not already stopping, so a fault after stopping began is not reported; the inputs are
    /// completed either way.
    /// </summary>
    void IAsyncOperation.Fail(Exception exception)
    {
        if (exception == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077883518));

        lock (this.runner.SyncRoot())
        {
            if (!this.runner.isStopping)
                this.runner.errorHandler.Invoke(exception);
        }

        Complete();
    }

    public IChainVisitor<T0> GetFirst()
    {
        return this.first;
    }

    public IChainVisitor<T1> GetSecond()
    {
        return this.second;
    }

    public IChainVisitor<T2> GetThird()
    {
        return this.third;
    }

    /// <summary>
    /// Reservation and consumption are forwarded to the inner block, which holds the buffered
    /// tuples.
    /// </summary>
    Tuple<T0, T1, T2> IChainReader<Tuple<T0, T1, T2>>.ConsumeMessage(ContextToken token, IChainVisitor<Tuple<T0, T1, T2>> target, out bool consumed)
    {
        return this.block.ConsumeMessage(token, target, out consumed);
    }
    bool IChainReader<Tuple<T0, T1, T2>>.ReserveMessage(ContextToken token, IChainVisitor<Tuple<T0, T1, T2>> target)
    {
        return this.block.ReserveMessage(token, target);
    }
    void IChainReader<Tuple<T0, T1, T2>>.ReleaseReservation(ContextToken token, IChainVisitor<Tuple<T0, T1, T2>> target)
    {
        this.block.ReleaseReservation(token, target);
    }

    int GetInputCount()
    {
        return this.block.GetCore().GetInputCount();
    }

    public override string ToString()
    {
        return TaskHelper.GetBlockName(this, this.block.GetOptions());
    }

    object GetDebuggerDisplayContent()
    {
        return string.Format(StringTable2.Lookup(-2077883457), TaskHelper.GetBlockName(this, this.block.GetOptions()), GetInputCount());
    }

    object IBoxed.GetDebuggerDisplay()
    {
        return GetDebuggerDisplayContent();
    }

    /// <summary>
    /// Tuple items follow input order: first, second, third.
    /// </summary>
    void OnBatchReady()
    {
        this.block
            .AddItem(Tuple.Create(this.first.GetValue(), this.second.GetValue(), this.third.GetValue()));
    }

    /// <summary>
    /// isCancelled is written with Volatile.Write before the output faults, so other threads
    /// reading it see the flag.
    /// </summary>
    void OnFault(Exception exception)
    {
        Volatile.Write(ref this.runner.isCancelled, true);

        this.block.Fault(exception);
    }

    /// <summary>
    /// The task array is ignored; the block only needs to know that all three inputs are done.
    /// </summary>
    void OnSourcesCompleted(Task[] tasks)
    {
        this.block.SignalComplete();
    }

    /// <summary>
    /// Debugger view that exposes the block's buffer, runner state, inputs and output.
    /// </summary>
    sealed class DebugView
    {
        readonly TupleJoinBlock<T0, T1, T2> owner;
        readonly BatchBlock<Tuple<T0, T1, T2>>.CoreCursor core;

        public DebugView(TupleJoinBlock<T0, T1, T2> block)
        {
            this.owner = block;
            this.core = this.owner.block.GetCore();
        }

        public IEnumerable<Tuple<T0, T1, T2>> GetItems()
        {
            return this.core.GetItems();
        }

        /// <summary>
        /// Reports the runner's completed count as the sequence id.
        /// </summary>
        public long GetSequenceId()
        {
            return this.owner.runner.completedCount;
        }

        public Task GetInputTask()
        {
            return this.owner.runner.currentTask;
        }

        public Task GetCompletionTask()
        {
            return this.core.GetCompletion();
        }

        public RenderOptions4 GetOptions()
        {
            return (RenderOptions4)this.core.GetOptions();
        }

        public bool IsInputFinished()
        {
            return this.owner.runner.isStopping;
        }

        public bool IsDone()
        {
            return core.IsDone();
        }

        public int GetOwnerId()
        {
            return TaskHelper.GetBlockId(this.owner);
        }

        public IChainVisitor<T0> GetFirstSource()
        {
            return this.owner.first;
        }

        public IChainVisitor<T1> GetSecondSource()
        {
            return this.owner.second;
        }

        public IChainVisitor<T2> GetThirdSource()
        {
            return this.owner.third;
        }

        public EntryTracker<Tuple<T0, T1, T2>> GetBuffer()
        {
            return this.core.GetBuffer();
        }

        public IChainVisitor<Tuple<T0, T1, T2>> GetOutput()
        {
            return this.core.GetOutput();
        }
    }
}
