/*
 * Caps the memory used by loaded cache blocks, evicting them in load order. AllocateEntry queues
 * each loaded index and adds block size plus entry size to the total. EvictBlock dequeues the
 * oldest index, passes that block to the link's StoreBlock, clears its data, marks it evicted and
 * subtracts the same amount. Reallocating an evicted block calls RestoreBlock.
 */
using System;

internal sealed class EvictingCache<T0> : BlockCache<T0> {
    private System.Collections.Generic.Queue<int> loadedBlocks;
    private int evictionCount;

    public EvictingCache(QueueSettings settings, CacheEntry<T0>[] blocks, int blockSize) : base(settings, blocks, blockSize) {
        loadedBlocks = new System.Collections.Generic.Queue<int>(blocks.Length);
        evictionCount = 0;
    }

    public override void OnBlockAdded(CacheEntry<T0> block, int index) {
        if (block.GetData() != null) 
            return;
        // At most one block is evicted here, even if the projected total is still above the limit
        // afterwards.
        if (GetTotalSize() + GetBlockSize() + block.GetSize() > MemoryLimits.GetMaxSize()) 
            EvictBlock();
        AllocateEntry(block, index);
    }

    public override void OnCleared() {
        lock (this) {
            SetTotalSize(0L);
            loadedBlocks.Clear();
            evictionCount = 0;
        }
    }

    public override void Resize(CacheEntry<T0>[] blocks) {
        base.Resize(blocks);
        var remaining = new System.Collections.Generic.Queue<int>(blocks.Length);
        int count = blocks.Length;
        // Queued indexes outside the new array are dropped so later evictions never index past it;
        // the rest keep their order.
        while (loadedBlocks.Count > 0) {
            int index = loadedBlocks.Dequeue();
            if (index < count) 
                remaining.Enqueue(index);
        }

        loadedBlocks = remaining;
    }

    protected override void TrimToSize(long maxSize) {
        while (GetTotalSize() > maxSize) {
            if (!EvictBlock()) 
                break;
        }
    }

    private bool EvictBlock() {
        if (loadedBlocks.Count == 0) 
            return false;
        CacheEntry<T0> block;
        int index = loadedBlocks.Dequeue();
        block = GetBlocks()[index];
        lock (block) {
            // A block whose data is already null is skipped, but the caller still sees an
            // eviction.
            if (block.GetData() == null) 
                return true;
            PrepareEviction();
            long released = GetBlockSize() + block.GetSize();
            GetLink().StoreBlock(index, block);
            block.SetIsEvicted(true);
            block.SetData(null);
            SetTotalSize(GetTotalSize() - released);
            // The counter runs 0 to 30, so every 31st eviction resets it and forces a collection
            // unless IsDirty reports true.
            var count = evictionCount;
            evictionCount = count + 1;
            if (count >= 30) {
                evictionCount = 0;
                if (!IsDirty()) 
                    System.GC.Collect();
            }
        }

        return true;
    }

    private bool EvictBlocks(int count) {
        bool evicted = false;
        while (count > 0) {
            if (EvictBlock()) 
                evicted = true;
            count--;
        }

        return evicted;
    }

    private void AllocateEntry(CacheEntry<T0> block, int index) {
        try {
            // Requests twice the block's footprint; for example, block size 4096 and entry size
            // 100 request (4096 + 100) * 2 = 8392.
            long required = (GetBlockSize() + (int)block.GetSize()) * 2;
            int capacity = MemoryLimits.GetCapacity();
            NativeMemory2.AllocateNative(required, capacity);
            block.SetData(CreateBlockData());
            if (block.GetIsEvicted()) 
                GetLink().RestoreBlock(index, block);

            loadedBlocks.Enqueue(index);
            SetTotalSize(GetTotalSize() + (GetBlockSize() + block.GetSize()));
        } catch (OutOfMemoryException) {
            // Retries recursively only if one of three eviction attempts succeeded; otherwise the
            // original exception propagates.
            if (EvictBlocks(3)) {
                System.GC.Collect();
                AllocateEntry(block, index);
            }
            else 
                throw;
        }
    }
}
