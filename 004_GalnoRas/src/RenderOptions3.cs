/// <summary>
/// Holds paging and output settings on top of the base layout. Position and Offset start at 0,
/// Limit at 300 and Format at Html. The Limit setter ignores zero and negative values and keeps the
/// previous limit.
/// </summary>
internal sealed class RenderOptions3 : ShardLayout
{
    private int _limit;
    private int _position;
    private int _offset;
    private FormatKind2 _format;

    public RenderOptions3(int[] pageNumbers, DocumentFormat documentFormat, string fileName)
        : base(documentFormat, fileName, pageNumbers)
    {
        Position = 0;
        Offset = 0;
        Limit = 300;
        Format = FormatKind2.Html;
    }

    public int Position
    {
        get { return _position; }
        set { _position = value; }
    }

    public int Offset
    {
        get { return _offset; }
        set { _offset = value; }
    }

    public int Limit
    {
        get { return _limit; }
        set
        {
            if (value > 0)
                _limit = value;
        }
    }

    public FormatKind2 Format
    {
        get { return _format; }
        set { _format = value; }
    }
}
