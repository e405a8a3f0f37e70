/*
 * Implements the generic factory: Measure returns the element count unchanged, and CreateArray
 * allocates a plain array after rejecting negative capacities.
 */
using System;

internal sealed class BufferFactory
    : IGenericFactory
{
    /// <inheritdoc/>
    public long Measure<T>(long count)
    {
        return count;
    }

    /// <inheritdoc/>
    public T[] CreateArray<T>(long cap)
    {
        if (cap < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743648), ResourceStrings2.GetString(-923743627));
        }

        return new T[cap];
    }
}
