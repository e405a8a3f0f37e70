/*
 * Allocates managed arrays of any element type and rejects negative lengths with
 * ArgumentOutOfRangeException; CastLength returns the length unchanged.
 */
using System;

internal sealed class ImageBufferFactory : ArrayAllocatorBase
{
    public long CastLength<T>(long length)
    {
        return length;
    }

    public T[] AllocateArray<T>(long length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522789889), StringTable.GetString(1522789898));
        }

        return new T[length];
    }
}
