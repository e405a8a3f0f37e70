/// <summary>
/// Holds one record entry built on a RecordBase4: an Extent, three shorts for first row, first
/// column and last column, a short flags value and a FormatInfo. Each field is private and reached
/// only through a paired Get/Set method that stores or returns the value as-is with no checks, so
/// negative shorts and null references are kept unchanged.
/// </summary>
internal sealed class RecordEntry : BaseHeader
{
    public RecordEntry(RecordBase4 record)
        : base(record)
    {
    }

    internal Extent GetExtent()
    {
        return this.extent;
    }

    internal void SetExtent(Extent value)
    {
        this.extent = value;
    }

    internal short GetFirstRow()
    {
        return this.firstRow;
    }

    internal void SetFirstRow(short value)
    {
        this.firstRow = value;
    }

    internal short GetFirstColumn()
    {
        return this.firstColumn;
    }

    internal void SetFirstColumn(short value)
    {
        this.firstColumn = value;
    }

    internal short GetLastColumn()
    {
        return this.lastColumn;
    }

    internal void SetLastColumn(short value)
    {
        this.lastColumn = value;
    }

    internal short GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(short value)
    {
        this.flags = value;
    }

    internal FormatInfo GetFormat()
    {
        return this.format;
    }

    internal void SetFormat(FormatInfo value)
    {
        this.format = value;
    }

    private Extent extent;

    private short firstRow;

    private short firstColumn;

    private short lastColumn;

    private short flags;

    private FormatInfo format;
}
