/// <summary>
/// Mutable holder for a shape's style, its point array and its segment array, each read and
/// replaced through plain accessors. The arrays are stored by reference, so changes the caller
/// makes to them afterwards are visible here.
/// </summary>
internal sealed class ShapeGeometry3 : ContextHolder7
{
    private nfe _style;

    private ZenviNor.PointF[] _points;

    private FlagsBase[] _segments;

    public nfe GetStyle()
    {
        return _style;
    }

    public void SetStyle(nfe style)
    {
        _style = style;
    }

    public ZenviNor.PointF[] GetPoints()
    {
        return _points;
    }

    public void SetPoints(ZenviNor.PointF[] points)
    {
        _points = points;
    }

    public FlagsBase[] GetSegments()
    {
        return _segments;
    }

    public void SetSegments(FlagsBase[] segments)
    {
        _segments = segments;
    }
}
