/*
 * Runs the completion handler for a group of taw items on tasks whenever the items can all be
 * taken, with currentTask holding the processing task and a new one started only while it is null.
 * StartIfNeeded starts a task only when none is assigned, cancellation is not requested and
 * HasCapacity allows it. The task's finally block clears currentTask under the items lock, tries
 * to start again and then calls ScheduleContinuation. The items array doubles as the lock object,
 * and an optional enk throttle counts handled completions in bccc, which ReleaseThrottle lowers
 * again.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Dispatches a group of items to a completion handler on tasks.
/// </summary>

internal sealed partial class BatchTaskRunner
{
    internal readonly IAsyncOperation owner;
    internal readonly taw[] items;
    internal readonly Action<Exception> errorHandler;
    internal readonly Action completedHandler;
    internal readonly RenderOptions4 options;
    /// <summary>
    /// Null when GetMaxDepth() is zero or negative. In that case ReleaseThrottle does nothing and
    /// HasCapacity uses its simpler per-item check.
    /// </summary>
    internal readonly enk throttle;
    internal bool isStopping;
    internal Task currentTask;
    internal bool isCancelled;
    internal long completedCount;
    private bool isRetiring;

    internal BatchTaskRunner(
        IAsyncOperation owner,
        taw[] items,
        Action completedHandler,
        Action<Exception> errorHandler,
        RenderOptions4 options)
    {
        this.owner = owner;
        this.items = items;
        this.completedHandler = completedHandler;
        this.errorHandler = errorHandler;
        this.options = options;
        if (options.GetMaxDepth() > 0)
        {
            this.throttle = new enk(options.GetMaxDepth());
        }
    }

    /// <summary>
    /// Returns the items array itself, so every lock in this class serializes on that array.
    /// </summary>
    internal object SyncRoot()
    {
        return this.items;
    }

    internal void AbortItems()
    {
        foreach (taw item in this.items)
        {
            item.aaby(null, true, false);
        }
    }

    /// <summary>
    /// Returns true if every item reports completion.
    /// </summary>
    internal bool AllCompleted()
    {
        foreach (taw reader in this.items)
        {
            if (!reader.aabq())
            {
                return false;
            }
        }

        return true;
    }

    private bool HasCapacity()
    {
        // Without a throttle, each item must either report aabq() or, while the runner is not
        // stopping, be aabr() and not aabp(). An empty items array yields true.
        if (this.throttle == null)
        {
            foreach (taw reader in this.items)
            {
                if (!reader.aabq())
                {
                    if (this.isStopping || reader.aabp() || !reader.aabr())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        else
        {
            bool dispatchingLimitReached = this.throttle.bccd();
            bool allReadersAccepted = true;
            bool anyReaderAccepted = false;
            foreach (taw reader in this.items)
            {
                bool allocationPending = !this.isStopping && !reader.aabp() && reader.aabr();

                // In enabled mode one pending item is enough when the limit flag is set or that
                // item is not aabt(), and this returns before the remaining items are examined.
                if (this.options.GetEnabled() && allocationPending && (dispatchingLimitReached || !reader.aabt()))
                {
                    return true;
                }

                bool readerAccepted = reader.aabq();

                allReadersAccepted &= (readerAccepted || allocationPending);

                if (readerAccepted)
                {
                    anyReaderAccepted = true;
                }
            }

            // Otherwise every item must be accepted or pending, and at least one must be accepted
            // unless the limit flag is set. For example, two pending items with none accepted give
            // false while the flag is clear.
            return allReadersAccepted && (anyReaderAccepted || dispatchingLimitReached);
        }
    }

    /// <summary>
    /// Checks capacity under the lock, then reserves outside it in two passes: aabu() on every
    /// item, then aabv(), each stopping at the first failure. Any failure calls aaby() on all
    /// items, including those the passes never reached.
    /// </summary>
    private bool TryReserveAll()
    {
        lock (this.SyncRoot())
        {
            if (!this.HasCapacity())
            {
                return false;
            }
        }

        bool reserved = true;
        foreach (taw item in this.items)
        {
            if (!item.aabu())
            {
                reserved = false;
                break;
            }
        }

        if (reserved)
        {
            foreach (taw item in this.items)
            {
                if (!item.aabv())
                {
                    reserved = false;
                    break;
                }
            }
        }

        if (!reserved)
        {
            foreach (taw item in this.items)
            {
                item.aaby();
            }
        }

        return reserved;
    }

    private bool AnyProgressed()
    {
        bool progressed = false;
        foreach (taw item in this.items)
        {
            // Uses |= rather than a short-circuit, so aabw() runs on every item each time.
            progressed |= item.aabw();
        }

        return progressed;
    }

    private bool IsCancellationRequested()
    {
        return this.options.GetCancellation().IsCancellationRequested || this.isCancelled;
    }

    internal bool ShouldStart()
    {
        return this.currentTask == null && !this.IsCancellationRequested() && this.HasCapacity();
    }

    internal void StartIfNeeded(bool allowInlining)
    {
        if (this.ShouldStart())
        {
            this.StartTask(allowInlining);
        }
    }

    /// <summary>
    /// Launches a new task to process the items.
    /// </summary>
    private void StartTask(bool allowInlining)
    {
        // Both delegates are created once and kept in static fields of DelegateCache, and the
        // runner itself is passed as the task state.
        this.currentTask = new Task(DelegateCache.RunDelegate ?? (DelegateCache.RunDelegate = new Action<object>(DelegateCache.Instance.euvb)), (object)this, bgd.ajgo(allowInlining));

        rfk log = rfk.dsdp;
        if (log.IsEnabled())
        {
            log.dsdq(this.owner, this.currentTask, rfk.rfm.ProcessingInputMessages,
                this.items.Max(DelegateCache.CountSelector ?? (DelegateCache.CountSelector = new Func<taw, int>(DelegateCache.Instance.euvb))));
        }

        // A non-null result means scheduling failed: the error is reported, currentTask is cleared
        // so a later StartIfNeeded can try again, and retirement is reconsidered.
        Exception scheduleFailed = bgd.ajgn(this.currentTask, this.options.GetScheduler());
        if (scheduleFailed != null)
        {
            this.errorHandler(scheduleFailed);
            this.currentTask = null;
            this.ScheduleContinuation();
        }
    }

    internal void ScheduleContinuation()
    {
        if (!this.isRetiring)
        {
            // Retirement must wait when the runner is stopping with unfinished items, or when any
            // item is aabp() but not aabq().
            bool waitForTask = this.isStopping && !this.AllCompleted();
            if (!waitForTask)
            {
                foreach (taw r in this.items)
                {
                    if (r.aabp() && !r.aabq())
                    {
                        waitForTask = true;
                        break;
                    }
                }
            }

            // done is true while a task is still assigned, and then nothing is queued here; Run's
            // finally block calls this method again after clearing currentTask.
            bool done = this.currentTask != null;
            if (!done && (waitForTask || this.IsCancellationRequested()))
            {
                // isRetiring is never cleared in this class, so once this branch runs, later calls
                // return at the first check.
                this.isRetiring = true;
                this.isStopping = true;
                Task.Factory.StartNew(DelegateCache.ScheduleDelegate ?? (DelegateCache.ScheduleDelegate = new Action<object>(DelegateCache.Instance.euvc)), (object)this, CancellationToken.None, bgd.ajgo(false), TaskScheduler.Default);
            }
        }
    }

    private void Run()
    {
        try
        {
            int executed = 0;
            bool expectMoreMessages;
            int messagesInBatchLimit = this.options.GetEffectiveMaxConcurrency();
            do
            {
                // When options are not enabled, each iteration must reserve every item; when
                // enabled, any item reporting progress through aabw() keeps the loop going, up to
                // GetEffectiveMaxConcurrency() iterations.
                expectMoreMessages = !this.options.GetEnabled() ? this.TryReserveAll() : this.AnyProgressed();

                if (expectMoreMessages)
                {
                    lock (this.SyncRoot())
                    {
                        // The completion handler runs under the items lock and only when every
                        // item reports aabq(); the throttle count grows here only in non-enabled
                        // mode.
                        if (this.AllCompleted())
                        {
                            this.completedHandler();
                            this.completedCount++;
                            if (!this.options.GetEnabled() && this.throttle != null)
                            {
                                this.throttle.bccc++;
                            }
                        }
                    }
                }

                executed++;
            } while (expectMoreMessages && executed < messagesInBatchLimit);
        }
        catch (Exception e)
        {
            // Any exception from the loop, including one from the completion handler, is passed to
            // the first item, so the runner needs at least one item.
            this.items[0].aaby(e, true, true);
        }
        finally
        {
            lock (this.SyncRoot())
            {
                this.currentTask = null;
                this.StartIfNeeded(true);
                this.ScheduleContinuation();
            }
        }
    }

    /// <summary>
    /// Lowers the throttle count by the number handled, then, under the lock, tries to start a task
    /// and reconsiders retirement.
    /// </summary>
    internal void ReleaseThrottle(int handled)
    {
        if (this.throttle != null)
        {
            lock (this.SyncRoot())
            {
                this.throttle.bccc -= handled;
                this.StartIfNeeded(false);
                this.ScheduleContinuation();
            }
        }
    }

    private object Describe()
    {
        IBoxed src = this.owner as IBoxed;
        return string.Format(StringTable2.Lookup(-2077881019), src != null ? src.dehb() : this.owner);
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        public static readonly DelegateCache Instance = new DelegateCache();
        public static Action<object> RunDelegate;
        public static Func<taw, int> CountSelector;
        public static Action<object> ScheduleDelegate;

        public DelegateCache()
        {
        }
    }
}
