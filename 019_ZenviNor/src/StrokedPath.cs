/*
 * Holds a point list, a stroke width and a brush kind, and when rendered hands the points as
 * vectors, the brush kind as a polygon fill mode, and the width to the bridge's Import.
 */
using ZenviNor;

internal sealed class StrokedPath : DrawingOperation
{
    private FlagKind3 brush;

    private PointF[] points;

    private float width;

    public FlagKind3 GetBrush()
    {
        return brush;
    }

    public void SetBrush(FlagKind3 value)
    {
        brush = value;
    }

    public PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(PointF[] value)
    {
        points = value;
    }

    public float GetWidth()
    {
        return width;
    }

    public void SetWidth(float value)
    {
        width = value;
    }

    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        // The cast keeps the numeric value, so each brush kind maps to the fill mode with the same
        // number.
        bridge.Import(resource, PointExtensions.ToVectorArray(GetPoints()), (PolygonFillMode)brush, GetWidth());
    }
}
