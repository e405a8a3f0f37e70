/*
 * Runs each input item through a synchronous or asynchronous transform and hands the results to an
 * output buffer, from which linked targets read, reserve and consume. Inputs arrive through
 * OfferMessage into a WorkQueue, which calls ProcessItem or ProcessItemAsync. Results go straight
 * to the output, or pass through a ReorderBuffer when parallel execution with ordering is set;
 * that buffer is keyed by the long in each item pair. Completion is chained: when the queue's task
 * ends the output is completed, carrying the queue's exception if the task faulted, and a faulted
 * output or a cancelled token faults the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

internal sealed class MemoCache<TInput, TOutput> : WrapperBase<TInput, TOutput>, IEntryKey<TInput>, IAsyncCompletion, IEntryStore<TOutput>, IFilterableList<TOutput>, IDescribable
{
    private readonly WorkQueue<TInput> _queue;
    /// <summary>
    /// Null unless the options allow parallel execution and require ordered output; its presence
    /// decides which output path both process methods take.
    /// </summary>
    private readonly ReorderBuffer<TOutput> _reorderBuffer;
    private readonly OutputBuffer<TOutput> _output;

    // Synchronous transform
    public MemoCache(Func<TInput, TOutput> transform)
        : this(transform, null, QueueOptions.Default)
    {
    }

    public MemoCache(Func<TInput, TOutput> transform, QueueOptions options)
        : this(transform, null, options)
    {
    }

    // Asynchronous transform
    public MemoCache(Func<TInput, Task<TOutput>> transform)
        : this(null, transform, QueueOptions.Default)
    {
    }

    public MemoCache(Func<TInput, Task<TOutput>> transform, QueueOptions options)
        : this(null, transform, options)
    {
    }

    /// <summary>
    /// Each public constructor passes exactly one transform, and whichever one is non-null fixes
    /// the processing mode of the queue.
    /// </summary>
    private MemoCache(Func<TInput, TOutput> syncTransform, Func<TInput, Task<TOutput>> asyncTransform, QueueOptions options)
    {
        if (syncTransform == null && asyncTransform == null)
        {
            throw new ArgumentNullException(StringTable.Get(1247080756));
        }

        if (options == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246173394));
        }

        // Every later read of the options uses the value Normalize returns.
        options = options.Normalize();

        Action<IEntryStore<TOutput>, int> onItemsRemoved = null;
        // With a bounded capacity above zero, each removal from the output lowers the queue's
        // pending count by the number of items removed; otherwise no callback is passed.
        if (options.GetBoundedCapacity() > 0)
        {
            onItemsRemoved = (owner, count) => ((MemoCache<TInput, TOutput>)owner)._queue.AdjustPending(-count);
        }

        // The fault callback given to the output faults the queue without an exception of its own.
        _output = new OutputBuffer<TOutput>(this, options, owner => ((MemoCache<TInput, TOutput>)owner)._queue.Fault(null, true, false, false, false), onItemsRemoved, null);

        if (options.SupportsParallelExecution() && options.EnsureOrdered())
        {
            _reorderBuffer = new ReorderBuffer<TOutput>(this, (owner, item) => ((MemoCache<TInput, TOutput>)owner)._output.AddMessage(item));
        }

        if (syncTransform != null)
        {
            _queue = new WorkQueue<TInput>(this, item => ProcessItem(syncTransform, item), _reorderBuffer, options, ProcessingMode.Synchronous);
        }
        else
        {
            _queue = new WorkQueue<TInput>(this, item => ProcessItemAsync(asyncTransform, item), _reorderBuffer, options, ProcessingMode.Asynchronous);
        }

        // However the queue's task ends, the output is completed; a faulted task first hands its
        // exception to the output.
        _queue.GetTask().ContinueWith((task, state) =>
        {
            OutputBuffer<TOutput> output = (OutputBuffer<TOutput>)state;
            if (task.IsFaulted)
            {
                output.AddException(task.Exception);
            }
            output.Complete();
        }, _output, CancellationToken.None, AsyncHelper.GetContinuationOptions(TaskContinuationOptions.None), TaskScheduler.Default);

        // Runs only when the output completes faulted, and faults the queue with the output's
        // exception through IAsyncCompletion.Fault.
        _output.GetCompletion().ContinueWith((task, state) =>
        {
            IAsyncCompletion block = (MemoCache<TInput, TOutput>)state;
            block.Fault(task.Exception);
        }, this, CancellationToken.None, AsyncHelper.GetContinuationOptions(TaskContinuationOptions.None) | TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);

        // Cancelling the token from the options faults the queue with no exception and the same
        // flags as the output's fault callback.
        AsyncHelper.RegisterCancellation(options.GetCancellationToken(), Completion, state => ((WorkQueue<TInput>)state).Fault(null, true, false, false, false), _queue);

        CacheTrace trace = CacheTrace.Log;
        if (trace.IsEnabled())
        {
            trace.BlockCreated(this, options);
        }
    }

    private object GetOutputLock()
    {
        return _output;
    }

    /// <summary>
    /// The sequence number in item.Value is used only by the reorder buffer. Exceptions other than
    /// cooperative cancellation are rethrown after the finally block runs, and a cancelled item is
    /// dropped without faulting.
    /// </summary>
    private void ProcessItem(Func<TInput, TOutput> transform, KeyValuePair<TInput, long> item)
    {
        TOutput result = default(TOutput);
        bool succeeded = false;

        try
        {
            result = transform(item.Key);
            succeeded = true;
        }
        catch (Exception ex)
        {
            if (!AsyncHelper.IsCooperativeCancellation(ex))
            {
                throw;
            }
        }
        finally
        {
            // A failed or cancelled item produces no output, so it gives back its pending count
            // here.
            if (!succeeded)
            {
                _queue.AdjustPending(-1);
            }

            if (_reorderBuffer == null)
            {
                if (succeeded)
                {
                    // With a maximum parallelism of 1 only one item runs at a time, so the lock is
                    // skipped; with 2 or more, items could add to the output concurrently.
                    if (_queue.GetOptions().GetMaxParallelism() == 1)
                    {
                        _output.AddMessage(result);
                    }
                    else
                    {
                        lock (GetOutputLock())
                        {
                            _output.AddMessage(result);
                        }
                    }
                }
            }
            else
            {
                // Called on failure as well, with succeeded false, so the reorder buffer learns
                // that this sequence number yields no result.
                _reorderBuffer.AddItem(item.Value, result, succeeded);
            }
        }
    }

    /// <summary>
    /// A synchronous throw or a null task is handled here; otherwise the continuation hands the
    /// finished task to OnItemTaskCompleted.
    /// </summary>
    private void ProcessItemAsync(Func<TInput, Task<TOutput>> transform, KeyValuePair<TInput, long> item)
    {
        Task<TOutput> task = null;
        Exception error = null;

        try
        {
            task = transform(item.Key);
        }
        catch (Exception ex)
        {
            error = ex;
        }

        if (task == null)
        {
            // Cooperative cancellation is not treated as an error; any other exception gets the
            // input value attached and faults the queue.
            if (error != null && !AsyncHelper.IsCooperativeCancellation(error))
            {
                AsyncHelper.AttachMessageValue(error, item.Key, false);
                _queue.Fault(error, true, true, false, false);
            }

            if (_reorderBuffer != null)
            {
                // Tells the reorder buffer that this sequence number will have no result.
                _reorderBuffer.SkipItem(item.Value);
            }

            _queue.ReleaseBy(-1);
            return;
        }

        task.ContinueWith((completed, state) =>
        {
            Tuple<MemoCache<TInput, TOutput>, KeyValuePair<TInput, long>> pair = (Tuple<MemoCache<TInput, TOutput>, KeyValuePair<TInput, long>>)state;
            pair.Item1.OnItemTaskCompleted(completed, pair.Item2);
        }, Tuple.Create(this, item), CancellationToken.None, AsyncHelper.GetContinuationOptions(TaskContinuationOptions.ExecuteSynchronously), TaskScheduler.Default);
    }

    /// <summary>
    /// A cancelled task matches neither case, so it counts as unsuccessful without faulting the
    /// queue.
    /// </summary>
    private void OnItemTaskCompleted(Task<TOutput> task, KeyValuePair<TInput, long> item)
    {
        // Read before the task's outcome is handled; it decides below whether an unsuccessful item
        // gives back its pending count.
        bool hasPendingChunks = _queue.HasPendingChunks();
        bool succeeded = false;
        TOutput result = default(TOutput);

        switch (task.Status)
        {
            case TaskStatus.RanToCompletion:
                result = task.Result;
                succeeded = true;
                break;
            case TaskStatus.Faulted:
                AggregateException error = task.Exception;
                AsyncHelper.AttachMessageValue(error, item.Key, true);
                _queue.Fault(error, true, true, true, false);
                break;
        }

        if (!succeeded && hasPendingChunks)
        {
            _queue.AdjustPending(-1);
        }

        if (_reorderBuffer == null)
        {
            if (succeeded)
            {
                if (_queue.GetOptions().GetMaxParallelism() == 1)
                {
                    _output.AddMessage(result);
                }
                else
                {
                    lock (GetOutputLock())
                    {
                        _output.AddMessage(result);
                    }
                }
            }
        }
        else
        {
            _reorderBuffer.AddItem(item.Value, result, succeeded);
        }

        // Called last, after the result has reached the output or the reorder buffer.
        _queue.ReleaseOne();
    }

    public void Invalidate()
    {
        // Unlike IAsyncCompletion.Fault, this passes no exception and sets every flag to false.
        _queue.Fault(null, false, false, false, false);
    }

    void IAsyncCompletion.Fault(Exception error)
    {
        if (error == null)
        {
            throw new ArgumentNullException(StringTable.Get(1246173391));
        }

        _queue.Fault(error, true, false, false, false);
    }

    public IDisposable Subscribe(IEntryKey<TOutput> target, CacheOptions options)
    {
        return _output.Subscribe(target, options);
    }

    public bool TryFind2(Predicate<TOutput> filter, [MaybeNullWhen(false)] out TOutput item)
    {
        return _output.TryFind(filter, out item);
    }

    public bool TryGetList([NotNullWhen(true)] out IList<TOutput> items)
    {
        return _output.TryGetList(out items);
    }

    /// <summary>
    /// Completes when the output completes, which the constructor ties to the end of the queue's
    /// task.
    /// </summary>
    public Task Completion
    {
        get
        {
            return _output.GetCompletion();
        }
    }

    /// <summary>
    /// Counts what the queue holds, while ValueCount counts the output.
    /// </summary>
    public int LoadingCount()
    {
        return _queue.GetCount();
    }

    public int ValueCount()
    {
        return _output.GetOutputCount();
    }

    MessageStatus IEntryKey<TInput>.OfferMessage(MessageHeader header, TInput value, IEntryStore<TInput> source, bool consumeToAccept)
    {
        return _queue.TryAdd(header, value, source, consumeToAccept);
    }

    TOutput IEntryStore<TOutput>.ConsumeMessage(MessageHeader header, IEntryKey<TOutput> target, out bool consumed)
    {
        return _output.ConsumeMessage(header, target, out consumed);
    }

    bool IEntryStore<TOutput>.ReserveMessage(MessageHeader header, IEntryKey<TOutput> target)
    {
        return _output.ReserveMessage(header, target);
    }

    void IEntryStore<TOutput>.ReleaseReservation(MessageHeader header, IEntryKey<TOutput> target)
    {
        _output.ReleaseReservation(header, target);
    }

    private int GetInputCount()
    {
        return _queue.GetMonitor().GetBufferCount();
    }

    private int GetBufferedOutputCount()
    {
        return _output.GetView().GetOutputCount();
    }

    public override string ToString()
    {
        return AsyncHelper.GetDisplayName(this, _output.GetOptions());
    }

    private object GetDisplayContent()
    {
        // Formats the display name with the input count from the queue monitor and the number of
        // buffered outputs.
        return string.Format(StringTable.Get(1246173380), AsyncHelper.GetDisplayName(this, _output.GetOptions()), GetInputCount(), GetBufferedOutputCount());
    }

    object IDescribable.Describe()
    {
        return GetDisplayContent();
    }

    /// <summary>
    /// Debugger view that reads the queue and output views captured when it is created.
    /// </summary>
    private sealed class DebugView
    {
        private readonly MemoCache<TInput, TOutput> _cache;
        private readonly WorkQueue<TInput>.QueueView _queueView;
        private readonly OutputBuffer<TOutput>.OutputView _outputView;

        public DebugView(MemoCache<TInput, TOutput> cache)
        {
            _cache = cache;
            _queueView = cache._queue.GetMonitor();
            _outputView = cache._output.GetView();
        }

        public IEnumerable<TInput> Keys()
        {
            return _queueView.GetItems();
        }

        public OrderedMap<IEntryStore<TInput>, MessageHeader> KeyEntries()
        {
            return _queueView.GetPendingChunks();
        }

        public IEnumerable<TOutput> Values()
        {
            return _outputView.GetValues();
        }

        public int KeyTally()
        {
            return _queueView.GetActiveCount();
        }

        public Task PendingTask()
        {
            return _outputView.GetProcessingTask();
        }

        public QueueOptions Comparer()
        {
            return _queueView.GetQueueOptions();
        }

        /// <summary>
        /// Reports whether the queue view is marked complete.
        /// </summary>
        public bool IsFull()
        {
            return _queueView.IsMarkedComplete();
        }

        /// <summary>
        /// Reports whether the output view has completed.
        /// </summary>
        public bool IsEmpty()
        {
            return _outputView.IsCompleted();
        }

        public int ObjectId()
        {
            return AsyncHelper.GetBlockId(_cache);
        }

        public EntryCache<TOutput> ValueBuffer()
        {
            return _outputView.GetTargets();
        }

        public IEntryKey<TOutput> ValueSink()
        {
            return _outputView.GetReservingTarget();
        }
    }
}
