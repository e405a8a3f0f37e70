/// <summary>
/// Record that carries header values: a block extent, eight 16-bit size, position and flag fields,
/// and a FormatInfo, each behind a get/set pair that does no validation. The base constructor
/// receives another RecordBase4, so this record starts from that record's base state while its own
/// fields keep their defaults until they are set.
/// </summary>
internal sealed class ImageHeader2 : RecordBase4
{
    private Extent block;
    /// <summary>
    /// Stored as ushort, so each dimension lies between 0 and 65535, and a caller that holds an int
    /// must cast it explicitly.
    /// </summary>
    private ushort width;
    private ushort height;
    private ushort depth;
    /// <summary>
    /// Edge values are unsigned too, and arithmetic such as right minus left promotes to int, so a
    /// right below left gives a negative number rather than wrapping.
    /// </summary>
    private ushort left;
    private ushort top;
    private ushort right;
    private ushort bottom;
    /// <summary>
    /// The flags are kept as raw bits, and nothing in this record interprets them.
    /// </summary>
    private ushort flags;
    private FormatInfo extra;

    public ImageHeader2(RecordBase4 record)
        : base(record)
    {
    }

    internal Extent GetBlock()
    {
        return this.block;
    }

    internal void SetBlock(Extent value)
    {
        this.block = value;
    }

    internal ushort GetWidth()
    {
        return this.width;
    }

    internal void SetWidth(ushort value)
    {
        this.width = value;
    }

    internal ushort GetHeight()
    {
        return this.height;
    }

    internal void SetHeight(ushort value)
    {
        this.height = value;
    }

    internal ushort GetDepth()
    {
        return this.depth;
    }

    internal void SetDepth(ushort value)
    {
        this.depth = value;
    }

    internal ushort GetLeft()
    {
        return this.left;
    }

    internal void SetLeft(ushort value)
    {
        this.left = value;
    }

    internal ushort GetTop()
    {
        return this.top;
    }

    internal void SetTop(ushort value)
    {
        this.top = value;
    }

    internal ushort GetRight()
    {
        return this.right;
    }

    internal void SetRight(ushort value)
    {
        this.right = value;
    }

    internal ushort GetBottom()
    {
        return this.bottom;
    }

    internal void SetBottom(ushort value)
    {
        this.bottom = value;
    }

    internal ushort GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(ushort value)
    {
        this.flags = value;
    }

    internal FormatInfo GetExtra()
    {
        return this.extra;
    }

    internal void SetExtra(FormatInfo value)
    {
        this.extra = value;
    }
}
