/*
 * Runs queued items through a processing delegate on TPL tasks, keeping the number of non-modal
 * executors below cein(). Every counter, flag and the optional pending-chunk state changes under a
 * lock on the item container. TryAdd either enqueues an item with a sequence id or, while pending
 * chunks are busy, parks its post-processor. Executors drain items and parked post-processors in
 * RunExecutor, and each one that ends may spawn a successor. Fault, cancellation or completion
 * with an empty queue lead to Release, which runs Finish once after the last executor ends,
 * settling the Task from GetTask.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Parallel queue of <typeparamref name="T0"/> items processed through user delegate.
/// </summary>
/// <typeparam name="T0">The type of the queued items.</typeparam>
internal sealed class WorkQueue<T0>
{
    /// <summary>
    /// A ceil() of 1 selects the ffz container, and only then does RunExecutor try its waiting
    /// dequeue. pendingChunks exists only when emtx() is not -1; while it is null every
    /// post-processor path is skipped.
    /// </summary>
    internal WorkQueue(IEntryKey<T0> source, Action<KeyValuePair<T0, long>> robot, udg onProcessed, jbd parameters, fe flags)
    {
        itemSource = source;
        itemProcessor = robot;
        processedNotifier = onProcessed;
        queueOptions = parameters;
        queueFlags = flags;

        items = queueOptions.ceil() != 1
            ? (ipw<KeyValuePair<T0, long>>)new ConcurrentWorkQueue<KeyValuePair<T0, long>>()
            : (ipw<KeyValuePair<T0, long>>)new ffz<KeyValuePair<T0, long>>();

        if (queueOptions.emtx() != -1) pendingChunks = new cju<T0>(queueOptions.emtx());
    }

    #region Internal members

    /// <summary>
    /// The item container doubles as the monitor object, so GetCountSafe and every lock here share
    /// it.
    /// </summary>
    private object GetLock()
    {
        return items;
    }

    /// <summary>
    /// Records e unless the queue already completed; forceExc records it anyway. noException is
    /// used when SpawnExecutor counted an executor that never ran, so its counts are given back
    /// here. isCompleted then makes TryAdd return ReceiverCompleted.
    /// </summary>
    internal void Fault(Exception e, bool clearQueue, bool forceExc, bool throwE, bool noException)
    {
        lock (GetLock())
        {
            if (e != null && (!isCompleted || forceExc)) AsyncHelper.cfuk(ref exceptions, e, throwE);

            // With user script some items might be added even after completed.
            if (clearQueue) while (items.bibh(out KeyValuePair<T0, long> _)) { }

            if (noException)
            {
                activeExecutors--;

                if (HonoursModality()) modalExecutors--;
            }

            isCompleted = true;
            ReleaseIfDone(); // Cancel requested and waiting handle if needed.
        }
    }

    /// <summary>
    /// With no pending chunks, or with them idle (aqer 0, faez() true, nothing parked), the item is
    /// queued. When canGeneratePending is set, postProcessor.arnl produces the item first, and
    /// Dispatched means it produced none. While chunks are busy, a given postProcessor is parked
    /// for executors to pull later. Without one, Recurring is returned and nothing is stored.
    /// </summary>
    internal rcx TryAdd(qcw context, T0 item, IEntryStore<T0> postProcessor, bool canGeneratePending)
    {
        if (!context.dofi())
        {
            throw new ArgumentException(ErrorMessages.ejcm(), StringTable.cgza(1246173513));
        }

        if (postProcessor == null && canGeneratePending)
        {
            throw new ArgumentException(ErrorMessages.ejcl(), StringTable.cgza(1246173510));
        }

        lock (GetLock())
        {
            if (isCompleted)
            {
                ReleaseIfDone(); // Cancel requested and waiting handle if needed.

                return rcx.ReceiverCompleted; // Do not add after marked complete.
            }

            if (this.pendingChunks == null || (this.pendingChunks.aqer == 0 && this.pendingChunks.faez() && this.pendingChunks.aqeq.GetCount() == 0))
            {
                if (canGeneratePending)
                {
                    bool hasPending;
                    item = postProcessor.arnl(context, this.itemSource, out hasPending);

                    if (!hasPending) return rcx.Dispatched;
                }

                // Each queued item takes the next id, and the transaction count faey stays raised
                // until a negative adjustment arrives through ReleaseBy or AdjustPending.
                long id = sequence.cobb++;
                if (this.pendingChunks != null) this.pendingChunks.faey++; // Local transaction 'began'

                this.items.bibf(new KeyValuePair<T0, long>(item, id));

                this.TrySpawnExecutor(false);
                return rcx.Queued;
            }

            if (postProcessor != null)
            {
                this.pendingChunks.aqeq.Add(postProcessor, context);

                this.TrySpawnExecutor(false);
                return rcx.RequeueWithPost;
            }

            return rcx.Recurring;
        }
    }

    /// <summary>
    /// Gets the task that completes when this queue is finished.
    /// </summary>
    internal Task GetTask()
    {
        return this.completion.Task;
    }

    /// <summary>
    /// Gets approximate queue count.
    /// </summary>
    internal int GetCount()
    {
        return this.items.GetCountSafe(this.GetLock());
    }

    /// <summary>
    /// Notifies that an executor has completed.
    /// </summary>
    internal void ReleaseOne()
    {
        this.ReleaseBy(0);
    }

    /// <summary>
    /// Notifies that an executor has completed.
    /// </summary>
    internal void ReleaseBy(int queueAdjustment)
    {
        // Lowers activeExecutors without going below zero and applies queueAdjustment to faey,
        // then may start a replacement executor and checks for release.
        lock (this.GetLock())
        {
            if (this.activeExecutors > 0) this.activeExecutors--;
            if (this.pendingChunks != null && queueAdjustment != 0) this.pendingChunks.faey += queueAdjustment; // Local transaction 'ended'

            this.TrySpawnExecutor(true);
            this.ReleaseIfDone(); // Cancel requested and waiting handle if needed.
        }
    }

    private bool HonoursModality()
    {
        return (queueFlags & fe.HonourModality) != 0;
    }

    /// <summary>
    /// Modal executors are not counted against the limit. Example: cein() 4, 5 active and 2 modal
    /// give 3 &lt; 4, so there is capacity.
    /// </summary>
    private bool HasReaderCapacity()
    {
        return activeExecutors - this.modalExecutors < queueOptions.cein();
    }

    /// <summary>
    /// Determines whether the queue has the capacity to produce an executor.
    /// </summary>
    private bool CanSpawnExecutor()
    {
        // With modality on, modal executors are capped by cein() as well.
        return this.HonoursModality() ? HasReaderCapacity() && modalExecutors < queueOptions.cein() : HasReaderCapacity();
    }

    /// <summary>
    /// Spawns an executor if feasible. Lock guarded.
    /// </summary>
    private void TrySpawnExecutor(bool isFinished)
    {
        if (this.CanSpawnExecutor())
        {
            this.SpawnExecutor(isFinished);
        }
    }

    /// <summary> Creates an executor and puts it onto TPL. </summary>
    private void SpawnExecutor(bool isFinished)
    {
        // Should spawn task only if there is 1) something to process OR 2) pending chunks are available.
        bool requireTask =
            !this.items.bibo() ||
            (!this.isCompleted && this.pendingChunks != null && this.pendingChunks.faez() && this.pendingChunks.aqeq.GetCount() > 0);

        // Counters rise before the task starts, so later checks under the lock already count it; a
        // cancelled queue spawns nothing.
        if (requireTask && !this.IsCancelled())
        {
            this.activeExecutors++;
            if (HonoursModality()) this.modalExecutors++;

            // The queue is passed as task state instead of captured, and cful(isFinished) supplies
            // the creation options.
            var task = new Task(x => ((WorkQueue<T0>)x).RunExecutor(), this, AsyncHelper.cful(isFinished));

            var provider = CacheTrace.elne;
            if (provider.IsEnabled()) provider.elnf((IAsyncCompletion)itemSource, task, CacheTrace.utz.ProcessingInputMessages, this.items.bibq() + (this.pendingChunks != null ? this.pendingChunks.aqeq.GetCount() : 0));

            // When cfuk returns an exception for the task, OnSpawnFailed runs on the default
            // scheduler and calls Fault with noException true, undoing the counts taken above.
            var e = AsyncHelper.cfuk(task, this.queueOptions.emtt());

            if (e != null)
            {
                Task.Factory.StartNew(this.OnSpawnFailed, e, CancellationToken.None, AsyncHelper.cful(false), TaskScheduler.Default);
            }
        }
    }

    /// <summary>
    /// Queue executor.
    /// </summary>
    private void RunExecutor()
    {
        var item = new KeyValuePair<T0, long>();

        try
        {
            var flag = HonoursModality();

            // When faex is above 1, each pass first pulls one item from a parked post-processor
            // into items and spawns another executor, spreading parked work across executors.
            bool isListCullingRequired = pendingChunks != null && pendingChunks.faex > 1;

            int i = 0, j = 0;
            int maxMessagesPerTask = queueOptions.emtw();
            // At most emtw() items per task; afterwards the finally block may spawn a successor.
            while (i < maxMessagesPerTask && !IsCancelled())
            {
                if (isListCullingRequired && TryTakePending(true, out KeyValuePair<T0, long> stale))
                {
                    lock (this.GetLock())
                    {
                        pendingChunks.aqer--;
                        items.bibf(stale);

                        TrySpawnExecutor(false);
                    }
                }

                if (flag)
                {
                    // On the modal path, TryDequeueProtected checks reader capacity for every
                    // item.
                    if (!TryDequeueProtected(out item)) break;
                }
                else
                {
                    if (!TryDequeue(out item))
                    {
                        // A miss ends the executor with the concurrent container, or after two or
                        // more direct dequeues since the last wait. Example: two hits in a row
                        // bring j to 2, so the next miss breaks instead of waiting.
                        if (queueOptions.ceil() != 1 || j > 1) break;
                        // After a failed wait, the next 1000 misses that reach here end the
                        // executor at once instead of waiting again.
                        if (waitCooldown > 0) { waitCooldown--; break; }

                        j = 0;
                        // j restarts so an item obtained through the callback counts as the first
                        // since this wait.
                        if (!AsyncHelper.cfuk<WorkQueue<T0>, KeyValuePair<T0, long>>(tryDequeueCallback, this, out item))
                        {
                            waitCooldown = 1000;
                            break;
                        }
                    }
                }

                i++; j++; // Increment execution iterator and processed messages counter.
                itemProcessor(item);
            }
        }
        catch (Exception e)
        {
            // The failing item's key goes to cfum, then Fault empties the queue and records e even
            // if the queue had already completed.
            AsyncHelper.cfum(e, item.Key, false);

            Fault(e, true, true, false, false);
        }
        finally // Release executor.
        {
            // Every exit returns this executor's counts and lets remaining work get a new
            // executor.
            lock (this.GetLock())
            {
                activeExecutors--;
                if (HonoursModality()) modalExecutors--;

                TrySpawnExecutor(true);
                ReleaseIfDone(); // Cancel requested and waiting handle if needed.
            }
        }
    }

    #region Sample list handling members

    /// <summary>
    /// Dequeues the next item while protecting the reader. Lock guarded.
    /// </summary>
    private bool TryDequeueProtected(out KeyValuePair<T0, long> d)
    {
        bool h;

        // The reader slot is reserved under the lock, but the dequeue runs outside it. On a miss
        // or an exception ReleaseOne gives the slot back; on success the count stays raised.
        // ReleaseOne and ReleaseBy are the internal members that lower it.
        lock (this.GetLock())
        {
            h = this.HasReaderCapacity();
            if (h) this.activeExecutors++; // Flag off and protect the reader.
        }

        d = new KeyValuePair<T0, long>();

        if (h)
        {
            bool g = false;
            try
            {
                g = this.TryDequeue(out d);
            }
            catch
            {
                this.ReleaseOne(); // In case of exception we must clean up the lock.
                throw;
            }

            if (!g) this.ReleaseOne();

            return g;
        }

        return false;
    }

    /// <summary>
    /// Dequeues next item.
    /// </summary>
    private bool TryDequeue(out KeyValuePair<T0, long> sample)
    {
        // Queued items are taken before parked post-processors.
        if (this.items.bibh(out sample)) return true;

        if (pendingChunks != null && TryTakePending(false, out sample)) return true;

        sample = new KeyValuePair<T0, long>();

        return false;
    }

    /// <summary>
    /// Extracts next item from the pending post processors.
    /// </summary>
    private bool TryTakePending(bool acquiringCaller, out KeyValuePair<T0, long> sample)
    {
        // The first parked post-processor taken reserves one sequence id and one faey count,
        // reused for every later one in this call. arnl runs outside the lock; a post-processor
        // that yields nothing is dropped and the next one is tried. Callers with acquiringCaller
        // set skip the items queue, and aqer counts the item they hold.
        bool acq = false;
        long seq = -1;

        while (true)
        {
            KeyValuePair<IEntryStore<T0>, qcw> kvp;

            lock (this.GetLock())
            {
                // The break still reports the reserved id and undoes the transaction below.
                if (this.isCompleted) break; // Cancel requested while waiting for lock entry.
                if (!acquiringCaller && this.items.bibh(out sample)) return true;

                if (!this.pendingChunks.faez() || !this.pendingChunks.aqeq.Dequeue(out kvp))
                {
                    // Nothing left to pull: the transaction is closed here, so AdjustPending below
                    // is skipped.
                    if (acq)
                    {
                        acq = false;
                        this.pendingChunks.faey--; // Local transaction 'ended'
                    }

                    break;
                }

                if (!acq)
                {
                    acq = true;
                    seq = this.sequence.cobb++;
                    this.pendingChunks.faey++; // Local transaction 'began'

                    if (acquiringCaller) this.pendingChunks.aqer++;
                }
            }

            var item = kvp.Key.arnl(kvp.Value, this.itemSource, out bool hasPending);
            if (hasPending)
            {
                sample = new KeyValuePair<T0, long>(item, seq);
                return true;
            }

            if (acquiringCaller) this.pendingChunks.aqer--;
        }

        // An id reserved without producing an item is still reported to processedNotifier.
        if (this.processedNotifier != null && seq != -1) this.processedNotifier.dzns(seq);

        if (acq) this.AdjustPending(-1);

        sample = new KeyValuePair<T0, long>();
        return false;
    }
    
    #endregion

    private bool IsCancelled()
    {
        // Exceptions are read with Volatile.Read because executors call this outside the lock; any
        // recorded exception counts as cancellation.
        return this.queueOptions.emtu().IsCancellationRequested || Volatile.Read(ref this.exceptions) != null;
    }

    #region Completion related members

    private void ReleaseIfDone()
    {
        // Release is tried once the queue is completed and empty, or on cancellation; Release
        // still waits until no executor is active.
        bool isTimeToRelease = this.isCompleted && this.items.bibo();
        if (isTimeToRelease || this.IsCancelled())
        {
            this.Release();
        }
    }

    private void Release()
    {
        bool release;
        release = this.activeExecutors == 0;

        // isReleased makes Finish run once; isCompleted is set so later TryAdd calls are refused.
        if (release && !this.isReleased)
        {
            this.isReleased = true;
            this.isCompleted = true; // Stop this queue to prevent the stray messages from entering.

            // Finish runs as its own task, outside the lock every caller of Release holds.
            Task.Factory.StartNew(x => ((WorkQueue<T0>)x).Finish(), this, CancellationToken.None, AsyncHelper.cful(false), TaskScheduler.Default);
        }
    }

    private void Finish()
    {
        if (this.pendingChunks != null)
        {
            // Parked post-processors are handed to cfur, which may add to exceptions.
            AsyncHelper.cfur<T0>(this.itemSource, this.pendingChunks.aqeq, ref this.exceptions);
        }

        while (this.items.bibh(out KeyValuePair<T0, long> _)) { }

        // Recorded exceptions are set on the task first; otherwise a cancelled token cancels it,
        // else it completes with default(lxi).
        if (Volatile.Read(ref this.exceptions) != null)
        {
            this.completion.TrySetException(Volatile.Read(ref this.exceptions));
        }
        else
        {
            var token = this.queueOptions.emtu();
            if (token.IsCancellationRequested)
            {
                this.completion.TrySetCanceled();
            }
            else
            {
                this.completion.TrySetResult(default(lxi));
            }
        }

        if ((this.queueFlags & fe.KeepAlive) != 0)
        {
            var provider = CacheTrace.elne;
            if (provider.IsEnabled()) provider.elnf((IAsyncCompletion)this.itemSource);
        }
    }

    #endregion

    #region Local transaction

    internal bool HasPendingChunks()
    {
        return this.pendingChunks != null;
    }

    /// <summary>
    /// Changes faey under the lock and rechecks spawning and release; does nothing without
    /// pendingChunks.
    /// </summary>
    internal void AdjustPending(int d)
    {
        if (this.pendingChunks != null)
        {
            lock (this.GetLock())
            {
                this.pendingChunks.faey += d; // Update "tran count".
                this.TrySpawnExecutor(false);
                this.ReleaseIfDone(); // Cancel requested and waiting handle if needed.
            }
        }
    }

    #endregion

    private object GetDescription()
    {
        var describable = this.itemSource as IDescribable;
        // Uses cqtt() when the source is IDescribable, otherwise the source object itself.
        return string.Format(StringTable.cgza(1246177074), describable != null ? (object)describable.cqtt() : this.itemSource);
    }

    #endregion

    internal jbd GetOptions()
    {
        return this.queueOptions;
    }

    internal WorkQueue<T0>.QueueView GetMonitor()
    {
        return new WorkQueue<T0>.QueueView(this);
    }

    private void OnSpawnFailed(object d)
    {
        // Unwinds a spawn that cfuk rejected: clears the queue, records the exception and returns
        // the counts SpawnExecutor took.
        Fault((Exception)d, true, true, false, true);
    }

    private static readonly AsyncHelper.jhd<WorkQueue<T0>, KeyValuePair<T0, long>> tryDequeueCallback =
        (WorkQueue<T0> queue, out KeyValuePair<T0, long> item) => queue.TryDequeue(out item);

    private readonly IEntryKey<T0> itemSource;
    private readonly ipw<KeyValuePair<T0, long>> items;
    private readonly jbd queueOptions;
    private readonly Action<KeyValuePair<T0, long>> itemProcessor;
    private readonly fe queueFlags;
    private readonly cju<T0> pendingChunks;
    private readonly udg processedNotifier;
    /// <summary>
    /// Added to through AsyncHelper under the lock and read with Volatile.Read elsewhere; non-null
    /// stops new executors through IsCancelled.
    /// </summary>
    private List<Exception> exceptions;
    private bool isCompleted;
    private int activeExecutors;
    private int modalExecutors;
    /// <summary>
    /// Source of item ids; cobb is post-incremented under the lock.
    /// </summary>
    private lgr sequence;
    private bool isReleased;
    /// <summary>
    /// Touched only by RunExecutor's waiting path.
    /// </summary>
    private int waitCooldown;
    private readonly TaskCompletionSource<lxi> completion = new TaskCompletionSource<lxi>();

    #region Querying, listing

    /// <summary>
    /// Wraps the queue to access information for time of the check.
    /// </summary>
    internal sealed class QueueView
    {
        /// <summary>
        /// The view reads the owner's fields without taking its lock, so each value reflects only
        /// the moment it is read.
        /// </summary>
        private readonly WorkQueue<T0> owner;

        internal QueueView(WorkQueue<T0> item)
        {
            this.owner = item;
        }

        /// <summary>
        /// Gets number of items in the queue.
        /// </summary>
        /// <returns>Number of items in the queue.</returns>
        internal int GetBufferCount()
        {
            return this.owner.items.bibq();
        }

        /// <summary>
        /// Gets items in the queue.
        /// </summary>
        /// <returns>Items in the queue.</returns>
        internal IEnumerable<T0> GetItems()
        {
            // ToList copies the keys so callers never enumerate the live container.
            var keys = from x in this.owner.items select x.Key;
            return keys.ToList();
        }

        /// <summary>
        /// Gets list of post processors waiting on the queue.
        /// </summary>
        /// <returns>Post processors.</returns>
        internal OrderedMap<IEntryStore<T0>, qcw> GetPendingChunks()
        {
            return this.owner.pendingChunks == null ? null : this.owner.pendingChunks.aqeq;
        }

        /// <summary>
        /// Gets the number of active executors that are not modal.
        /// </summary>
        internal int GetActiveCount()
        {
            // The same non-modal count that HasReaderCapacity compares with cein().
            return this.owner.activeExecutors - this.owner.modalExecutors;
        }

        internal jbd GetQueueOptions()
        {
            return this.owner.queueOptions;
        }

        internal bool IsMarkedComplete()
        {
            return this.owner.isCompleted;
        }

        internal bool IsTaskCompleted()
        {
            return this.owner.GetTask().IsCompleted;
        }
    }

    #endregion
}
