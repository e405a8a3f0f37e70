/// <summary>
/// Converts primitive values to and from byte arrays at a caller-given offset, and leaves byte
/// order to subclasses through ReadRaw, WriteRaw and IsLittleEndian. Every fixed-width read except
/// ReadBoolean goes through ReadValue. ReadValue checks the buffer and range with CheckArguments,
/// calls ReadRaw with a width of 2, 4 or 8, and the caller narrows the returned long by a cast. The
/// typed writes and most GetBytes overloads widen the value to long and go through WriteValue,
/// which checks the buffer before calling WriteRaw. The bool overload of GetBytes uses BitConverter
/// instead, and the decimal methods call WriteRaw directly. Floats travel as their raw 32-bit
/// pattern through a private union, and two shared codec instances are built once by the static
/// constructor.
/// </summary>
internal abstract class ByteConverter
{
    /// <summary>
    /// Both fields sit at offset 0, so storing one and reading the other reinterprets the same 32
    /// bits with no numeric conversion; for example 1.0f reads back as the int 1065353216
    /// (0x3F800000).
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    private struct IntFloatUnion
    {
        [System.Runtime.InteropServices.FieldOffset(0)]
        private int intValue;
        [System.Runtime.InteropServices.FieldOffset(0)]
        private float floatValue;
        internal IntFloatUnion(int value)
        {
            // A struct constructor must assign every field; the zero is overwritten at once
            // because the two fields share storage, so the last assignment decides the bits.
            this.floatValue = 0f;
            this.intValue = value;
        }
        internal IntFloatUnion(float value)
        {
            this.intValue = 0;
            this.floatValue = value;
        }
        internal int GetInt32()
        {
            return this.intValue;
        }
        internal float GetSingle()
        {
            return this.floatValue;
        }
    }
    /// <summary>
    /// Created once in the static constructor and handed out by the getters, so every caller of a
    /// getter shares the same instance.
    /// </summary>
    private static epz littleEndian;
    private static BigEndianCodec bigEndian;
    public abstract bool IsLittleEndian();
    public abstract lwi CreateReader();
    /// <summary>
    /// Returns the size bytes starting at offset packed into a long; ReadValue calls it only after
    /// CheckArguments has accepted the range.
    /// </summary>
    protected abstract long ReadRaw(byte[] buffer, int offset, int size);
    /// <summary>
    /// Stores the low size bytes of value at offset; the decimal methods call it directly, so no
    /// range check of this class runs before it for them.
    /// </summary>
    protected abstract void WriteRaw(long value, int size, byte[] buffer, int offset);
    protected ByteConverter()
    {
    }
    static ByteConverter()
    {
        ByteConverter.littleEndian = new epz();
        ByteConverter.bigEndian = new BigEndianCodec();
    }
    public static epz GetLittleEndianCodec()
    {
        return ByteConverter.littleEndian;
    }
    public static BigEndianCodec GetBigEndianCodec()
    {
        return ByteConverter.bigEndian;
    }
    public int SingleToBits(float value)
    {
        return new ByteConverter.IntFloatUnion(value).GetInt32();
    }
    public float BitsToSingle(int value)
    {
        return new ByteConverter.IntFloatUnion(value).GetSingle();
    }
    /// <summary>
    /// Bypasses ReadRaw, so byte order plays no part; BitConverter.ToBoolean treats any nonzero
    /// byte as true.
    /// </summary>
    public bool ReadBoolean(byte[] buffer, int offset)
    {
        ByteConverter.CheckArguments(buffer, offset, 1);
        return System.BitConverter.ToBoolean(buffer, offset);
    }
    public char ReadChar(byte[] buffer, int offset)
    {
        return (char)this.ReadValue(buffer, offset, 2);
    }
    public float ReadSingle(byte[] buffer, int offset)
    {
        return this.BitsToSingle(this.ReadInt32(buffer, offset));
    }
    public short ReadInt16(byte[] buffer, int offset)
    {
        // The cast keeps only the low 16 bits of the long, so a raw 0xFFFF becomes -1 here and
        // 65535 in ReadUInt16.
        return (short)this.ReadValue(buffer, offset, 2);
    }
    public int ReadInt32(byte[] buffer, int offset)
    {
        return (int)this.ReadValue(buffer, offset, 4);
    }
    public long ReadInt64(byte[] buffer, int offset)
    {
        return this.ReadValue(buffer, offset, 8);
    }
    public ushort ReadUInt16(byte[] buffer, int offset)
    {
        return (ushort)this.ReadValue(buffer, offset, 2);
    }
    public uint ReadUInt32(byte[] buffer, int offset)
    {
        return (uint)this.ReadValue(buffer, offset, 4);
    }
    public ulong ReadUInt64(byte[] buffer, int offset)
    {
        return (ulong)this.ReadValue(buffer, offset, 8);
    }
    /// <summary>
    /// Accepts offsets from 0 to buffer.Length - size inclusive; for a 10-byte buffer and size 4
    /// that is 0 through 6. A buffer shorter than size makes the upper bound negative, so every
    /// offset is rejected.
    /// </summary>
    private static void CheckArguments(byte[] buffer, int offset, int size)
    {
        if (buffer == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522706785));
        }
        if (offset < 0 || offset > buffer.Length - size)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522706794));
        }
    }
    private long ReadValue(byte[] buffer, int offset, int size)
    {
        ByteConverter.CheckArguments(buffer, offset, size);
        return this.ReadRaw(buffer, offset, size);
    }
    /// <summary>
    /// BitConverter.ToString writes each byte as two uppercase hex digits joined by hyphens, such
    /// as "0A-FF".
    /// </summary>
    public static string ToHexString(byte[] buffer)
    {
        return System.BitConverter.ToString(buffer);
    }
    public static string ToHexString(byte[] buffer, int offset)
    {
        return System.BitConverter.ToString(buffer, offset);
    }
    public static string ToHexString(byte[] buffer, int offset, int length)
    {
        return System.BitConverter.ToString(buffer, offset, length);
    }
    /// <summary>
    /// Reads four consecutive 32-bit words at offset, offset+4, offset+8 and offset+12, each
    /// range-checked on its own, in the order the decimal(int[]) constructor expects; that
    /// constructor throws ArgumentException when the last word is not a valid sign-and-scale word.
    /// </summary>
    public decimal ReadDecimal(byte[] buffer, int offset)
    {
        int[] array = new int[4];
        for (int i = 0; i < 4; i++)
        {
            array[i] = this.ReadInt32(buffer, offset + i * 4);
        }
        return new decimal(array);
    }
    /// <summary>
    /// Lays the four words from decimal.GetBits end to end in a new 16-byte array, in the same
    /// order ReadDecimal reads them back.
    /// </summary>
    public byte[] GetBytes(decimal value)
    {
        byte[] array = new byte[16];
        int[] bits = decimal.GetBits(value);
        for (int i = 0; i < 4; i++)
        {
            this.WriteRaw((long)bits[i], 4, array, i * 4);
        }
        return array;
    }
    /// <summary>
    /// Needs 16 writable bytes from offset; WriteRaw is called directly for each word, so argument
    /// checking here rests on WriteRaw and on array indexing.
    /// </summary>
    public void WriteDecimal(decimal value, byte[] buffer, int offset)
    {
        int[] bits = decimal.GetBits(value);
        for (int i = 0; i < 4; i++)
        {
            this.WriteRaw((long)bits[i], 4, buffer, i * 4 + offset);
        }
    }
    /// <summary>
    /// Allocates exactly size bytes and writes at offset 0, so the WriteValue bounds check is met
    /// by construction.
    /// </summary>
    private byte[] GetBytes(long value, int size)
    {
        byte[] array = new byte[size];
        this.WriteValue(value, size, array, 0);
        return array;
    }
    public byte[] GetBytes(bool value)
    {
        return System.BitConverter.GetBytes(value);
    }
    public byte[] GetBytes(char value)
    {
        return this.GetBytes((long)value, 2);
    }
    public byte[] GetBytes(short value)
    {
        return this.GetBytes((long)value, 2);
    }
    public byte[] GetBytes(int value)
    {
        return this.GetBytes((long)value, 4);
    }
    public byte[] GetBytes(long value)
    {
        return this.GetBytes(value, 8);
    }
    public byte[] GetBytes(float value)
    {
        // Goes through SingleToBits, so the raw IEEE 754 bit pattern is written, not a rounded
        // integer.
        return this.GetBytes((long)this.SingleToBits(value), 4);
    }
    public byte[] GetBytes(ushort value)
    {
        return this.GetBytes((long)value, 2);
    }
    public byte[] GetBytes(uint value)
    {
        return this.GetBytes((long)value, 4);
    }
    public byte[] GetBytes(ulong value)
    {
        // The ulong to long cast keeps all 64 bits, so values above long.MaxValue reach WriteRaw
        // as negative longs with the same bits.
        return this.GetBytes((long)value, 8);
    }
    /// <summary>
    /// Requires buffer.Length &gt;= offset + size; with an 8-byte buffer and size 4 the largest
    /// accepted offset is 4.
    /// </summary>
    private void WriteValue(long value, int size, byte[] buffer, int offset)
    {
        if (buffer == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522706783), StringTable.GetString(1522706752));
        }
        if (buffer.Length < offset + size)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522706722));
        }
        this.WriteRaw(value, size, buffer, offset);
    }
    public void WriteBoolean(bool value, byte[] buffer, int offset)
    {
        // Stores true as the single byte 1 and false as 0.
        this.WriteValue((long)((value ? 1 : 0)), 1, buffer, offset);
    }
    public void WriteChar(char value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 2, buffer, offset);
    }
    public void WriteInt16(short value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 2, buffer, offset);
    }
    public void WriteInt32(int value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 4, buffer, offset);
    }
    public void WriteInt64(long value, byte[] buffer, int offset)
    {
        this.WriteValue(value, 8, buffer, offset);
    }
    public void WriteSingle(float value, byte[] buffer, int offset)
    {
        this.WriteValue((long)this.SingleToBits(value), 4, buffer, offset);
    }
    public void WriteUInt16(ushort value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 2, buffer, offset);
    }
    public void WriteUInt32(uint value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 4, buffer, offset);
    }
    public void WriteUInt64(ulong value, byte[] buffer, int offset)
    {
        this.WriteValue((long)value, 8, buffer, offset);
    }
}
