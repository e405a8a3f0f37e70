/*
 * Keeps cached buffers within a size limit by evicting them in the order they were loaded. Insert
 * loads a holder's items through Store, first dropping the oldest entry when the new one would
 * push the running total past the maximum. Store queues the index and adds its size. TryDropFirst
 * takes the oldest index, empties that holder under its lock, marks it dirty and subtracts its
 * size. Trim and out-of-memory recovery reuse TryDropFirst.
 */
using System;
using System.Collections.Generic;

internal sealed class EvictingCache<T0> : ItemBuffer<T0>
{
    /// <summary>
    /// Indices of loaded holders, oldest first. TryDropFirst counts an index whose holder is
    /// already empty as dropped, without changing the total.
    /// </summary>
    private Queue<Int32> insertionOrder;
    /// <summary>
    /// Evictions since the last forced collection; it is reset to 0 whenever a collection is due.
    /// </summary>
    private Int32 evictionCount;
    public EvictingCache(ImageSource3 source, BufferHolder<T0>[] cacheItems, Int32 layersCount)
        : base(source, cacheItems, layersCount)
    {
        this.insertionOrder = new Queue<Int32>(cacheItems.Length);
        this.evictionCount = 0;
    }

    
    /// <summary>
    /// Holders that already hold items are left alone. Only one oldest entry is dropped before
    /// storing, so a large insert can leave the total above the maximum; Trim is the method that
    /// drops repeatedly.
    /// </summary>
    public override void Insert(BufferHolder<T0> cacheItem, Int32 itemNumber)
    {
        if (cacheItem.GetItems() != null)
        {
            return;
        }

        var overhead = (this.GetTotalSize() + this.GetItemByteSize() + cacheItem.GetOffset()) > this.streamHost.GetMaxCacheSize();
        if (overhead)
        {
            this.TryDropFirst();
        }

        this.Store(cacheItem, itemNumber);
    }

    /// <summary>
    /// Only the total, the queue and the eviction count are cleared; holders keep their items.
    /// </summary>
    public override void Reset()
    {
        lock (this)
        {
            this.SetTotalSize(0);
            this.insertionOrder.Clear();
            this.evictionCount = 0;
        }
    }

    /// <summary>
    /// Queued indices beyond the new array's length are discarded and the rest keep their order;
    /// the total size is not recalculated.
    /// </summary>
    public override void ReplaceItems(BufferHolder<T0>[] cacheItems)
    {
        base.ReplaceItems(cacheItems);
        var itemsQueue = new Queue<Int32>(cacheItems.Length);
        var itemsCount = cacheItems.Length;
        while (this.insertionOrder.Count > 0)
        {
            var itemIndex = this.insertionOrder.Dequeue();
            if (itemIndex < itemsCount)
            {
                itemsQueue.Enqueue(itemIndex);
            }
        }

        this.insertionOrder = itemsQueue;
    }

    /// <summary>
    /// Stops once the total is at or below the value, or when the queue is empty.
    /// </summary>
    protected override void Trim(Int64 value)
    {
        while (this.GetTotalSize() > value)
        {
            if (!this.TryDropFirst())
            {
                break;
            }
        }
    }

    private Boolean TryDropFirst()
    {
        BufferHolder<T0> cacheItem = null;
        if (insertionOrder.Count == 0)
        {
            return false;
        }

        var itemIndex = this.insertionOrder.Dequeue();
        var item = this.GetItems()[itemIndex];
        var lockTaken = false;
        try
        {
            // Taking the holder's own monitor makes emptying it wait for any other code that locks
            // the same holder.
            System.Threading.Monitor.Enter(cacheItem = item, ref lockTaken);
            if (item.GetItems() == null)
            {
                return true;
            }
            this.TraceLog();
            var size = this.GetItemByteSize() + item.GetOffset();
            this.GetSizeTracker().Remove(itemIndex, item);
            item.SetIsDirty(true);
            item.SetItems(null);
            this.SetTotalSize(this.GetTotalSize() - size);
            // Post-increment compares the old count, so the 31st eviction (old count 30) triggers
            // GC.Collect, unless the cache is locked, and resets the count to 0.
            if (this.evictionCount++ >= 30)
            {
                this.evictionCount = 0;
                if (!this.IsLocked())
                {
                    GC.Collect();
                }
            }
        }
        finally 
        {
             if (lockTaken)
             {
                 System.Threading.Monitor.Exit(cacheItem);
             }
        }

        return true;
    }

    /// <summary>
    /// Makes exactly count attempts and reports whether at least one dropped an entry; attempts on
    /// an empty queue just return false.
    /// </summary>
    private Boolean TryDropRange(Int32 count)
    {
        var dropped = false;
        while (count-- > 0)
        {
            if (this.TryDropFirst())
            {
                dropped = true;
            }
        }

        return dropped;
    }

    private void Store(BufferHolder<T0> cacheItem, Int32 itemNumber)
    {
        try
        {
            // Checks that twice the entry size fits the cache size limit before allocating. Only
            // dirty holders are registered with the size tracker.
            MemoryCheckHelper.CheckMemoryForSimpleOperation(
                (this.GetItemByteSize() + (Int32)cacheItem.GetOffset()) * 2,
                    this.streamHost.GetCacheSizeLimit());
            cacheItem.SetItems(this.CreateItems());
            if (cacheItem.GetIsDirty())
            {
                this.GetSizeTracker().Put(itemNumber, cacheItem);
            }

            this.insertionOrder.Enqueue(itemNumber);
            this.SetTotalSize(this.GetTotalSize() + (this.GetItemByteSize() + cacheItem.GetOffset()));
        }
        catch (OutOfMemoryException)
        {
            // On OutOfMemoryException, up to three oldest entries are dropped and Store retries
            // recursively. Once the queue has nothing left to drop, the exception is rethrown.
            if (TryDropRange(3))
            {
                GC.Collect();
                Store(cacheItem, itemNumber);
            }
            else
            {
                throw;
            }
        }
    }
}
