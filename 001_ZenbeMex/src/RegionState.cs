/*
 * Loads a rectangle and two points through successive aghx() calls in LoadState, keeps them in
 * private fields, and hands all three to ShapeFactory2.bqpb to build the shape.
 */
using System.Drawing;

internal sealed class RegionState : ShapeCommand
{
    private RectangleF bounds;
    private PointF startPoint;
    private PointF endPoint;

    public RegionState()
    {
    }

    protected override void LoadState()
    {
        SetBounds(aghx().clyh());
        // Both points come from repeated clye() calls, so their order decides which value becomes
        // the start point and which the end point.
        SetStartPoint(aghx().clye());
        SetEndPoint(aghx().clye());
    }

    public override Brush4 CreateShape()
    {
        return ShapeFactory2.bqpb(GetBounds(), GetStartPoint(), GetEndPoint());
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(RectangleF d)
    {
        bounds = d;
    }

    public PointF GetStartPoint()
    {
        return startPoint;
    }

    private void SetStartPoint(PointF d)
    {
        startPoint = d;
    }

    public PointF GetEndPoint()
    {
        return endPoint;
    }

    private void SetEndPoint(PointF d)
    {
        endPoint = d;
    }

    /// <summary>
    /// Only the rectangle is checked here; the two points play no part.
    /// </summary>
    public override bool HasEmptyBounds()
    {
        return GetBounds().IsEmpty;
    }
}
