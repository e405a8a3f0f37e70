/*
 * Holds a start point and an end point with plain getters and setters. When written, it converts
 * both points to vectors and connects them with the given pen through the render bridge.
 */
using ZenviNor;

internal sealed class PointPairShape : CadDrawingWriterBase
{
    private PointF startPoint;

    private PointF endPoint;

    public PointF GetStartPoint()
    {
        return startPoint;
    }

    public void SetStartPoint(PointF value)
    {
        startPoint = value;
    }

    public PointF GetEndPoint()
    {
        return endPoint;
    }

    public void SetEndPoint(PointF value)
    {
        endPoint = value;
    }

    protected override void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen)
    {
        bridge.Connect(pen, PointExtensions.ToVector(startPoint), PointExtensions.ToVector(endPoint));
    }
}
