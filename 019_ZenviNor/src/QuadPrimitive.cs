/// <summary>
/// Stores four corner points and fills them as one shape with the given pen, after converting each
/// corner to a vector. The corners are passed to Fill in the order first, third, fourth, second.
/// For corners (0,0), (1,0), (0,1) and (1,1), the path runs (0,0), (0,1), (1,1), (1,0), which
/// traces the square's outline instead of crossing it.
/// </summary>
internal sealed class QuadPrimitive : CadDrawingWriterBase
{
    private ZenviNor.PointF _firstCorner;
    private ZenviNor.PointF _secondCorner;
    private ZenviNor.PointF _thirdCorner;
    private ZenviNor.PointF _fourthCorner;

    public ZenviNor.PointF GetFirstCorner()
    {
        return _firstCorner;
    }

    public void SetFirstCorner(ZenviNor.PointF value)
    {
        _firstCorner = value;
    }

    public ZenviNor.PointF GetSecondCorner()
    {
        return _secondCorner;
    }

    public void SetSecondCorner(ZenviNor.PointF value)
    {
        _secondCorner = value;
    }

    public ZenviNor.PointF GetThirdCorner()
    {
        return _thirdCorner;
    }

    public void SetThirdCorner(ZenviNor.PointF value)
    {
        _thirdCorner = value;
    }

    public ZenviNor.PointF GetFourthCorner()
    {
        return _fourthCorner;
    }

    public void SetFourthCorner(ZenviNor.PointF value)
    {
        _fourthCorner = value;
    }

    protected override void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen)
    {
        bridge.Fill(pen, PointExtensions.ToVector(_firstCorner), PointExtensions.ToVector(_thirdCorner),
            PointExtensions.ToVector(_fourthCorner), PointExtensions.ToVector(_secondCorner));
    }
}
