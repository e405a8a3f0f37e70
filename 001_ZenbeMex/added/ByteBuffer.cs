using System;

/// <summary>
/// A growable run of bytes into which byte arrays are inserted at given positions.
/// </summary>
internal sealed class ByteBuffer
{
    private byte[] bytes;
    private int length;

    internal ByteBuffer(int capacity)
    {
        bytes = new byte[capacity];
    }

    internal int GetLength()
    {
        return length;
    }

    /// <summary>
    /// The position of the first occurrence of value at or after start, or -1.
    /// </summary>
    internal int IndexOf(byte value, int start)
    {
        return start >= length ? -1 : Array.IndexOf(bytes, value, start, length - start);
    }

    /// <summary>
    /// Inserts data at position, moving the bytes from there on up; position equal to the length appends.
    /// </summary>
    internal void WriteBytes(int position, byte[] data)
    {
        if (length + data.Length > bytes.Length)
            Array.Resize(ref bytes, Math.Max(bytes.Length * 2, length + data.Length));
        Buffer.BlockCopy(bytes, position, bytes, position + data.Length, length - position);
        Buffer.BlockCopy(data, 0, bytes, position, data.Length);
        length += data.Length;
    }

    internal void WriteAt(int position, byte[] data)
    {
        WriteBytes(position, data);
    }
}
