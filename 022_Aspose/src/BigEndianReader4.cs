/*
 * Turns raw byte buffers into arrays of doubles, floats, 32-bit and 16-bit integers, reading each
 * element with its most significant byte first. The constructors only pass a byte array (with
 * optional offset and length) or a stream container to the TIFF stream reader base. Each protected
 * override takes a buffer of read bytes and decodes it element by element.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Reads samples stored in big-endian byte order.
/// </summary>
internal sealed class BigEndianReader4 : TiffStreamReader
{
    public BigEndianReader4(byte[] data) : base(data)
    {
    }

    public BigEndianReader4(byte[] data, int offset) : base(data, offset)
    {
    }

    public BigEndianReader4(byte[] data, int offset, int length) : base(data, offset, length)
    {
    }

    public BigEndianReader4(StreamContainer stream) : base(stream)
    {
    }

    protected override double[] ProcessReadDataDouble(byte[] result)
    {
        // The element count rounds down, so trailing bytes that do not fill a whole element are
        // ignored; for example, a 10-byte buffer yields one double and drops the last 2 bytes.
        double[] data = new double[result.Length / 8];

        for (int i = 0; i < result.Length / 8; i++)
        {
            data[i] = BigEndianConverter.ReadDouble(result, i * 8);
        }

        return data;
    }

    protected override float[] ProcessReadDataFloat(byte[] result)
    {
        float[] data = new float[result.Length / 4];

        for (int i = 0; i < result.Length / 4; i++)
        {
            data[i] = BigEndianConverter.ReadSingle(result, i * 4);
        }

        return data;
    }

    /// <summary>
    /// Despite the name, each element is 4 bytes, the same width as the float and int reads above.
    /// </summary>
    protected override int[] ProcessReadDataLong(byte[] result)
    {
        int[] data = new int[result.Length / 4];

        for (int i = 0; i < result.Length / 4; i++)
        {
            data[i] = BigEndianConverter.ReadInt32(result, i * 4);
        }

        return data;
    }

    protected override short[] ProcessReadDataShort(byte[] result)
    {
        short[] data = new short[result.Length / 2];

        for (int i = 0; i < result.Length / 2; i++)
        {
            data[i] = BigEndianConverter.ReadInt16(result, i * 2);
        }

        return data;
    }

    protected override uint[] ProcessReadDataULong(byte[] result)
    {
        uint[] data = new uint[result.Length / 4];

        for (int i = 0; i < result.Length / 4; i++)
        {
            // The signed value is reinterpreted as unsigned, so bytes FF FF FF FF read as -1
            // become 4294967295.
            data[i] = (uint)BigEndianConverter.ReadInt32(result, i * 4);
        }

        return data;
    }

    protected override ushort[] ProcessReadDataUShort(byte[] result)
    {
        ushort[] data = new ushort[result.Length / 2];

        for (int i = 0; i < result.Length / 2; i++)
        {
            // The same reinterpretation applies here: FF FF reads as -1 and becomes 65535.
            data[i] = (ushort)BigEndianConverter.ReadInt16(result, i * 2);
        }

        return data;
    }
}
