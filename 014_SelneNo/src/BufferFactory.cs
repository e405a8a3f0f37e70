/*
 * Base for buffer pools: Create picks ArrayCache for ExactSize or ResizableBuffer for
 * ExactOrGreaterSize, passing each the optional value factory, and the protected EnsureCapacity
 * lets derived pools grow a buffer and fill its new slots from that factory.
 */
using System;

/// <summary>
/// Encapsulates cache policy
/// </summary>
/// <typeparam name="T0">Cache item type</typeparam>
internal abstract class BufferFactory<T0> : BufferPool2<T0>
{
    protected readonly ValueFactory<T0> valueFactory;

    public abstract T0[] CreateBuffer(int size);

    public abstract void Release();

    protected BufferFactory(ValueFactory<T0> factory)
    {
        valueFactory = factory;
    }

    public static BufferPool2<T0> Create(BufferSizePolicy policy)
    {
        return Create(policy, null);
    }

    public static BufferPool2<T0> Create(BufferSizePolicy policy, ValueFactory<T0> factory)
    {
        switch (policy)
        {
            case BufferSizePolicy.ExactSize:
                return new ArrayCache<T0>(factory);
            case BufferSizePolicy.ExactOrGreaterSize:
                return new ResizableBuffer<T0>(factory);
            default:
                // Any other policy, including an undefined enum number, throws with
                // policy.ToString() appended to the message.
                throw new NotSupportedException(StringTable.GetString(1523013269) + policy.ToString());
        }
    }

    /// <summary>
    /// Resize buffer if it has less size
    /// </summary>
    /// <param name="buffer">Buffer object</param>
    /// <param name="size">Minimum buffer size</param>
    protected void EnsureCapacity(ref T0[] buffer, int size)
    {
        // oldSize stays 0 for a null buffer, so the fill loop covers every slot. A buffer is never
        // shrunk, and a size at most its length changes nothing. For example, length 4 and size 6
        // resize to 6 and fill slots 4 and 5.
        int oldSize = 0;
        if (buffer == null)
        {
            buffer = new T0[size];
        }
        else
        {
            oldSize = buffer.Length;
            if (oldSize < size)
            {
                Array.Resize(ref buffer, size);
            }
        }

        if (valueFactory != null && oldSize < size)
        {
            for (int i = oldSize; i < size; i++)
            {
                buffer[i] = valueFactory();
            }
        }
    }
}
