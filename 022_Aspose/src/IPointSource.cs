/*
 * Supplies a start point and an end point as floating-point points.
 */
using Aspose.PSD;

internal interface IPointSource {
    PointF GetStart();
    PointF GetEnd();
}
