/*
 * Serves as one input in a group of TaskHolder inputs that share a SubjectState, and takes items
 * that sources offer through Subscribe. An offer is accepted at once, remembered with its source
 * for later, or declined. When the options flag is on, accepted items go into a queue. When it is
 * off, at most one item is held, obtained by a reserve (TryAcquire) and then a consume
 * (CompleteAcquired). Shared state is changed under the lock object from state.dfkp().
 * UpdateCompletion marks this input done once state.dfkn plus its buffered count reaches the
 * effective limit, and it sets the group's dfkk once every input in the group is done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ChannelSourceBlock<T> : TaskHolder, ISubscription<T>, IAsyncOperation, IValueProducer
{
    private readonly SubjectState state;
    /// <summary>
    /// Created only when the flag is on and null otherwise, so code that reads it must be in queued
    /// mode or check for null.
    /// </summary>
    private readonly Queue<T> items;
    /// <summary>
    /// Created when the flag is off or emtx() is positive. It holds the postponed sources, the
    /// current reservation and the single held item.
    /// </summary>
    private readonly PendingState pending;
    private bool completed;
    /// <summary>
    /// Completed only by Abort; GetCompletion throws, so callers wait on GetCompletionTask.
    /// </summary>
    private readonly TaskCompletionSource<ResultValue> completion = new TaskCompletionSource<ResultValue>();

    internal ChannelSourceBlock(SubjectState state)
    {
        ExportOptions3 options = state.dfki;
        this.state = state;
        if (!options.IsFlagEnabled() || options.emtx() > 0)
        {
            pending = new PendingState();
        }
        if (options.IsFlagEnabled())
        {
            items = new Queue<T>();
        }
    }

    internal T Take()
    {
        if (state.dfki.IsFlagEnabled())
        {
            return items.Dequeue();
        }
        // Non-queued mode: returns the held item and clears the slot, so HasItem reports false
        // until the next CompleteAcquired.
        T result = pending.Held.Value;
        pending.Held = new KeyValuePair<bool, T>(false, default(T));
        return result;
    }

    internal override bool IsCompleted()
    {
        return completed;
    }

    internal override bool HasItem()
    {
        if (state.dfki.IsFlagEnabled())
        {
            return items.Count > 0;
        }
        return pending.Held.Key;
    }

    internal override bool HasPendingWork()
    {
        // pending can be null in queued mode when emtx() is not positive, hence the null test.
        return pending != null && pending.Pending.ayjm() > 0;
    }

    internal override int ItemCount()
    {
        if (state.dfki.IsFlagEnabled())
        {
            return items.Count;
        }
        return pending.Pending.ayjm();
    }

    /// <summary>
    /// True when no other input in state.dfkf holds more items than this one, and ties count as
    /// leading: with 3 items here and 2 and 3 elsewhere it is true, and with a 4 elsewhere it is
    /// false. It reads items directly, so it assumes queued mode.
    /// </summary>
    internal override bool IsLeading()
    {
        int count = items.Count;
        foreach (TaskHolder item in state.dfkf)
        {
            if (!object.ReferenceEquals(item, this) && item.ItemCount() > count)
            {
                return false;
            }
        }
        return true;
    }

    internal override bool TryAcquire()
    {
        // Only the pop of a postponed source runs under the lock, and TryTake on the source runs
        // outside it. On success the source and context are kept in pending.Current for
        // CompleteAcquired or Propagate. The method returns false once no postponed source is
        // left.
        KeyValuePair<IAsyncQueue<T>, ISubscriptionContext> next;
        lock (state.dfkp())
        {
            if (!pending.Pending.ayjk(out next))
            {
                return false;
            }
        }
        while (true)
        {
            if (next.Key.TryTake(next.Value, this))
            {
                pending.Current = next;
                return true;
            }
            lock (state.dfkp())
            {
                if (!pending.Pending.ayjk(out next))
                {
                    break;
                }
            }
        }
        return false;
    }

    internal override bool CompleteAcquired()
    {
        bool flag;
        // Consumes the item reserved by TryAcquire. The reservation is cleared whether or not the
        // take succeeds.
        T val = pending.Current.Key.Take(pending.Current.Value, this, out flag);
        pending.Current = default(KeyValuePair<IAsyncQueue<T>, ISubscriptionContext>);
        // A reserved item that cannot be taken is reported to the state as an error, and this
        // input is aborted.
        if (!flag)
        {
            state.dfkg(new InvalidOperationException(tzl.ejcq()));
            Abort();
            return false;
        }
        lock (state.dfkp())
        {
            pending.Held = new KeyValuePair<bool, T>(true, val);
            UpdateCompletion();
        }
        return true;
    }

    /// <summary>
    /// Moves postponed items into the queue one successful take per call, and a failed take loops
    /// on to the next source. It returns false when this input or the group is done, when nothing
    /// is postponed, or when this input leads while state.dfkj.faez() is false.
    /// </summary>
    internal override bool TryPostNext()
    {
        while (true)
        {
            bool flag;
            KeyValuePair<IAsyncQueue<T>, ISubscriptionContext> next;
            lock (state.dfkp())
            {
                flag = IsLeading();
                bool flag2 = state.dfkj.faez() || !flag;
                if (completed || state.dfkk || !flag2 || !pending.Pending.ayjk(out next))
                {
                    return false;
                }
            }
            T val = next.Key.Take(next.Value, this, out var success);
            if (success)
            {
                lock (state.dfkp())
                {
                    // As in Subscribe, only a leading input raises the shared faey counter.
                    if (flag)
                    {
                        state.dfkj.faey++;
                    }
                    items.Enqueue(val);
                    UpdateCompletion();
                    return true;
                }
            }
        }
    }

    private void UpdateCompletion()
    {
        // The buffered count is the queue length in queued mode, or 0 or 1 for the held slot
        // otherwise. With dfkn 2, count 1 and an effective limit of 3, 3 >= 3 holds and this input
        // completes.
        int count = ((!state.dfki.IsFlagEnabled()) ? (pending.Held.Key ? 1 : 0) : items.Count);
        if (state.dfkn + count >= state.dfki.GetEffectiveLimit())
        {
            completed = true;
            bool flag = true;
            foreach (TaskHolder item in state.dfkf)
            {
                if (!item.IsCompleted())
                {
                    flag = false;
                    break;
                }
            }
            // dfkk is set only when every input in state.dfkf reports completed. After that,
            // Subscribe declines every offer permanently.
            if (flag)
            {
                state.dfkk = true;
            }
        }
    }

    internal override void Propagate()
    {
        // Hands a reserved but unconsumed item back to its source through Put, and the finally
        // block clears the reservation even if Put throws.
        if (pending != null && pending.Current.Key != null)
        {
            try
            {
                pending.Current.Key.Put(pending.Current.Value, this);
            }
            finally
            {
                ClearPending();
            }
        }
    }

    internal override void ClearPending()
    {
        pending.Current = default(KeyValuePair<IAsyncQueue<T>, ISubscriptionContext>);
    }

    internal override void Abort()
    {
        // Marks this input done and drops queued items under the lock. Postponed sources are then
        // handed to AsyncHelpers.ProcessQueue outside it, and each error it gathers is reported to
        // the state.
        lock (state.dfkp())
        {
            completed = true;
            if (items != null)
            {
                items.Clear();
            }
        }
        List<Exception> errors = null;
        if (pending != null)
        {
            AsyncHelpers.ProcessQueue(this, pending.Pending, ref errors);
        }
        if (errors != null)
        {
            for (int i = 0; i < errors.Count; i++)
            {
                state.dfkg(errors[i]);
            }
        }
        // TrySetResult does nothing on a task that is already complete, so repeated Abort calls
        // are harmless here.
        completion.TrySetResult(default(ResultValue));
    }

    rcx ISubscription<T>.Subscribe(ISubscriptionContext context, T item, IAsyncQueue<T> source, bool consumeToAccept)
    {
        // The context must pass dofi(), and consumeToAccept needs a source to take the item from.
        if (!context.dofi())
        {
            throw new ArgumentException(tzl.ejcm(), StringTable.cgza(1246173701));
        }
        if (source == null & consumeToAccept)
        {
            throw new ArgumentException(tzl.ejcl(), StringTable.cgza(1246173682));
        }
        lock (state.dfkp())
        {
            if (completed || state.dfkk)
            {
                state.dfky();
                return rcx.DecliningPermanently;
            }
            // Immediate acceptance needs queued mode and either no dfkj or all three of these:
            // dfkj.faez() true or this input not leading, nothing already postponed, and dfkl
            // null.
            if (state.dfki.IsFlagEnabled() && (state.dfkj == null || ((state.dfkj.faez() || !IsLeading()) && pending.Pending.ayjm() == 0 && state.dfkl == null)))
            {
                if (consumeToAccept)
                {
                    // An offer that must be consumed is fetched with source.Take, and a failed
                    // take answers NotAvailable without enqueuing anything.
                    item = source.Take(context, this, out var consumed);
                    if (!consumed)
                    {
                        return rcx.NotAvailable;
                    }
                }
                if (state.dfkj != null && IsLeading())
                {
                    state.dfkj.faey++;
                }
                items.Enqueue(item);
                UpdateCompletion();
                if (state.dfkr())
                {
                    state.dfkh();
                    state.dfkn++;
                }
                state.dfky();
                return rcx.Accepted;
            }
            // When the item cannot be accepted now, a known source is remembered for TryPostNext
            // or TryAcquire. An offer without a source can only be declined.
            if (source != null)
            {
                pending.Pending.ayjj(source, context);
                state.dfkp(false);
                return rcx.Postponed;
            }
            return rcx.Declined;
        }
    }

    internal override void FaultWith(Exception exception, bool dropItems, bool releaseReserved)
    {
        // The exception is recorded only while this input and the group are still running, unless
        // releaseReserved forces it. dropItems clears the queue only in queued mode.
        bool flag = state.dfki.IsFlagEnabled();
        lock (state.dfkp())
        {
            if (exception != null && ((!completed && !state.dfkk) || releaseReserved))
            {
                state.dfkg(exception);
            }
            if (dropItems & flag)
            {
                items.Clear();
            }
        }
        // In non-queued mode, releaseReserved makes every input in the group give back its
        // reservation. A failure is recorded as an error and the loop goes on to the next input.
        if (releaseReserved && !flag)
        {
            foreach (TaskHolder item in state.dfkf)
            {
                try
                {
                    item.Propagate();
                }
                catch (Exception ex)
                {
                    state.dfkg(ex);
                }
            }
        }
        // Whatever the arguments, this input ends up completed.
        lock (state.dfkp())
        {
            completed = true;
            state.dfky();
        }
    }

    void IAsyncOperation.Fail(Exception exception)
    {
        if (exception == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246173679));
        }
        FaultWith(exception, dropItems: true, releaseReserved: false);
    }

    public Task GetCompletion()
    {
        throw new NotSupportedException(tzl.ejcs());
    }

    internal Task GetCompletionTask()
    {
        return completion.Task;
    }

    /// <summary>
    /// Same count as in UpdateCompletion, except that it tests items for null instead of reading
    /// the flag.
    /// </summary>
    private int CountItems()
    {
        if (items == null)
        {
            if (!pending.Held.Key)
            {
                return 0;
            }
            return 1;
        }
        return items.Count;
    }

    private object Describe()
    {
        // If the state's dfke is itself an IValueProducer, its produced value is put into the text
        // in place of the object.
        IValueProducer producer = state.dfke as IValueProducer;
        return string.Format(StringTable.cgza(1246173668), AsyncHelpers.DescribeTarget(this, null), CountItems(), producer != null ? producer.Produce() : state.dfke);
    }

    object IValueProducer.Produce()
    {
        return Describe();
    }

    /// <summary>
    /// Exposes the owner's queued items and reports done when either this input or its whole group
    /// has finished.
    /// </summary>
    private sealed class QueueView
    {
        private readonly ChannelSourceBlock<T> owner;

        public QueueView(ChannelSourceBlock<T> owner)
        {
            this.owner = owner;
        }

        public IEnumerable<T> GetItems()
        {
            return owner.items;
        }

        public bool IsDone()
        {
            if (!owner.completed)
            {
                return owner.state.dfkk;
            }
            return true;
        }
    }

    /// <summary>
    /// Current is the reservation between TryAcquire and CompleteAcquired or Propagate. Held is the
    /// non-queued item slot, with Key true when it is filled.
    /// </summary>
    private sealed class PendingState
    {
        internal KeyValuePair<IAsyncQueue<T>, ISubscriptionContext> Current;
        internal KeyValuePair<bool, T> Held;
        internal readonly IWorkQueue<IAsyncQueue<T>, ISubscriptionContext> Pending = new IWorkQueue<IAsyncQueue<T>, ISubscriptionContext>();

        public PendingState()
        {
        }
    }
}
