/*
 * Keeps an array of cache entries of type T, a running byte total, and a size limit that lives in
 * the settings object rather than in this class. Subclasses respond through OnBlockAdded,
 * OnCleared and Trim. SetCapacity calls Trim only when the limit shrinks below the current total,
 * and then stores the new limit. Resize replaces the entry array, subtracts the bytes counted for
 * entries that fall off the end, and resizes the linked marshal buffer to match. Dispose releases
 * the temp-file storage at most once.
 */
using System;
using System.Threading;

/// <summary>
/// Keeps a set of cache blocks and tracks their total size against a limit.
/// </summary>
internal abstract class BlockCache<T> : IDisposable
{
    /// <summary>
    /// Holds the capacity. GetCapacity and SetCapacity read and write the limit here, so any other
    /// holder of the same settings object sees the change.
    /// </summary>
    protected readonly QueueSettings settings;
    private readonly int blockLength;
    private readonly object syncRoot;
    private TempFileBackedStorage storage;
    private bool isOpen;
    private T current;
    private bool dirty;
    private CacheEntry<T>[] blocks;
    private StructMarshal<T> link;
    private long totalSize;

    public abstract void OnBlockAdded(CacheEntry<T> entry, int index);

    public abstract void OnCleared();

    protected abstract void Trim(long capacity);

    protected BlockCache(QueueSettings settings, CacheEntry<T>[] blocks, int blockLength)
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312922582), StringDecoder.DecodeString(312922605));
        }

        this.settings = settings;
        this.SetBlocks(blocks);
        this.blockLength = blockLength;
        this.syncRoot = new object();
        this.isOpen = false;
        // The total starts at zero whatever the passed entries already contain.
        this.SetTotalSize(0L);
    }

    public T GetCurrent()
    {
        return this.current;
    }

    public void SetCurrent(T value)
    {
        this.current = value;
    }

    public long GetCapacity()
    {
        return this.settings.GetMaxSize();
    }

    public void SetCapacity(long capacity)
    {
        // Setting the same limit again does nothing, and Trim is not called.
        if (capacity == this.GetCapacity())
        {
            return;
        }

        // Trim runs only when the new limit is positive, smaller than the old one and smaller than
        // the total. With a limit of 1000 and a total of 800, a new limit of 600 trims, but 900
        // does not. Zero or a negative limit is stored without trimming.
        if (capacity > 0L && capacity < this.GetCapacity() && capacity < this.GetTotalSize())
        {
            this.Trim(capacity);
        }

        this.settings.SetMaxSize(capacity);
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    public void SetDirty(bool value)
    {
        this.dirty = value;
    }

    protected int GetBlockSize()
    {
        // Per-entry byte count: with blockLength 16 and an Id of 8 the result is 128.
        return this.blockLength * TypeIdCache<T>.Id;
    }

    protected CacheEntry<T>[] GetBlocks()
    {
        return this.blocks;
    }

    private void SetBlocks(CacheEntry<T>[] value)
    {
        this.blocks = value;
    }

    protected StructMarshal<T> GetLink()
    {
        return this.link;
    }

    private void SetLink(StructMarshal<T> value)
    {
        this.link = value;
    }

    protected long GetTotalSize()
    {
        return this.totalSize;
    }

    protected void SetTotalSize(long value)
    {
        this.totalSize = value;
    }

    public CacheEntry<T> this[int index]
    {
        get
        {
            return this.GetBlocks()[index];
        }
    }

    public void AddBlock(CacheEntry<T> entry, int index)
    {
        // Only an entry that is evicted and holds no data reaches OnBlockAdded; every other entry
        // is ignored.
        if (!entry.GetIsEvicted())
        {
            return;
        }

        if (entry.GetData() != null)
        {
            return;
        }

        this.OnBlockAdded(entry, index);
    }

    public virtual void Resize(CacheEntry<T>[] newBlocks)
    {
        if (newBlocks == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312922510), StringDecoder.DecodeString(312922605));
        }

        // Shrinking drops the entries at indexes at or beyond the new length. Each dropped entry
        // with data releases one block size, plus its own size if it is evicted. With a block size
        // of 128, an evicted entry of size 40 releases 168 and a non-evicted one releases 128.
        // Growing the array, or keeping its length, leaves the total unchanged.
        if (this.GetBlocks().Length > newBlocks.Length)
        {
            long released = 0L;
            for (int i = newBlocks.Length; i < this.GetBlocks().Length; i++)
            {
                CacheEntry<T> entry = this.GetBlocks()[i];
                if (entry.GetData() != null)
                {
                    if (entry.GetIsEvicted())
                    {
                        released += this.GetBlockSize() + entry.GetSize();
                    }
                    else
                    {
                        released += this.GetBlockSize();
                    }
                }
            }

            this.SetTotalSize(this.GetTotalSize() - released);
        }

        // The array is kept by reference and is not copied.
        this.SetBlocks(newBlocks);
        if (this.GetLink() != null)
        {
            // Both factors are cast to long so that block size times entry count cannot overflow
            // int.
            this.GetLink().SetLength((long)this.GetBlockSize() * (long)newBlocks.Length);
        }
    }

    public void Dispose()
    {
        // Interlocked.Exchange hands the storage to only one caller, so repeated or concurrent
        // Dispose calls dispose it at most once.
        TempFileBackedStorage previous = Interlocked.Exchange(ref this.storage, null);
        if (previous != null)
        {
            previous.Dispose();
            this.storage = null;
        }
    }
}
