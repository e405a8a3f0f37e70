/// <summary>
/// Raster effect holding a start point and an end point in floating-point coordinates.
/// </summary>
internal sealed class PointPair : RasterEffectBase {
    private Aspose.PSD.PointF start;
    private Aspose.PSD.PointF end;
    public PointPair() {
    }
}
