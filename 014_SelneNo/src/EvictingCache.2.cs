/*
 * Adds oldest-first eviction to BlockCache2. Each loaded block index is queued. When loading would
 * push the size past the backing store's maximum, or when TrimTo asks for a smaller size, the
 * oldest queued block is released and its space subtracted. A block's space is counted as the
 * block size plus the segment's start offset, both when it is loaded and when it is evicted.
 * Running out of memory during a load evicts up to three blocks and retries.
 */
using System.Collections.Generic;

internal sealed class EvictingCache<T> : BlockCache2<T>
{
    /// <summary>
    /// Block indices in load order. An index whose segment already has no items is dequeued and
    /// skipped.
    /// </summary>
    private Queue<int> loadedIndices;
    private int evictionCount;

    public EvictingCache(QueueOptions options, BufferSegment<T>[] segments, int blockSize) : base(options, segments, blockSize)
    {
        this.loadedIndices = new Queue<int>(segments.Length);
        this.evictionCount = 0;
    }

    public override void LoadBlock(BufferSegment<T> segment, int index)
    {
        // A segment that already has items is left alone, and at most one block is evicted before
        // the load.
        if (segment.GetItems() != null) return;

        if (this.GetCacheSize() + this.GetBlockSize() + segment.GetStartOffset() > this.backingStore.GetMaxSize())
        {
            this.EvictOldest();
        }

        this.Load(segment, index);
    }

    public override void Flush()
    {
        lock (this)
        {
            this.SetCacheSize(0);
            this.loadedIndices.Clear();
            this.evictionCount = 0;
        }
    }

    public override void ReplaceBlocks(BufferSegment<T>[] segments)
    {
        base.ReplaceBlocks(segments);

        // After the block array changes, indices at or past the new length are dropped and the
        // rest keep their order.
        var tmp = new Queue<int>(segments.Length);
        var length = segments.Length;

        while (this.loadedIndices.Count > 0)
        {
            int i = this.loadedIndices.Dequeue();

            if (i < length)
            {
                tmp.Enqueue(i);
            }
        }

        this.loadedIndices = tmp;
    }

    protected override void TrimTo(long size)
    {
        while (this.GetCacheSize() > size)
        {
            // Stops once nothing is left to evict, even if the size is still above the target.
            if (!this.EvictOldest())
            {
                break;
            }
        }
    }

    private bool EvictOldest()
    {
        if (this.loadedIndices.Count == 0)
            return false;

        int i = this.loadedIndices.Dequeue();
        var segment = this.GetBlocks()[i];

        lock (segment)
        {
            if (segment.GetItems() == null) return true;

            this.cfgn();

            long spaceUtilization = this.GetBlockSize() + segment.GetStartOffset();

            this.GetIndex().agsq(i, segment);

            segment.SetIsReady(true);
            segment.SetItems(null);

            this.SetCacheSize(this.GetCacheSize() - spaceUtilization);

            // The counter is compared before it is incremented, so evictions 1 to 30 pass and the
            // 31st triggers a GC when IsDirty is false, then the counter restarts.
            if (this.evictionCount++ >= 30)
            {
                this.evictionCount = 0;

                if (!this.IsDirty())
                {
                    System.GC.Collect();
                }
            }
        }

        return true;
    }

    private bool EvictOldest(int count)
    {
        bool evicted = false;

        while (count-- > 0)
        {
            if (this.EvictOldest())
            {
                evicted = true;
            }
        }

        return evicted;
    }

    private void Load(BufferSegment<T> segment, int index)
    {
        try
        {
            // Probes for twice the block's space, using the store's request limit, before items
            // are assigned.
            NativeMemoryProbe.Probe((this.GetBlockSize() + (int)segment.GetStartOffset()) * 2, this.backingStore.GetMaxRequests());
            segment.SetItems(this.cfgl());

            if (segment.GetIsReady())
            {
                this.GetIndex().agsr(index, segment);
            }

            this.loadedIndices.Enqueue(index);
            this.SetCacheSize(this.GetCacheSize() + (this.GetBlockSize() + segment.GetStartOffset()));
        }
        catch (System.OutOfMemoryException)
        {
            if (this.EvictOldest(3))
            {
                System.GC.Collect();
                this.Load(segment, index);
            }
            else
            {
                throw;
            }
        }
    }
}
