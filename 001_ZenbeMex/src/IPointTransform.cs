/// <summary>
/// Transforms a PointF array by an angle, forward or inverse, and returns the points.
/// </summary>
internal interface IPointTransform {
    System.Drawing.PointF[] TransformPoints(System.Drawing.PointF[] points, float angle, bool inverse);
}
