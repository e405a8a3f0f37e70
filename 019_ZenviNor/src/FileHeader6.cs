/// <summary>
/// Holds ten header fields that only Read can set, because every setter is private. Read consumes
/// the fields from a ByteStreamReader2 in a fixed order and skips two spans along the way, without
/// checking any of the values.
/// </summary>
internal sealed class FileHeader6
{
    private uint flags;
    private int width;
    private int height;
    private int depth;
    private int rows;
    private int columns;
    private int pitch;
    private int offset;
    private int length;
    private int count;

    public uint GetFlags()
    {
        return this.flags;
    }

    private void SetFlags(uint value)
    {
        this.flags = value;
    }

    public int GetWidth()
    {
        return this.width;
    }

    private void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    private void SetHeight(int value)
    {
        this.height = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    private void SetDepth(int value)
    {
        this.depth = value;
    }

    public int GetRows()
    {
        return this.rows;
    }

    private void SetRows(int value)
    {
        this.rows = value;
    }

    public int GetColumns()
    {
        return this.columns;
    }

    private void SetColumns(int value)
    {
        this.columns = value;
    }

    public int GetPitch()
    {
        return this.pitch;
    }

    private void SetPitch(int value)
    {
        this.pitch = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    private void SetOffset(int value)
    {
        this.offset = value;
    }

    public int GetLength()
    {
        return this.length;
    }

    private void SetLength(int value)
    {
        this.length = value;
    }

    public int GetCount()
    {
        return this.count;
    }

    private void SetCount(int value)
    {
        this.count = value;
    }

    public void Read(ByteStreamReader2 reader)
    {
        // With 4-byte integers the layout is flags at 0 and width at 4, then height at 20, depth
        // at 24, rows at 32, columns at 36, pitch at 40, offset at 44, length at 48 and count at
        // 52, which is 56 bytes in all.
        this.SetFlags(reader.ReadUInt32());
        this.SetWidth(reader.ReadInt32());
        // These 12 bytes, at offsets 8 to 19, are passed over without being stored.
        reader.Skip(12UL);
        this.SetHeight(reader.ReadInt32());
        this.SetDepth(reader.ReadInt32());
        // The integer at offset 28 is read only to advance the reader, and its value is thrown
        // away.
        reader.ReadInt32();
        this.SetRows(reader.ReadInt32());
        this.SetColumns(reader.ReadInt32());
        this.SetPitch(reader.ReadInt32());
        this.SetOffset(reader.ReadInt32());
        this.SetLength(reader.ReadInt32());
        this.SetCount(reader.ReadInt32());
    }
}
