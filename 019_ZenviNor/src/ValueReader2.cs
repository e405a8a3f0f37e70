/// <summary>
/// Wraps a BinaryStreamReader and offers small typed reads over it, along with access to the source
/// and a TableReader2 built on this reader.
/// </summary>
internal sealed class ValueReader2
{
    private readonly BinaryStreamReader reader;

    internal ValueReader2(BinaryStreamReader source)
    {
        reader = source;
    }

    internal short ReadSignedByte()
    {
        return this.reader.ReadByte();
    }

    internal ushort ReadUShort()
    {
        return this.reader.ReadBigEndianUInt16();
    }

    internal short ReadSmallValue()
    {
        return this.reader.ReadByte();
    }

    internal int[] ReadPackedInts(short width, int count)
    {
        // Each value is built from width bytes with the most significant byte first. For example,
        // width 3 with the bytes 01 02 03 gives 0x010203, which is 66051. The shift happens only
        // between bytes, so the last byte is never shifted. A width above 4 pushes the earliest
        // bytes out of the 32-bit int, and a width of 0 leaves every value 0.
        int[] values = new int[count];
        byte[] bytes = this.reader.ReadBytes(width * count);
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < width; j++)
            {
                values[i] |= bytes[i * width + j];
                if (width - j - 1 > 0)
                {
                    values[i] <<= 8;
                }
            }
        }
        return values;
    }

    internal BinaryStreamReader GetSource()
    {
        return this.reader;
    }

    internal TableReader2 CreateSubReader()
    {
        return new TableReader2(this);
    }
}
