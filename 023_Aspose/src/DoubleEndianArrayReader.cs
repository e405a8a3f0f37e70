/*
 * Decodes raw bytes into typed numeric arrays for the ByteSource2 base, which is told through
 * Endianness that the data is big-endian. Each Decode override cuts the input into fixed-width
 * slots and passes each slot's start offset to a ByteConverter routine. The slots are 8 bytes for
 * double, long and ulong, 4 for float, int and uint, and 2 for short and ushort.
 */
using System.Collections.Generic;

internal class DoubleEndianArrayReader : ByteSource2
{
    public DoubleEndianArrayReader(byte[] data) : base(data)
    {
    }

    public DoubleEndianArrayReader(byte[] data, int offset) : base(data, offset)
    {
    }

    public DoubleEndianArrayReader(byte[] data, int offset, int length) : base(data, offset, length)
    {
    }

    public DoubleEndianArrayReader(ByteBuffer buffer) : base(buffer)
    {
    }

    /// <summary>
    /// The base class reads this to learn the byte order, and this reader always answers BigEndian.
    /// </summary>
    protected internal override ByteOrder Endianness()
    {
        return ByteOrder.BigEndian;
    }

    protected override double[] DecodeDoubleArray(byte[] data)
    {
        // Integer division drops any tail shorter than one element: 20 bytes yield 2 doubles and
        // the last 4 bytes are never read, while fewer than 8 bytes give an empty array.
        double[] array = new double[(data.Length / 8)];
        for (int i = 0; i < (data.Length / 8); i++)
        {
            array[i] = ByteConverter.jbk(data, i * 8);
        }
        return array;
    }

    protected override float[] DecodeSingleArray(byte[] data)
    {
        float[] array = new float[(data.Length / 4)];
        for (int i = 0; i < (data.Length / 4); i++)
        {
            array[i] = ByteConverter.jbj(data, i * 4);
        }
        return array;
    }

    protected override int[] DecodeInt32Array(byte[] data)
    {
        int[] array = new int[(data.Length / 4)];
        for (int i = 0; i < (data.Length / 4); i++)
        {
            array[i] = ByteConverter.d((IList<byte>)data, (i * 4));
        }
        return array;
    }

    protected override short[] DecodeInt16Array(byte[] data)
    {
        short[] array = new short[(data.Length / 2)];
        for (int i = 0; i < (data.Length / 2); i++)
        {
            array[i] = ByteConverter.jbm(data, i * 2);
        }
        return array;
    }

    protected override uint[] DecodeUInt32Array(byte[] data)
    {
        uint[] array = new uint[(data.Length / 4)];
        for (int i = 0; i < (data.Length / 4); i++)
        {
            // The unsigned results reuse the signed decoders and a cast, which in the default
            // unchecked context keeps the bit pattern, so a decoded -1 becomes 4294967295 here
            // (and 65535 for ushort).
            array[i] = (uint)ByteConverter.d((IList<byte>)data, (i * 4));
        }
        return array;
    }

    protected override ushort[] DecodeUInt16Array(byte[] data)
    {
        ushort[] array = new ushort[(data.Length / 2)];
        for (int i = 0; i < (data.Length / 2); i++)
        {
            array[i] = (ushort)ByteConverter.jbm(data, i * 2);
        }
        return array;
    }

    protected override long[] DecodeInt64Array(byte[] data)
    {
        long[] array = new long[(data.Length / 8)];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ByteConverter.d(data, (i * 8));
        }
        return array;
    }

    protected override ulong[] DecodeUInt64Array(byte[] data)
    {
        ulong[] array = new ulong[(data.Length / 8)];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ByteConverter.jbi(data, i * 8);
        }
        return array;
    }
}
