/// <summary>
/// Records the settings of one image draw: destination points, bounds, source image, unit and an
/// optional recorder, each set through plain setters. Render converts the stored image to a raster
/// that the using declaration disposes when the method ends. It then blits that raster onto the
/// bridge with the points as vectors, the converted rectangle and the unit cast to UnitKind.
/// </summary>
internal sealed class PathDrawCommand : GraphicsRendererBase {
    private ZenviNor.RectangleF bounds;
    private ZenviNor.PointF[] points;
    private CadRasterImage2 textStyle;
    private GraphicsUnit lineStyle;
    private GraphicsRecorder transform;

    public GraphicsRecorder GetTransform() {
        return transform;
    }

    public void SetTransform(GraphicsRecorder value) {
        transform = value;
    }

    public GraphicsUnit GetLineStyle() {
        return lineStyle;
    }

    public void SetLineStyle(GraphicsUnit value) {
        lineStyle = value;
    }

    public ZenviNor.RectangleF GetBounds() {
        return bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value) {
        bounds = value;
    }

    public ZenviNor.PointF[] GetPoints() {
        return points;
    }

    public void SetPoints(ZenviNor.PointF[] value) {
        points = value;
    }

    public CadRasterImage2 GetTextStyle() {
        return textStyle;
    }

    public void SetTextStyle(CadRasterImage2 value) {
        textStyle = value;
    }

    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge) {
        using Canvas2 raster = RasterHelpers.ToRaster(textStyle);
        // The overload with an extra argument is used only when a recorder has been set; its value
        // comes from NodeAccessor.GetValueOrNull.
        if (transform == null) {
            bridge.Blit(raster, PointExtensions.ToVectorArray(points), RectangleConverter2.ConvertRectangleF(bounds), (UnitKind)lineStyle);
        } else {
            bridge.Blit(raster, PointExtensions.ToVectorArray(points), RectangleConverter2.ConvertRectangleF(bounds), (UnitKind)lineStyle, NodeAccessor.GetValueOrNull(transform));
        }
    }
}
