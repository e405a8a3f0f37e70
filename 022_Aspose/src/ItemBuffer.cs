/*
 * Abstract base that tracks an array of BufferHolder<T> items, each covering itemCount elements,
 * against a length kept by an ImageSource3 host. Subclasses supply Insert, Reset and Trim, and the
 * base decides when to call them. SetPosition trims data before shortening the host, AddIfNeeded
 * inserts only dirty holders with no items yet, and ReplaceItems subtracts the bytes of dropped
 * holders from the running total before swapping the array and resizing the size tracker. Dispose
 * releases the stream at most once.
 */
using System;
using System.Threading;

internal abstract class ItemBuffer<T> : IDisposable
{
    protected readonly ImageSource3 streamHost;

    /// <summary>
    /// Elements per holder; multiplied by the element size it gives each holder's byte size.
    /// </summary>
    private readonly int itemCount;

    private readonly object syncRoot;

    private FileStreamBase stream;

    private bool isInitialized;

    private T value;

    private bool isLocked;

    private BufferHolder<T>[] items;

    private IValueAccessor<T> sizeTracker;

    /// <summary>
    /// Running byte count; ReplaceItems lowers it for dropped holders and SetPosition compares
    /// against it before trimming.
    /// </summary>
    private long totalSize;

    public abstract void Insert(BufferHolder<T> holder, int index);

    public abstract void Reset();

    protected abstract void Trim(long length);

    protected ItemBuffer(ImageSource3 host, BufferHolder<T>[] items, int itemCount)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109699289), StringTable.DecodeString(2109699268));
        }

        streamHost = host;
        SetItems(items);
        this.itemCount = itemCount;
        syncRoot = new object();
        isInitialized = false;
        SetTotalSize(0L);
    }

    public T GetValue()
    {
        return value;
    }

    public void SetValue(T newValue)
    {
        value = newValue;
    }

    public long GetLength()
    {
        return streamHost.GetLength();
    }

    /// <summary>
    /// Only a position strictly between 0 and both the host length and the total size triggers
    /// Trim; the host length is set in every case past the early return, so 0 or a larger position
    /// only resizes the host.
    /// </summary>
    public void SetPosition(long position)
    {
        if (position == GetLength())
        {
            return;
        }

        if (position > 0L && position < GetLength() && position < GetTotalSize())
        {
            Trim(position);
        }

        streamHost.SetLength(position);
    }

    public bool IsLocked()
    {
        return isLocked;
    }

    public void SetLocked(bool locked)
    {
        isLocked = locked;
    }

    protected int GetItemByteSize()
    {
        // With itemCount 16 and an ElementSize2 of 4, each holder covers 64 bytes.
        return itemCount * ElementSize<T>.ElementSize2;
    }

    protected BufferHolder<T>[] GetItems()
    {
        return items;
    }

    private void SetItems(BufferHolder<T>[] newItems)
    {
        items = newItems;
    }

    protected IValueAccessor<T> GetSizeTracker()
    {
        return sizeTracker;
    }

    private void SetSizeTracker(IValueAccessor<T> tracker)
    {
        sizeTracker = tracker;
    }

    protected long GetTotalSize()
    {
        return totalSize;
    }

    protected void SetTotalSize(long size)
    {
        totalSize = size;
    }

    public BufferHolder<T> this[int index]
    {
        get
        {
            ValidateIndex(index);
            return GetItems()[index];
        }
    }

    public void AddIfNeeded(BufferHolder<T> holder, int index)
    {
        // Only a dirty holder that has no items yet is inserted; clean or already filled holders
        // are left alone.
        if (!holder.GetIsDirty() || holder.GetItems() != null)
        {
            return;
        }

        Insert(holder, index);
    }

    public virtual void ReplaceItems(BufferHolder<T>[] newItems)
    {
        if (newItems == null)
        {
            throw new ArgumentException(StringTable.DecodeString(2109699297), StringTable.DecodeString(2109699268));
        }

        // Only shrinking changes the total: each dropped holder with items subtracts the holder
        // byte size, plus its offset when dirty, so 64 plus an offset of 10 removes 74.
        if (GetItems().Length > newItems.Length)
        {
            long removed = 0L;
            for (int i = newItems.Length; i < GetItems().Length; i++)
            {
                BufferHolder<T> holder = GetItems()[i];
                if (holder.GetItems() != null)
                {
                    if (holder.GetIsDirty())
                    {
                        removed += GetItemByteSize() + holder.GetOffset();
                    }
                    else
                    {
                        removed += GetItemByteSize();
                    }
                }
            }

            SetTotalSize(GetTotalSize() - removed);
        }

        SetItems(newItems);
        if (GetSizeTracker() != null)
        {
            // The product is taken in long so a large array count cannot overflow int.
            GetSizeTracker().Resize((long)GetItemByteSize() * (long)newItems.Length);
        }
    }

    public void Dispose()
    {
        // Interlocked.Exchange hands the stream to only one caller, so repeated or concurrent
        // Dispose calls release it once.
        FileStreamBase current = Interlocked.Exchange(ref stream, null);
        if (current != null)
        {
            current.Dispose();
            stream = null;
        }
    }

    protected void ValidateIndex(int index)
    {
        ValidateItems();
        // Throws NullReferenceException when the items array is missing, before the range check
        // runs.
        if (index < 0 || index >= GetItems().Length)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109699091), StringTable.DecodeString(2109699102));
        }
    }

    protected void ValidateItems()
    {
        if (GetItems() == null)
        {
            throw new NullReferenceException(StringTable.DecodeString(2109699268));
        }
    }
}
