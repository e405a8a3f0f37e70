/*
 * Stores a polyline's points and draws it by handing the pen and the points, converted to a vector
 * array, to the render bridge's Group call.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PolylineGraphic : CadDrawingWriterBase
{
    private PointF[] points;

    public PointF[] GetPoints()
    {
        return this.points;
    }

    public void SetPoints(PointF[] value)
    {
        this.points = value;
    }

    protected override void WriteWithResource(
        RasterCanvas canvas,
        RasterImage3 image,
        RenderBridge bridge,
        Pen4 pen)
    {
        bridge.Group(pen, PointExtensions.ToVectorArray(this.points));
    }
}
