/*
 * Draws a filled polygon: Render converts the stored points to vector form and passes them, with
 * the given resource and a fill mode, to the bridge.
 */
using ZenviNor;

/// <summary>
/// Fills the polygon through its points using the selected fill mode.
/// </summary>
internal sealed class CadPointsWriter : DrawingOperation
{
    private PointF[] points;

    private FlagKind3 brush;

    #region Properties
    public PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(PointF[] value)
    {
        points = value;
    }

    public FlagKind3 GetBrush()
    {
        return brush;
    }

    public void SetBrush(FlagKind3 value)
    {
        brush = value;
    }
    #endregion
    #region Protected Methods and Operators

    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        // The brush value is cast straight to PolygonFillMode, so its numeric value must match a
        // fill mode member.
        bridge.Split(resource, PointExtensions.ToVectorArray(points), (PolygonFillMode)brush);
    }
    #endregion
}
