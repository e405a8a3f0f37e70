/*
 * Base for enumerators over a TiledBuffer stored in blocks of BlockLength items. Subclasses move
 * the position and call LoadCurrentChunk, which takes the block holding that position from the
 * pool and marks it used or dirty depending on readOnly. Current and SetCurrent then index into
 * that block. Outside 0..length-1 the block is cleared, so Current returns source.Acquire() and
 * SetCurrent does nothing.
 */
using System;
using System.Collections.Generic;

internal abstract class RingEnumerator<T> : System.Collections.Generic.IEnumerator<T>
{
    protected readonly TiledBuffer<T> source;

    private readonly bool readOnly;

    private long position;

    private T[] buffer;

    public abstract bool MoveNext();

    public abstract void Reset();

    protected RingEnumerator(TiledBuffer<T> source, bool readOnly)
    {
        this.source = source;
        this.readOnly = readOnly;
    }

    public long GetPosition()
    {
        return position;
    }

    protected void SetPosition(long value)
    {
        position = value;
    }

    public T Current {
        get {
            if (GetBuffer() != null)
                return GetBuffer()[(int)(GetPosition() % source.BlockLength)];
            T value = source.Acquire();
            return value;
        }
    }

    public void SetCurrent(T value)
    {
        // Read-only enumerators refuse writes before any position check.
        if (readOnly)
            throw new System.NotSupportedException(StringDecoder.DecodeString(312921621));
        if (GetBuffer() == null)
            return;
        GetBuffer()[(int)(GetPosition() % source.BlockLength)] = value;
    }

    object System.Collections.IEnumerator.Current => Current;

    protected T[] GetBuffer()
    {
        return buffer;
    }

    protected void SetBuffer(T[] value)
    {
        buffer = value;
    }

    public void Dispose()
    {
    }

    protected void LoadCurrentChunk()
    {
        if (GetPosition() < 0L || GetPosition() >= source.GetLength()) {
            SetBuffer(null);
            return;
        }

        // Example: BlockLength 1024 and position 2050 give block 2, and Current reads index 2 of
        // it.
        int blockIndex = (int)(GetPosition() / source.BlockLength);
        CacheEntry<T> entry = source.Pool[blockIndex];
        if (readOnly) {
            source.Pool.MarkUsed(entry, blockIndex);
        } else {
            source.Pool.MarkDirty(entry, blockIndex);
        }

        SetBuffer(entry.GetData());
    }
}
