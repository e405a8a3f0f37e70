/// <summary>
/// Stores a brush, a transform and start and end offsets through get and set pairs, and builds a
/// PathGeometry from the target only when it is first needed.
/// </summary>
internal sealed class BrushRecord : NamedReference2
{
    public BrushRecord(CacheContext doc) : base(doc)
    {
    }

    public BrushSpec GetBrush()
    {
        return brush;
    }

    public void SetBrush(BrushSpec value)
    {
        brush = value;
    }

    public TransformSpec GetTransform()
    {
        return transform;
    }

    public void SetTransform(TransformSpec value)
    {
        transform = value;
    }

    public double GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(double value)
    {
        startOffset = value;
    }

    public double GetEndOffset()
    {
        return endOffset;
    }

    public void SetEndOffset(double value)
    {
        endOffset = value;
    }

    public PathGeometry GetPath()
    {
        if (path == null)
        {
            // Built on the first call from GetTarget().afir() and then cached, so later calls
            // return this same instance even if the target changes.
            path = new PathGeometry(GetTarget().afir());
        }

        return path;
    }

    private PathGeometry path;
    private BrushSpec brush;
    private TransformSpec transform;
    /// <summary>
    /// Both offsets stay NaN until a setter runs, and any comparison with NaN is false.
    /// </summary>
    private double startOffset = double.NaN;
    private double endOffset = double.NaN;
}
