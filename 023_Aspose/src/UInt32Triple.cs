/*
 * Holds three unsigned 32-bit values widened to long. They are read from 12 bytes of a byte array,
 * at the start or at a given offset, and are written back through the ByteBuffer's stream.
 */
using System;
using System.IO;

internal sealed class UInt32Triple
{
    private long first;
    private long second;
    private long third;
    public UInt32Triple(byte[] data)
    {
        // A long holds the full 0 to 4294967295 range without any change of sign.
        this.FirstValue((long)BitConverter.ToUInt32(data, 0));
        this.SecondValue((long)BitConverter.ToUInt32(data, 4));
        this.ThirdValue((long)BitConverter.ToUInt32(data, 8));
    }
    internal UInt32Triple(byte[] data, int offset)
    {
        // Needs offset + 12 <= data.Length; otherwise BitConverter throws.
        this.FirstValue((long)BitConverter.ToUInt32(data, offset));
        this.SecondValue((long)BitConverter.ToUInt32(data, offset + 4));
        this.ThirdValue((long)BitConverter.ToUInt32(data, offset + 8));
    }
    public long FirstValue()
    {
        return first;
    }
    public void FirstValue(long value)
    {
        first = value;
    }
    public long SecondValue()
    {
        return second;
    }
    public void SecondValue(long value)
    {
        second = value;
    }
    public long ThirdValue()
    {
        return third;
    }
    public void ThirdValue(long value)
    {
        third = value;
    }
    /// <summary>
    /// Each value is written as a 4-byte unsigned int, so 12 bytes are written, as many as were
    /// read.
    /// </summary>
    internal void WriteTo(ByteBuffer buffer)
    {
        BinaryWriter writer = new BinaryWriter(buffer.sziFd());
        // The uint cast keeps only the low 32 bits, so a value set to -1 is written as 0xFFFFFFFF.
        writer.Write((uint)first);
        writer.Write((uint)second);
        writer.Write((uint)third);
    }
}
