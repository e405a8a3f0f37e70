/*
 * Byte array with a tracked length, resized by allocating a new array and copying the kept prefix.
 */
using System;

internal sealed class GrowableBuffer
{
    private byte[] buffer;
    private uint length;
    private uint capacity;
    internal byte[] GetBuffer()
    {
        return buffer;
    }
    internal void SetBuffer(byte[] value)
    {
        buffer = value;
    }
    internal uint GetLength()
    {
        return length;
    }
    private void SetLength(uint value)
    {
        length = value;
    }
    internal uint GetCapacity()
    {
        return capacity;
    }
    internal void SetCapacity(uint value)
    {
        capacity = value;
    }
    internal void Grow(uint extra)
    {
        Resize(GetLength() + extra);
    }
    /// <summary>
    /// Any size change allocates a new array: growing keeps the old length's bytes and zero-fills
    /// the rest, and shrinking keeps the first newLength bytes; capacity is never changed. For
    /// length 10, Grow(6) makes a 16-byte array with the first 10 copied.
    /// </summary>
    internal void Resize(uint newLength)
    {
        byte[] array = this.GetBuffer();
        if (newLength == GetLength())
        {
            return;
        }
        SetBuffer(new byte[newLength]);
        if (array != null)
        {
            if (newLength > this.GetLength())
            {
                Array.Copy(array, GetBuffer(), (long)GetLength());
            }
            else
            {
                Array.Copy(array, GetBuffer(), (long)newLength);
            }
        }
        SetLength(newLength);
    }

    /// <summary>
    /// With the buffer null, the next Resize copies nothing.
    /// </summary>
    internal void Reset()
    {
        SetBuffer(null);
        SetCapacity(0u);
        SetLength(0u);
    }
}
