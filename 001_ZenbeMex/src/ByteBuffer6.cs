/*
 * Holds a private byte array that callers cannot change through this class: both public
 * constructors copy their input, and ToArray returns a copy. CopyTo requires a length equal to the
 * buffer's own. Clone allocates a same-length buffer through the private constructor and passes
 * both arrays to ArrayComparer.CopyElements.
 */
using System;

internal class ByteBuffer6 : BinaryItemBase
{
    private readonly byte[] bytes;

    public ByteBuffer6(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        bytes = (byte[])value.Clone();
    }

    public ByteBuffer6(byte[] value, int startIndex, int length)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        // startIndex may equal value.Length only when length is 0. For a 10-byte array and
        // startIndex 4, length may range from 0 to 6.
        if ((startIndex < 0) || (startIndex > value.Length))
        {
            throw new ArgumentOutOfRangeException("startIndex");
        }

        if ((length < 0) || (length > (value.Length - startIndex)))
        {
            throw new ArgumentOutOfRangeException("length");
        }

        bytes = new byte[length];
        Array.Copy(value, startIndex, bytes, 0, length);
    }

    private ByteBuffer6(int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        bytes = new byte[length];
    }

    public void CopyTo(byte[] destination, int destinationIndex, int length)
    {
        // The length must match exactly, so a 6-byte buffer given length 5 or 7 throws; the
        // destination's bounds are left to Array.Copy.
        if (bytes.Length != length)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        Array.Copy(bytes, 0, destination, destinationIndex, length);
    }

    public byte[] ToArray()
    {
        return (byte[])bytes.Clone();
    }

    public int GetLength()
    {
        return bytes.Length;
    }

    internal bool ContentEquals(byte[] other)
    {
        return ArrayComparer.AreEqual(bytes, other);
    }

    public ByteBuffer6 Clone()
    {
        var copy = new ByteBuffer6(bytes.Length);
        ArrayComparer.CopyElements(bytes, copy.bytes);
        return copy;
    }
}
