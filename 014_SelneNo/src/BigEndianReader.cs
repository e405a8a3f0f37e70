using System;

/// <summary>
/// Reads big-endian values from a byte array.
/// </summary>
internal sealed class BigEndianReader
{
    /// <summary>
    /// Stream position
    /// </summary>
    private int position;
    /// <summary>
    /// Stream data
    /// </summary>
    private byte[] data;
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="data">The byte data.</param>
    public BigEndianReader(byte[] data)
    {
        this.data = data;
    }
    /// <summary>
    /// Gets the current position in the stream.
    /// </summary>
    public int GetPosition()
    {
        return this.position;
    }
    /// <summary>
    /// Sets the current position in the stream.
    /// </summary>
    public void SetPosition(int value)
    {
        // The position may equal the length, which marks the end, but may not go past it.
        if (value < 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312651227));
        }

        if (value > this.data.Length)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312651251));
        }

        this.position = value;
    }
    /// <summary>
    /// Gets the length of the stream.
    /// </summary>
    public int GetLength()
    {
        return this.data.Length;
    }
    /// <summary>
    /// Reads a 64 bit integer in BigEndian.
    /// </summary>
    /// <returns>64 bit integer in BigEndian format.</returns>
    public long ReadInt64()
    {
        // The high word is read first. Bytes 00 00 00 01 00 00 00 02 give 0x0000000100000002; the
        // ulong casts zero-extend, so high bits never smear.
        long num = (long)((ulong)this.ReadUInt32());
        num <<= 32;
        return num | (long)((ulong)this.ReadUInt32());
    }
    /// <summary>
    /// Reads a 32 bit unsigned integer in BigEndian.
    /// </summary>
    /// <returns>32 bit integer in BigEndian format.</returns>
    public uint ReadUInt32()
    {
        // Bytes 12 34 56 78 give 0x12345678.
        uint num = (uint)this.ReadUInt16();
        num <<= 16;
        return num | (uint)this.ReadUInt16();
    }
    /// <summary>
    /// Reads a 32 bit integer in BigEndian.
    /// </summary>
    /// <returns>32 bit integer in BigEndian format.</returns>
    public int ReadInt32()
    {
        // The first byte lands in the sign bit, so FF FF FF FE gives -2.
        int num = (int)this.data[this.position] << 24 | (int)this.data[this.position + 1] << 16 | (int)this.data[this.position + 2] << 8 | (int)this.data[this.position + 3];
        this.position += 4;
        return num;
    }
    /// <summary>
    /// Reads a 16 bit unsigned integer in BigEndian.
    /// </summary>
    /// <returns>16 bit integer in BigEndian format.</returns>
    public ushort ReadUInt16()
    {
        ushort num = (ushort)((int)this.data[this.position] << 8 | (int)this.data[this.position + 1]);
        this.position += 2;
        return num;
    }
    /// <summary>
    /// Reads a 16 bit integer in BigEndian.
    /// </summary>
    /// <returns>16 bit integer in BigEndian format.</returns>
    public short ReadInt16()
    {
        // The short cast keeps the sign: FF FE gives -2, while ReadUInt16 gives 65534.
        short num = (short)((int)this.data[this.position] << 8 | (int)this.data[this.position + 1]);
        this.position += 2;
        return num;
    }
    /// <summary>
    /// Reads an 8 bit integer.
    /// </summary>
    /// <returns>8 bit integer.</returns>
    public byte ReadByte()
    {
        // Reading at the end throws IndexOutOfRangeException before the position moves.
        byte result = this.data[this.position];
        this.position++;
        return result;
    }
}
