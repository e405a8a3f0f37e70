/*
 * Converts a list of points into a smooth chain of cubic Bezier segments stored in one flat array.
 * Segment i fills indices 3i to 3i+3, and its end point is also the next segment's start.
 * ToBezierSegments pads closed input, and ComputeSegment derives each pair of control points from
 * neighbouring tangents scaled by tCoefficient.
 */
using System.Drawing;

internal static class CurveGeometry
{
    public static PointF[] ToBezierSegments(PointF[] points, bool isClosed, float tCoefficient)
    {
        int n = points.Length - 1;
        // Three points give n = 2 and 7 outputs when open, and n = 3 and 10 outputs when closed.
        if (isClosed) n++;
        PointF[] result = new PointF[n * 3 + 1];

        PointF[] pts;
        if (isClosed)
        {
            // The layout [last, p0..p(n-1), p0, p1] gives every closed segment a previous and a
            // next neighbour.
            pts = new PointF[points.Length + 3];
            points.CopyTo(pts, 1);

            pts[0] = points[points.Length - 1];
            pts[points.Length + 1] = pts[1];
            pts[points.Length + 2] = pts[2];
        }
        else
        {
            pts = points;
        }

        for (int i = 0; i < n; i++)
        {
            int j = isClosed ? i + 1 : i;
            PointF[] splinePoints = ComputeSegment(pts, j, tCoefficient);

            result[i * 3] = splinePoints[0];
            result[i * 3 + 1] = splinePoints[1];
            result[i * 3 + 2] = splinePoints[2];
            result[i * 3 + 3] = splinePoints[3];
        }

        return result;
    }

    private static PointF[] ComputeSegment(PointF[] points, int i, float t)
    {
        PointF[] res = new PointF[4];
        // Neighbour indices clamp at the array ends, so the end tangents of an open chain use the
        // segment's own points.
        int j = (i > 1) ? i - 1 : 0;
        int k = i;
        int l = k + 1;
        int m = (i + 2 <= points.Length - 1) ? i + 2 : l;

        PointF P1 = points[k];
        PointF P2 = points[l];

        PointF T1 = new PointF(
            t * (points[l].X - points[j].X),
            t * (points[l].Y - points[j].Y));
        PointF T2 = new PointF(
            t * (points[m].X - points[k].X),
            t * (points[m].Y - points[k].Y));

        PointF B1 = new PointF(
            (T1.X + 3 * P1.X) / 3f,
            (T1.Y + 3 * P1.Y) / 3f
        );

        PointF B2 = new PointF(
            (3 * P2.X - T2.X) / 3f,
            (3 * P2.Y - T2.Y) / 3f
        );

        res[0] = P1;
        res[1] = B1;
        res[2] = B2;
        res[3] = P2;

        return res;
    }
}
