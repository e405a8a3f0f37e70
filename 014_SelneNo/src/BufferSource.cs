/*
 * Provides pooled array buffers. Create picks a FixedBuffer or GrowingBuffer from the
 * CoordinateMode and passes the optional element factory on to it. EnsureCapacity is the shared
 * helper that makes an array at least a given length and, when a factory is set, fills only the
 * newly added slots.
 */
using System;

internal abstract class BufferSource<T> : PooledBuffer<T>
{
    protected readonly ResultProvider<T> factory;

    public abstract T[] Allocate(int size);

    public abstract void Reset();

    protected BufferSource(ResultProvider<T> factory)
    {
        this.factory = factory;
    }

    public static PooledBuffer<T> Create(CoordinateMode mode)
    {
        return Create(mode, null);
    }

    public static PooledBuffer<T> Create(CoordinateMode mode, ResultProvider<T> factory)
    {
        if (mode == CoordinateMode.ExactSize)
        {
            return new FixedBuffer<T>(factory);
        }

        if (mode == CoordinateMode.ExactOrGreaterSize)
        {
            return new GrowingBuffer<T>(factory);
        }

        // Modes other than the two handled above throw here, with the mode name appended to the
        // message.
        throw new NotSupportedException(StringDecoder.DecodeString(312610278) + mode.ToString());
    }

    /// <summary>
    /// Arrays that are already long enough are left untouched. Example: length 4, size 10 resizes
    /// to 10 and calls the factory for slots 4 to 9; a null buffer gets every slot filled; length
    /// 12, size 10 does nothing.
    /// </summary>
    protected void EnsureCapacity(ref T[] buffer, int size)
    {
        int oldLength = 0;
        if (buffer == null)
        {
            buffer = new T[size];
        }
        else
        {
            oldLength = buffer.Length;
            if (oldLength < size)
            {
                Array.Resize(ref buffer, size);
            }
        }

        if (factory != null && oldLength < size)
        {
            for (int i = oldLength; i < size; i++)
            {
                buffer[i] = factory.Invoke();
            }
        }
    }
}
