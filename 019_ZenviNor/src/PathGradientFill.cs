/// <summary>
/// Path-gradient brush data: a path shape with a focus point, both set by the constructor, plus a
/// center color, surround colors and a bounds value, which keep their defaults until they are set.
/// The type is fixed as BrushType3.PathGradient through the base constructor. Every accessor reads
/// or writes its field directly without validation, and the surround-color array is stored and
/// returned as the same reference.
/// </summary>
internal sealed class PathGradientFill : SegmentCollectionBase
{
    private ArgbColor3 centerColor;

    private ArgbColor3[] surroundColors;

    private Offset2D focusPoint;

    private ShapeGroup pathData;

    private Offset2D boundsRect;

    public PathGradientFill(ShapeGroup path, Offset2D focus)
        : base(BrushType3.PathGradient)
    {
        pathData = path;
        focusPoint = focus;
    }

    public ShapeGroup GetPathData()
    {
        return pathData;
    }

    public void SetPathData(ShapeGroup path)
    {
        pathData = path;
    }

    public ArgbColor3 GetCenterColor()
    {
        return centerColor;
    }

    public void SetCenterColor(ArgbColor3 color)
    {
        centerColor = color;
    }

    public Offset2D GetFocusPoint()
    {
        return focusPoint;
    }

    public void SetFocusPoint(Offset2D focus)
    {
        focusPoint = focus;
    }

    public Offset2D GetBoundsRect()
    {
        return boundsRect;
    }

    public void SetBoundsRect(Offset2D bounds)
    {
        boundsRect = bounds;
    }

    public ArgbColor3[] GetSurroundColors()
    {
        return surroundColors;
    }

    public void SetSurroundColors(ArgbColor3[] colors)
    {
        surroundColors = colors;
    }
}
