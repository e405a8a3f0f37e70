/// <summary>
/// Wraps one ColorRgba so it can act as both a position and an arithmetic value, with every
/// operation delegating to ColorRgba and wrapping the result in a new CurvePoint.
/// </summary>
internal struct CurvePoint : IPositioned<CurvePoint>, IArithmetic<CurvePoint>
{
    public ColorRgba Point;

    public CurvePoint(ColorRgba point)
    {
        Point = point;
    }

    ColorRgba IPositioned<CurvePoint>.Position
    {
        get { return Point; }
        set { Point = value; }
    }

    public CurvePoint Interpolate(CurvePoint first, CurvePoint second, Vector33 weights)
    {
        return new CurvePoint(Point.Interpolate(first.Point, second.Point, weights));
    }

    /// <summary>
    /// Scale blends toward other by amount through Lerp, while Offset passes amount to
    /// ScaleComponents.
    /// </summary>
    public CurvePoint Scale(CurvePoint other, float amount)
    {
        return new CurvePoint(Point.Lerp(other.Point, amount));
    }

    public CurvePoint Offset(float amount)
    {
        return new CurvePoint(Point.ScaleComponents(amount));
    }
}
