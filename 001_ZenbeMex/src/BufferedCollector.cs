/*
 * Collects items that sources offer into a list and keeps shared counters on a BlockCore. Each
 * collector counts itself as one source when it is built. Every accepted item lowers the block's
 * RemainingItems, and OnBatchFull fires when that reaches zero. Complete lowers SourceCount once,
 * and OnSourcesCompleted fires when the last source finishes. All of this runs under
 * block.SyncRoot, and TakeItems hands the gathered list to its caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class BufferedCollector<T0> : IChainVisitor<T0>, IAsyncOperation, IBoxed
{
    /// <summary>
    /// The block's SyncRoot guards the item list, the closed flag and the block's counters that
    /// TryAdd and Complete change.
    /// </summary>
    private readonly BlockCore block;
    /// <summary>
    /// Set once by Complete; after that TryAdd returns Closed and Fail reports nothing.
    /// </summary>
    private bool closed;
    private IList<T0> items = new List<T0>();
    internal BufferedCollector(BlockCore d)
    {
        block = d;
        // Counts this collector as one source; Complete undoes this exactly once.
        d.SourceCount++;
    }
    internal int Count()
    {
        return items.Count;
    }
    /// <summary>
    /// Swaps in a fresh empty list, so the caller owns the returned list and later adds go to the
    /// new one.
    /// </summary>
    internal IList<T0> TakeItems()
    {
        IList<T0> d = items;
        items = new List<T0>();
        return d;
    }
    /// <summary>
    /// When y is true the item comes from x.Consume and replaces e, so x is required then. The
    /// closed and declined check runs before Consume, so a closed collector never consumes from the
    /// reader.
    /// </summary>
    public AddResult TryAdd(ContextToken d, T0 e, IChainReader<T0> x, bool y)
    {
        if (!d.IsValid())
        {
            throw new ArgumentException(LocalizedStrings2.LocalizedText06(), StringTable2.Lookup(-2077884379));
        }
        if (x == null & y)
        {
            throw new ArgumentException(LocalizedStrings2.LocalizedText05(), StringTable2.Lookup(-2077884334));
        }
        lock (block.SyncRoot)
        {
            if (closed || block.IsDeclined)
            {
                return AddResult.Closed;
            }
            if (y)
            {
                bool consumed;
                e = x.Consume(d, this, out consumed);
                if (!consumed)
                {
                    return AddResult.Declined;
                }
            }
            items.Add(e);
            // For example, with RemainingItems 3 the third accepted add brings it to 0 and fires
            // OnBatchFull; a fourth gives -1 and does not fire again.
            int remaining = block.RemainingItems - 1;
            block.RemainingItems = remaining;
            if (remaining == 0)
            {
                block.OnBatchFull();
            }
            return AddResult.Accepted;
        }
    }
    /// <summary>
    /// The closed flag makes repeated calls harmless, so SourceCount drops only once per collector.
    /// </summary>
    public void Complete()
    {
        lock (block.SyncRoot)
        {
            if (!closed)
            {
                closed = true;
                int sources = block.SourceCount - 1;
                block.SourceCount = sources;
                if (sources == 0)
                {
                    block.OnSourcesCompleted();
                }
            }
        }
    }
    /// <summary>
    /// The fault reaches the block only while this collector is open and the block has not
    /// declined. OnChanged runs after the lock is released, even when the fault was ignored.
    /// </summary>
    void IAsyncOperation.Fail(Exception d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077884337));
        }
        lock (block.SyncRoot)
        {
            if (!closed && !block.IsDeclined)
            {
                block.OnFault(d);
            }
        }
        block.OnChanged();
    }
    Task IAsyncOperation.GetTask()
    {
        throw new NotSupportedException(LocalizedStrings2.LocalizedText12());
    }
    private object GetDisplayText()
    {
        return string.Format(StringTable2.Lookup(-2077884348), TaskHelper.Describe((IAsyncOperation)this, (TaskSettings)null), items.Count);
    }
    object IBoxed.GetBoxedValue()
    {
        return GetDisplayText();
    }
    /// <summary>
    /// IsClosed treats a declined block as closed, the same test TryAdd uses.
    /// </summary>
    private sealed class ItemsView
    {
        private readonly BufferedCollector<T0> owner;
        public ItemsView(BufferedCollector<T0> d)
        {
            owner = d;
        }
        public IEnumerable<T0> Items()
        {
            return owner.items;
        }
        public bool IsClosed()
        {
            return owner.closed || owner.block.IsDeclined;
        }
    }
}
