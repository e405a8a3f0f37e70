/// <summary>
/// Parses a PNG hIST chunk into a record of 16-bit values, one read for every two bytes of the
/// chunk payload.
/// </summary>
internal sealed class HistogramSection : PngChunk
{
    public HistogramSection()
    {
    }

    public override ChunkName ChunkType()
    {
        return ChunkName.hIST;
    }

    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        BinaryDataRecord record = new BinaryDataRecord();
        // An odd length leaves its last byte unread: length 7 gives 3 values.
        int count = length / 2;
        record.SetValues(new ushort[count]);
        for (int i = 0; i < count; i++)
        {
            record.GetValues()[i] = stream.ReadUInt16();
        }

        return record;
    }
}
