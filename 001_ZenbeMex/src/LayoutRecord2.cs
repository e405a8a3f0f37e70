/// <summary>
/// A fixed record of five 16-bit values plus two int values that are not serialized.
/// </summary>
internal abstract class LayoutRecord2
{
    public abstract void WriteContent(RecordWriter5 writer);

    protected LayoutRecord2()
    {
    }

    /// <summary>
    /// Writes kind, width, depth, height and extra in that order; ReadFrom reads the same order.
    /// </summary>
    public void WriteTo(RecordWriter5 writer)
    {
        writer.WriteInt(GetKind());
        writer.WriteInt(GetWidth());
        writer.WriteInt(GetDepth());
        writer.WriteInt(GetHeight());
        writer.WriteInt(GetExtra());
    }

    public static LayoutRecord2 Read(EndianBinaryReader reader)
    {
        short type = reader.ReadInt16();
        // Peeks the first Int16 to pick the reader, then rewinds so the chosen reader sees the
        // full record.
        reader.BaseStream.Position -= 2;

        // A negative first value selects the extended record format.
        if (type < 0)
        {
            return ExtendedRecordReader.Create(reader);
        }
        else
        {
            return GlyphMetricsTable.Read3(reader);
        }
    }

    protected void ReadFrom(EndianBinaryReader reader)
    {
        SetKind(reader.ReadInt16());
        SetWidth(reader.ReadInt16());
        SetDepth(reader.ReadInt16());
        SetHeight(reader.ReadInt16());
        SetExtra(reader.ReadInt16());
    }

    public void Shift(short dx, short dy)
    {
        // Count is set from width minus dx, and index then uses that new count plus dy.
        SetCount(GetWidth() - dx);
        SetIndex(GetCount() + dy);
    }

    public bool IsZero()
    {
        return GetKind() == 0;
    }

    public bool IsNegative()
    {
        return GetKind() < 0;
    }

    public short GetKind()
    {
        return kind;
    }

    public void SetKind(short value)
    {
        kind = value;
    }

    public short GetWidth()
    {
        return width;
    }

    public void SetWidth(short value)
    {
        width = value;
    }

    public short GetHeight()
    {
        return height;
    }

    public void SetHeight(short value)
    {
        height = value;
    }

    public short GetDepth()
    {
        return depth;
    }

    public void SetDepth(short value)
    {
        depth = value;
    }

    public short GetExtra()
    {
        return extra;
    }

    public void SetExtra(short value)
    {
        extra = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    private short kind;
    private short width;
    private short height;
    private short depth;
    private short extra;
    private int count;
    private int index;
}
