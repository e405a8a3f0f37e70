/// <summary>
/// Holds image metadata values.
/// </summary>
internal sealed class ImageMetadata
{
    #region Fields

    /// <summary>
    /// The width.
    /// </summary>
    private int width;

    /// <summary>
    /// The height.
    /// </summary>
    private int height;

    /// <summary>
    /// The row count.
    /// </summary>
    private int rowCount;

    /// <summary>
    /// The column count.
    /// </summary>
    private int columnCount;

    /// <summary>
    /// The start offset.
    /// </summary>
    private uint offsetStart;

    /// <summary>
    /// The end offset.
    /// </summary>
    private uint offsetEnd;

    /// <summary>
    /// The entries.
    /// </summary>
    private LazyBlockStore[] entries;

    /// <summary>
    /// The checksum.
    /// </summary>
    private uint checksum;

    /// <summary>
    /// The primary table.
    /// </summary>
    private BlockTree primaryTable;

    /// <summary>
    /// The secondary table.
    /// </summary>
    private BlockTree secondaryTable;

    #endregion

    #region Accessors

    /// <summary>
    /// Gets the width.
    /// </summary>
    public int GetWidth()
    {
        // Width, height, row and column counts are stored as given; no accessor checks range or
        // sign.
        return this.width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    public void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public int GetHeight()
    {
        return this.height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    public void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Gets the row count.
    /// </summary>
    public int GetRowCount()
    {
        return this.rowCount;
    }

    /// <summary>
    /// Sets the row count.
    /// </summary>
    public void SetRowCount(int value)
    {
        this.rowCount = value;
    }

    /// <summary>
    /// Gets the column count.
    /// </summary>
    public int GetColumnCount()
    {
        return this.columnCount;
    }

    /// <summary>
    /// Sets the column count.
    /// </summary>
    public void SetColumnCount(int value)
    {
        this.columnCount = value;
    }

    /// <summary>
    /// Gets the start offset.
    /// </summary>
    public uint GetOffsetStart()
    {
        // The start and end offsets are unsigned and independent, so nothing here keeps the start
        // below the end.
        return this.offsetStart;
    }

    /// <summary>
    /// Sets the start offset.
    /// </summary>
    public void SetOffsetStart(uint value)
    {
        this.offsetStart = value;
    }

    /// <summary>
    /// Gets the end offset.
    /// </summary>
    public uint GetOffsetEnd()
    {
        return this.offsetEnd;
    }

    /// <summary>
    /// Sets the end offset.
    /// </summary>
    public void SetOffsetEnd(uint value)
    {
        this.offsetEnd = value;
    }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    public LazyBlockStore[] GetEntries()
    {
        // The array reference itself is handed out and stored, so changes made through it by a
        // caller show up here too.
        return this.entries;
    }

    /// <summary>
    /// Sets the entries.
    /// </summary>
    public void SetEntries(LazyBlockStore[] value)
    {
        this.entries = value;
    }

    /// <summary>
    /// Gets the checksum.
    /// </summary>
    public uint GetChecksum()
    {
        // The checksum is only held; this class never computes or compares it.
        return this.checksum;
    }

    /// <summary>
    /// Sets the checksum.
    /// </summary>
    public void SetChecksum(uint value)
    {
        this.checksum = value;
    }

    /// <summary>
    /// Gets the primary table.
    /// </summary>
    public BlockTree GetPrimaryTable()
    {
        // Both tables may be null until set; the getters return whatever was last stored.
        return this.primaryTable;
    }

    /// <summary>
    /// Sets the primary table.
    /// </summary>
    public void SetPrimaryTable(BlockTree value)
    {
        // Setting one table leaves the other untouched, so the two can be assigned in either
        // order.
        this.primaryTable = value;
    }

    /// <summary>
    /// Gets the secondary table.
    /// </summary>
    public BlockTree GetSecondaryTable()
    {
        return this.secondaryTable;
    }

    /// <summary>
    /// Sets the secondary table.
    /// </summary>
    public void SetSecondaryTable(BlockTree value)
    {
        this.secondaryTable = value;
    }

    #endregion
}
