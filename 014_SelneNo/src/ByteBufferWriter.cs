/*
 * Writes integers into a caller-supplied byte array most significant byte first, with one cursor
 * that each write moves forward by the value's width. SetPosition lets a caller move that cursor
 * anywhere from 0 to the buffer length.
 */
using System;

/// <summary>
/// Writes big-endian values into a fixed byte buffer.
/// </summary>
internal sealed class ByteBufferWriter
{
    /// <summary>
    /// The caller's array itself, not a copy, so written bytes appear in it directly.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Index of the next byte to write; starts at 0.
    /// </summary>
    private int position;

    public ByteBufferWriter(byte[] buffer)
    {
        this.buffer = buffer;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        if (value < 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312651227));
        }
        // A position equal to the length is allowed and marks the end, where no further byte fits.
        if (value > buffer.Length)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312651181));
        }
        position = value;
    }

    public int GetCapacity()
    {
        return buffer.Length;
    }

    /// <summary>
    /// Example: 0x01020304 at position 0 stores 01 02 03 04 and leaves the position at 4; the
    /// methods do no room check of their own, so indexing past the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void WriteInt32(int value)
    {
        buffer[position] = (byte)(value >> 24);
        buffer[position + 1] = (byte)(value >> 16);
        buffer[position + 2] = (byte)(value >> 8);
        buffer[position + 3] = (byte)value;
        position += 4;
    }

    public void WriteUInt32(uint value)
    {
        buffer[position] = (byte)(value >> 24);
        buffer[position + 1] = (byte)(value >> 16);
        buffer[position + 2] = (byte)(value >> 8);
        buffer[position + 3] = (byte)value;
        position += 4;
    }

    public void WriteInt16(short value)
    {
        // The shift sign-extends a negative short, but each byte cast keeps only the low eight
        // bits, so -2 is stored as FF FE.
        buffer[position] = (byte)(value >> 8);
        buffer[position + 1] = (byte)value;
        position += 2;
    }

    public void WriteUInt16(ushort value)
    {
        buffer[position] = (byte)(value >> 8);
        buffer[position + 1] = (byte)value;
        position += 2;
    }

    public void WriteByte(byte value)
    {
        buffer[position] = value;
        position++;
    }
}
