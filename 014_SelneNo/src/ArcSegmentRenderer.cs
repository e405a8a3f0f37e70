/// <summary>
/// Builds a transform on the first matrix from the first two points: when alignToPath is set, the
/// angle is replaced by the direction from start to end, then bonq, bons, bonp and bonq are called
/// in that order with the start point, angle, scales and x/y.
/// </summary>
internal sealed class ArcSegmentRenderer : ShapeRenderer2
{
    protected override void DrawPathSegments(System.Drawing.PointF[] points, float x, float y, System.Collections.Generic.List<TransformMatrix> matrices, float width, float height, float angle, bool alignToPath, float scaleX, float scaleY)
    {
        TransformMatrix matrix = matrices[0];
        System.Drawing.PointF start = points[0];
        System.Drawing.PointF end = points[1];
        if (alignToPath)
        {
            float deltaX = end.X - start.X;
            // Atan2 gives radians in (-π, π], converted here to degrees; start (0,0) and end (1,1)
            // give 45, end (-1,0) gives 180.
            angle = (float)(System.Math.Atan2(end.Y - start.Y, deltaX) * 180d / System.Math.PI);
        }
        matrix.bonq(start.X, start.Y);
        matrix.bons(angle);
        matrix.bonp(scaleX, scaleY);
        matrix.bonq(x, y);
    }
    protected override string __n409dfededf9e12e679365000()
    {
        return StringDecoder.DecodeString(312814520);
    }
}
