/*
 * Builds cardinal splines as cubic Bézier segments added to a path object. Each public entry point
 * checks the point count and computes one tangent per point, scaled by tension / 3. AddBeziers
 * then starts or continues a figure at the first point and adds one Bézier per segment, with
 * control points at point plus tangent and next point minus tangent. Open splines clamp neighbours
 * at the ends, while closed splines wrap around and add a final segment back to point 0.
 */
using System;
using System.Text;

internal static class SplineDrawer
{
    public static void DrawSpline(GradientKind path, PointValue[] points, float tension, bool startNewFigure)
    {
        int count = points.Length;
        if (count < 2)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405742005));
        }
        PointValue[] tangents = SplineDrawer.ComputeOpenTangents(points, count, tension);
        // count - 1 segments join every consecutive pair of points, and closed is false, so no
        // segment returns to the start.
        SplineDrawer.AddBeziers(path, points, tangents, 0, count - 1, false, startNewFigure);
    }
    public static void DrawSpline(GradientKind path, PointValue[] points, float tension)
    {
        SplineDrawer.DrawSpline(path, points, tension, true);
    }
    public static void DrawSegment(GradientKind path, PointValue[] points, int offset, int segmentCount, float tension)
    {
        int count = points.Length;
        if (count < 2)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405742005));
        }
        // The limit is below count because segment i reads point i + 1. For example, with 4
        // points, offset 1 and segmentCount 2 draw from point 1 to point 3.
        if (offset < 0 || segmentCount <= 0 || offset + segmentCount >= count)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405720021));
        }
        // Tangents come from the whole point array, so a partial segment follows the same curve as
        // the full spline.
        PointValue[] tangents = SplineDrawer.ComputeOpenTangents(points, count, tension);
        SplineDrawer.AddBeziers(path, points, tangents, offset, segmentCount, false, true);
    }
    public static void DrawClosedSpline(GradientKind path, PointValue[] points, float tension)
    {
        int count = points.Length;
        // A closed spline needs at least three points to enclose an area.
        if (count < 3)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405742005));
        }
        PointValue[] tangents = SplineDrawer.ComputeClosedTangents(points, count, tension);
        SplineDrawer.AddBeziers(path, points, tangents, 0, count - 1, true, true);
        path.job();
    }
    private static PointValue[] ComputeOpenTangents(PointValue[] points, int count, float tension)
    {
        if (count < 2)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405742005));
        }
        int i;
        PointValue[] tangents;
        int next, previous;
        float factor = tension / 3f;
        tangents = new PointValue[count];
        // With exactly two points the loop is skipped and the array is returned as created.
        if (count == 2)
        {
            return tangents;
        }
        for (i = 0; i < count; i++)
        {
            next = i + 1;
            previous = i - 1;
            // Clamping makes the end tangents one-sided. For x values 0, 10 and 30 with tension
            // 0.5, index 0 gets 0.5/3 × (10 − 0) ≈ 1.67, and index 1 gets 0.5/3 × (30 − 0) = 5.
            if (next >= count)
            {
                next = count - 1;
            }
            if (previous < 0)
            {
                previous = 0;
            }
            tangents[i].gwe += factor * (points[next].gwe - points[previous].gwe);
            tangents[i].gwf += factor * (points[next].gwf - points[previous].gwf);
        }
        return tangents;
    }
    private static PointValue[] ComputeClosedTangents(PointValue[] points, int count, float tension)
    {
        if (count < 2)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405742005));
        }
        int i, next, previous;
        PointValue[] tangents;
        float factor = tension / 3f;
        tangents = new PointValue[count];
        if (count == 2)
        {
            return tangents;
        }
        for (i = 0; i < count; i++)
        {
            next = i + 1;
            previous = i - 1;
            // The indices wrap, so point 0 takes the last point as its previous neighbour and the
            // last point takes point 0 as its next one. This keeps the tangent smooth across the
            // closing join.
            if (next >= count)
            {
                next -= count;
            }
            if (previous < 0)
            {
                previous += count;
            }
            tangents[i].gwe += factor * (points[next].gwe - points[previous].gwe);
            tangents[i].gwf += factor * (points[next].gwf - points[previous].gwf);
        }
        return tangents;
    }
    private static void AddBeziers(GradientKind path, PointValue[] points, PointValue[] tangents, int offset, int segmentCount, bool closed, bool startNewFigure)
    {
        // Closed splines and new figures start at the first point with d(x, y); otherwise v(x, y)
        // is called there instead.
        if (closed | startNewFigure)
        {
            path.d(points[offset].gwe, points[offset].gwf);
        }
        else
        {
            path.v(points[offset].gwe, points[offset].gwf);
        }
        int i = offset;
        for (; i < offset + segmentCount; i++)
        {
            int next = i + 1;
            float control1X = points[i].gwe + tangents[i].gwe;
            float control1Y = points[i].gwf + tangents[i].gwf;
            float control2X = points[next].gwe - tangents[next].gwe;
            float control2Y = points[next].gwf - tangents[next].gwf;
            float endX = points[next].gwe;
            float endY = points[next].gwf;
            path.d(control1X, control1Y, control2X, control2Y, endX, endY);
        }
        // After the loop, i equals offset + segmentCount, which is the last point when
        // DrawClosedSpline calls this, so the extra segment joins that point back to point 0.
        if (closed)
        {
            float closeControl1X = points[i].gwe + tangents[i].gwe;
            float closeControl1Y = points[i].gwf + tangents[i].gwf;
            float closeControl2X = points[0].gwe - tangents[0].gwe;
            float closeControl2Y = points[0].gwf - tangents[0].gwf;
            float closeEndX = points[0].gwe;
            float closeEndY = points[0].gwf;
            path.d(closeControl1X, closeControl1Y, closeControl2X, closeControl2Y, closeEndX, closeEndY);
            path.job();
        }
    }
}
