/*
 * Writes ints, shorts and floats byte-reversed through the inherited Write for big-endian output,
 * while single bytes and byte ranges pass through unchanged.
 */
using System;

/// <summary>
/// Big-endian wrapper over the binary writer.
/// </summary>
internal sealed class BigEndianWriter : ExtendedBinaryWriter
{
    public void WriteInt(int value)
    {
        Write(BitHelpers.SwapInt32Bytes(value));
    }

    public void WriteShort(int value)
    {
        Write(BitHelpers.SwapInt16Bytes((short)value));
    }

    public void WriteFloat(float value)
    {
        byte[] val = BitConverter.GetBytes(value);
        // BitConverter gives host-order bytes, so reversing them yields big-endian only on a
        // little-endian host.
        Array.Reverse(val);
        Write(val);
    }

    public void WriteByte2(byte data)
    {
        Write(data);
    }

    public void WriteBytes2(byte[] b, int off, int len)
    {
        Write(b, off, len);
    }
}
