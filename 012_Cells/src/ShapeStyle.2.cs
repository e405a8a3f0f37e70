/// <summary>
/// Holds a fill brush and a line pen behind plain getters and setters, and neither setter checks or
/// transforms its value.
/// </summary>
internal sealed class ShapeStyle : Expression
{
    protected Brush2 fillBrush;

    protected IPoint linePen;

    public Brush2 GetFillBrush()
    {
        return fillBrush;
    }

    public void SetFillBrush(Brush2 brush)
    {
        fillBrush = brush;
    }

    public IPoint GetLinePen()
    {
        return linePen;
    }

    public void SetLinePen(IPoint pen)
    {
        linePen = pen;
    }
}
