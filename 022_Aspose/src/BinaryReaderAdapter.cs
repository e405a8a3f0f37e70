/// <summary>
/// Reads values from a font reader.
/// </summary>
internal sealed class BinaryReaderAdapter
{
    private readonly FontReader reader;

    internal BinaryReaderAdapter(FontReader reader)
    {
        this.reader = reader;
    }

    internal short ReadInt16()
    {
        return reader.ReadInt16();
    }

    internal ushort ReadUInt16()
    {
        return reader.ReadUInt16();
    }

    /// <summary>
    /// Calls the same reader method as ReadInt16.
    /// </summary>
    internal short PeekInt16()
    {
        short value = reader.ReadInt16();
        return value;
    }

    /// <summary>
    /// Reads size * count bytes in one call and builds each value big-endian from its size bytes:
    /// with size 3, bytes 01 02 03 give ((1 &lt;&lt; 8 | 2) &lt;&lt; 8) | 3 = 66051. A zero count
    /// yields an empty array.
    /// </summary>
    internal int[] ReadPackedValues(short size, int count)
    {
        int[] values = new int[count];
        byte[] data = reader.ReadBytes(size * count);
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < size; j++)
            {
                values[i] |= data[i * size + j];
                // No shift follows the last byte, so the final byte stays in the low 8 bits.
                if (size - j - 1 > 0)
                {
                    values[i] = values[i] << 8;
                }
            }
        }

        return values;
    }

    internal FontReader GetReader()
    {
        return reader;
    }

    internal CodeTableReader CreateCursor()
    {
        CodeTableReader cursor = new CodeTableReader(this);
        return cursor;
    }
}
