/*
 * Stores a byte stream in an array that starts at 256 bytes and grows as writes reach past its
 * end; reads and WriteTo3 use the same array.
 */
using System;
using System.IO;

/// <summary>
///     Byte stream whose data is stored in a byte array that grows as it is written.
/// </summary>
internal sealed class GrowableByteStream : ByteBuffer4
{
    /// <summary>
    /// Holds the memory
    /// </summary>
    private byte[] buffer;

    /// <summary>
    /// The initial capacity
    /// </summary>
    private static int InitialCapacity = 256;

    public GrowableByteStream() : base(0, int.MaxValue, true)
        => buffer = new byte[InitialCapacity];

    protected override void WriteCore(int pos, byte val)
    {
        // Capacity is ensured before storing, so writes past the end grow the array instead of
        // throwing.
        EnsureCapacity(pos + 1);
        buffer[pos] = val;
    }

    protected override int WriteCore(int pos, byte[] val, int start, int len)
    {
        EnsureCapacity(pos + len);

        Array.Copy(val, start, buffer, pos, len);
        return len;
    }

    /// <summary>
    /// Reads are not checked against what was written: bytes inside the array that were never
    /// written read as 0.
    /// </summary>
    protected override int ReadCore(int pos)
        => buffer[pos];

    protected override int ReadCore(int pos, byte[] val, int start, int len)
    {
        Array.Copy(buffer, pos, val, start, len);
        return len;
    }

    /// <summary>
    /// Flush drops the array, so it has to be the last call on the stream.
    /// </summary>
    public override void Flush()
        => buffer = null;

    public override int WriteTo3(StreamWriter writer, int pos, int length)
    {
        writer.BaseStream.Write(buffer, pos, length);

        return length;
    }

    private void EnsureCapacity(int length)
    {
        if (length <= buffer.Length)
        {
            return;
        }

        // Growth at least doubles: needing 257 bytes with 256 gives 512, needing 1000 gives 1000;
        // the old contents are copied over.
        length = Math.Max(length, buffer.Length * 2);

        var temp = new byte[length];
        System.Buffer.BlockCopy(buffer, 0, temp, 0, buffer.Length);
        buffer = temp;
    }
}
