/*
 * Raster effect that holds four corner points, each starting at the origin (0, 0).
 */
using Aspose.PSD;

internal sealed class CornerPoints : RasterEffectBase
{
    private PointF firstPoint = new PointF(0, 0);
    private PointF secondPoint = new PointF(0, 0);
    private PointF thirdPoint = new PointF(0, 0);
    private PointF fourthPoint = new PointF(0, 0);
}
