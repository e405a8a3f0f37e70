/// <summary>
/// Mutable holder for parse state. It stores grid dimensions (columns, rows, stride and depth), an
/// unsigned offset and length, flag bits, child decoder workspaces, and two wavelet trees labelled
/// header and footer. It has no logic. Each getter returns its field and each setter overwrites it
/// without validation, so callers must keep the values consistent with one another.
/// </summary>
internal sealed class ParseState2
{

    private int columns;

    private int rows;

    private int stride;

    private int depth;

    private uint offset;

    private uint length;

    private DecoderWorkspace[] children;

    private uint flags;

    private WaveletTree header;

    private WaveletTree footer;

    public ParseState2()
    {
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        columns = value;
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        rows = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it are seen by every holder of this
    /// state.
    /// </summary>
    public DecoderWorkspace[] GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Keeps the caller's array reference rather than a copy.
    /// </summary>
    public void SetChildren(DecoderWorkspace[] value)
    {
        children = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public WaveletTree GetHeader()
    {
        return header;
    }

    public void SetHeader(WaveletTree value)
    {
        header = value;
    }

    public WaveletTree GetFooter()
    {
        return footer;
    }

    public void SetFooter(WaveletTree value)
    {
        footer = value;
    }

}
