/// <summary>
/// Reads variable-length entries from a binary stream through an offset table. Entry i runs from
/// offsets[i] to offsets[i + 1], measured from the start of the data range, so there is one more
/// offset than there are entries. The constructor moves the shared stream to the offset range to
/// load the table. Every read then moves the stream again, leaving it where the last entry read
/// ended.
/// </summary>
internal sealed class RecordTable
{
    private readonly BinaryDataReader reader;

    private readonly RangeInfo dataRange;

    private readonly bool isLongFormat;

    private readonly OffsetTable offsets;

    public RecordTable(BinaryDataReader reader, RangeInfo offsetRange, RangeInfo dataRange, bool isLongFormat)
    {
        this.reader = reader;
        this.dataRange = dataRange;
        this.isLongFormat = isLongFormat;
        reader.fkqg.Position = (long)offsetRange.doie;
        offsets = OffsetTable.ebkb(this.reader, offsetRange.doif, isLongFormat);
    }

    public void SeekToEntry(int index)
    {
        reader.fkqg.Position = dataRange.doie + offsets.ebkd()[index];
    }

    public System.Drawing.Rectangle ReadRectangle(int index)
    {
        // The ten-byte minimum matches the five short-sized reads below; the first value is read
        // only to move past it.
        if (GetEntryLength(index) < 10)
        {
            return System.Drawing.Rectangle.Empty;
        }
        SeekToEntry(index);
        reader.emre();
        short left = reader.emre();
        int top = reader.emre();
        int right = reader.emre();
        int bottom = reader.emre();
        return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
    }

    public int GetEntryLength(int index)
    {
        return offsets.ebkd()[index + 1] - offsets.ebkd()[index];
    }

    public byte[] ReadEntryBytes(int index)
    {
        int length = GetEntryLength(index);
        if (length == 0)
        {
            return new byte[0];
        }
        SeekToEntry(index);
        return reader.emra(length);
    }

    public int GetEntryCount()
    {
        return offsets.ebkd().djhx() - 1;
    }

    public bool IsLongFormat()
    {
        return isLongFormat;
    }
}
