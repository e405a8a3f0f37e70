/// <summary>
/// Reads arrays of numbers whose bytes are stored most significant first.
/// </summary>
internal class BigEndianReader : ArrayReader
{
    protected internal override ByteOrder GetByteOrder()
    {
        return ByteOrder.BigEndian;
    }

    protected override double[] ToDoubleArray(byte[] data)
    {
        // Trailing bytes that do not fill a whole element are ignored; for example 20 bytes yield
        // 2 doubles.
        double[] result = new double[data.Length / 8];
        for (int i = 0; i < data.Length / 8; i++)
        {
            result[i] = BigEndianConverter.ReadDouble(data, i * 8);
        }

        return result;
    }

    protected override float[] ToSingleArray(byte[] data)
    {
        float[] result = new float[data.Length / 4];
        for (int i = 0; i < data.Length / 4; i++)
        {
            result[i] = BigEndianConverter.ReadSingle(data, i * 4);
        }

        return result;
    }

    protected override int[] ToInt32Array(byte[] data)
    {
        int[] result = new int[data.Length / 4];
        for (int i = 0; i < data.Length / 4; i++)
        {
            result[i] = BigEndianConverter.ReadInt32(data, i * 4);
        }

        return result;
    }

    protected override short[] ToInt16Array(byte[] data)
    {
        short[] result = new short[data.Length / 2];
        for (int i = 0; i < data.Length / 2; i++)
        {
            result[i] = BigEndianConverter.ReadInt16(data, i * 2);
        }

        return result;
    }

    protected override uint[] ToUInt32Array(byte[] data)
    {
        uint[] result = new uint[data.Length / 4];
        for (int i = 0; i < data.Length / 4; i++)
        {
            // The bits are reinterpreted, not range checked, so a value such as -1 becomes
            // 4294967295.
            result[i] = (uint)BigEndianConverter.ReadInt32(data, i * 4);
        }

        return result;
    }

    protected override ushort[] ToUInt16Array(byte[] data)
    {
        ushort[] result = new ushort[data.Length / 2];
        for (int i = 0; i < data.Length / 2; i++)
        {
            // Same reinterpretation for 16 bits, so -1 becomes 65535.
            result[i] = (ushort)BigEndianConverter.ReadInt16(data, i * 2);
        }

        return result;
    }

    protected override long[] ToInt64Array(byte[] data)
    {
        long[] result = new long[data.Length / 8];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = BigEndianConverter.ReadInt64(data, i * 8);
        }

        return result;
    }

    protected override ulong[] ToUInt64Array(byte[] data)
    {
        ulong[] result = new ulong[data.Length / 8];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = BigEndianConverter.ReadUInt64(data, i * 8);
        }

        return result;
    }

    public BigEndianReader(byte[] data)
        : base(data)
    {
    }

    public BigEndianReader(byte[] data, int offset)
        : base(data, offset)
    {
    }

    public BigEndianReader(byte[] data, int offset, int count)
        : base(data, offset, count)
    {
    }

    public BigEndianReader(ByteSource source)
        : base(source)
    {
    }
}
