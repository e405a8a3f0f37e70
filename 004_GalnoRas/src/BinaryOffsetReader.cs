/// <summary>
/// Wraps a BinaryStreamReader2 and records the stream position at construction, so that
/// SeekRelative measures every offset from that start point. Fixed-width reads pass straight to the
/// inner reader. ReadShort and ReadByteAsShort both read a single byte, and ReadUInt16 and
/// ReadUInt16Direct both read with ReadUInt16Reversed. CreateLookup hands the reader itself to
/// ByteSegmentTable.ReadFrom, which then reads from the current position.
/// </summary>
internal sealed class BinaryOffsetReader
{
    private readonly BinaryStreamReader2 reader;
    private readonly long startPosition;

    public BinaryOffsetReader(BinaryStreamReader2 i)
    {
        reader = i;
        // Captured once here, so later stream moves do not change the base that SeekRelative adds
        // to.
        startPosition = i.BaseStream.Position;
    }

    public byte[] ReadBytes(int count)
    {
        return reader.ReadBytes(count);
    }

    public short ReadShort()
    {
        return (short)reader.ReadUInt8();
    }

    public ushort ReadUInt16()
    {
        return reader.ReadUInt16Reversed();
    }

    public ushort ReadUInt16Direct()
    {
        return reader.ReadUInt16Reversed();
    }

    public short ReadByteAsShort()
    {
        return reader.ReadUInt8();
    }

    /// <summary>
    /// Reads nObjects entries of offSize bytes each: 1 reads a byte, 2 and 4 use the reversed
    /// readers, and 3 uses ReadInt24. For example, offSize 2 with nObjects 3 consumes 6 bytes. Any
    /// other size throws, but only on the first iteration, so nObjects 0 returns an empty array
    /// whatever offSize is.
    /// </summary>
    public int[] ReadOffsets(short offSize, int nObjects)
    {
        var array = new int[nObjects];
        for (int i = 0; i < nObjects; i++)
        {
            switch (offSize)
            {
                case 1:
                    array[i] = reader.ReadUInt8();
                    break;
                case 2:
                    array[i] = reader.ReadUInt16Reversed();
                    break;
                case 3:
                    array[i] = reader.ReadInt24();
                    break;
                case 4:
                    array[i] = (int)reader.ReadUInt32Reversed();
                    break;
                default:
                    throw new System.InvalidOperationException("Unexpected offset size.");
            }
        }
        return array;
    }

    public ByteSegmentTable CreateLookup()
    {
        return ByteSegmentTable.ReadFrom(this);
    }

    public void SeekRelative(int ap)
    {
        // Absolute seek from the recorded start: with a start of 100 and ap 20, the stream lands
        // at 120.
        reader.BaseStream.Position = startPosition + ap;
    }

    public global::System.IO.Stream GetBaseStream()
    {
        return reader.BaseStream;
    }
}
