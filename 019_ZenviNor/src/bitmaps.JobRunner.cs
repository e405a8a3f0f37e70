/*
 * Runs a single worker pass over a queue. Reset2 takes the one available slot and pulls items
 * until a valid one turns up or the loop conditions stop it, then shuts the host and the bound
 * pool down. ProcessNode hands each disabled value to the bound pool under a label built from a
 * new handle's row.
 */
using System;
using System.Threading;

internal sealed class JobRunner : RequestQueueWorker, IBindable<ToleranceValue>, IStage<ToleranceValue>
{
    readonly object syncRoot = new object();
    volatile int activeCount;
    BoundedPool<ToleranceValue> binding;

    public JobRunner(ItemsSource source) : base(source, null)
    {
        binding = null;
        activeCount = 0;
    }

    public BoundedPool<ToleranceValue> GetBinding()
    {
        return this.binding;
    }

    public void SetBinding(BoundedPool<ToleranceValue> value)
    {
        this.binding = value;
    }

    /// <summary>
    /// The limit is fixed at one, so at most one pass can hold a slot.
    /// </summary>
    public int GetMaxConcurrency()
    {
        return 1;
    }

    public void ApplyCapacity(int capacity)
    {
    }

    public override void Reset2()
    {
        IBinaryRecord task = null;
        // A binding must be set first; otherwise ArgumentException is thrown before any slot is
        // taken.
        if (binding == null) throw new ArgumentException(ResourceStrings2.GetString(-922796707));
        if (!TryAcquireSlot())
        {
            TraceLog.WriteMessage(ResourceStrings2.GetString(-922796749), this);
            return;
        }

        try
        {
            TraceLog.WriteMessage(ResourceStrings2.GetString(-922796798), this);
            do
            {
                task = GetErrorLog().GetItems().dlqd();
                if (task.IsValid()) break;
            }
            while (binding.HasPendingWork() == false && GetHost().__n8d2ee82f48e80d67a9e1a845(task) && !binding.IsExpired());
        }
        catch (Exception ex)
        {
            // Exceptions from the loop go to the binding, and the shutdown steps below still run
            // afterwards.
            binding.OnError(ex);
        }

        GetHost().__n57573c9f921c0138f1d698d9();
        binding.Shutdown();
        TraceLog.WriteMessage(ResourceStrings2.GetString(-922796749), this);
    }

    bool TryAcquireSlot()
    {
        // This is a quick unlocked check. The count is read again under the lock because another
        // thread may take the slot in between.
        if (activeCount >= GetMaxConcurrency()) return false;
        bool res;
        while (true)
        {
            // An interrupt while waiting for the lock is swallowed, and the attempt repeats.
            try
            {
                lock (syncRoot)
                {
                    // Slots are refused once the count reaches GetMaxConcurrency.
                    if (activeCount >= GetMaxConcurrency())
                    {
                        res = false;
                        break;
                    }

                    activeCount++;
                    res = true;
                    break;
                }
            }
            catch (ThreadInterruptedException)
            {
            }
        }

        return res;
    }

    internal override void ProcessNode(ToleranceValue value)
    {
        if (value.GetIsEnabled())
        {
            return;
        }

        GridPoint gridPoint = binding.CreateHandle();
        binding.Process(gridPoint, value, ResourceStrings2.GetString(-922796780) + gridPoint.Row().ToString() + ResourceStrings2.GetString(-922796309), this);
    }
}
