/*
 * Static 2D helpers on Vector4D and PointD3 points and raw coordinates, using only X and Y: angle
 * conversion, the angle at a vertex, collinearity and side tests built on one cross-product term,
 * infinite-line intersection by Cramer's rule, and point-to-line distances layered on
 * SignedDistanceToLine.
 */
using System;

[Tag]
internal sealed class GeometryMath
{
    internal static float RadiansToDegrees(double radians)
    {
        return (float)(radians * 180 / Math.PI);
    }

    internal static double DegreesToRadians(double degrees)
    {
        return (degrees * Math.PI) / 180.0;
    }

    /// <summary>
    /// Calculates angle among three points.
    /// </summary>
    internal static float ComputeAngle(Vector4D point1, Vector4D point2, Vector4D point3)
    {
        // Near-collinear triples under the fixed 0.1 tolerance return 0 before the division, which
        // also covers point1 equal to point2.
        if (AreCollinear(point1, point2, point3))
            return 0;

        double a1 = point1.GetX() - point2.GetX();
        double b1 = point1.GetY() - point2.GetY();
        double a2 = point3.GetX() - point2.GetX();
        double b2 = point3.GetY() - point2.GetY();
        // Angle at point2 in radians, the edge vectors' dot product over their lengths. Example:
        // (1,0), (0,0), (0,1) give dot 0, so Acos(0) = π/2 ≈ 1.5708.
        return (float)(Math.Acos((a1 * a2 + b1 * b2) / (Vector4D.Distance(point1, point2) * Vector4D.Distance(point2, point3))));
    }

    internal static bool AreCollinear(Vector4D point1, Vector4D point2, Vector4D point3)
    {
        // The term is twice the triangle's signed area, compared with an absolute limit. Example:
        // (0,0), (1,1), (2,2.01) give |2 − 2.01| = 0.01, so collinear.
        return Math.Abs((point1.GetY() - point2.GetY()) * (point1.GetX() - point3.GetX()) - (point1.GetY() - point3.GetY()) * (point1.GetX() - point2.GetX())) < 0.1;
    }

    internal static bool AreCollinear(PointD3 point1, PointD3 point2, PointD3 point3, double eps)
    {
        return Math.Abs((point1.GetY() - point2.GetY()) * (point1.GetX() - point3.GetX()) - (point1.GetY() - point3.GetY()) * (point1.GetX() - point2.GetX())) < eps;
    }

    /// <summary>
    /// Parameters map to line1Start, line1End, line2Start, line2End; parallel lines yield (0,0),
    /// indistinguishable from a real crossing at the origin.
    /// </summary>
    internal static PointD3 Intersect(PointD3 n1, PointD3 n2, PointD3 cen1, PointD3 cen2)
    {
        PointD3 intersection;
        TryIntersect(n1, n2, cen1, cen2, out intersection);

        return intersection;
    }

    internal static PointD3 Intersect(double n1x, double n1y, double n2x, double n2y, double cen1x, double cen1y, double cen2x, double cen2y)
    {
        PointD3 intersection;
        TryIntersect(n1x, n1y, n2x, n2y, cen1x, cen1y, cen2x, cen2y, out intersection);

        return intersection;
    }

    /// <summary>
    /// Each line becomes A·x + B·y = C with A = y2 − y1, B = x1 − x2; lines are infinite, so the
    /// point may lie outside either segment.
    /// </summary>
    internal static bool TryIntersect(PointD3 line1Start, PointD3 line1End, PointD3 line2Start, PointD3 line2End, out PointD3 result)
    {
        double xDiff1 = line1End.GetY() - line1Start.GetY();
        double yDiff1 = line1Start.GetX() - line1End.GetX();
        double d1 = xDiff1 * line1Start.GetX() + yDiff1 * line1Start.GetY();
        double xDiff2 = line2End.GetY() - line2Start.GetY();
        double yDiff2 = line2Start.GetX() - line2End.GetX();
        double d2 = xDiff2 * line2Start.GetX() + yDiff2 * line2Start.GetY();

        double div = xDiff1 * yDiff2 - xDiff2 * yDiff1;

        // A determinant within 1e-7 means parallel or coincident lines: false and (0,0). Example:
        // (0,0)–(2,2) and (0,2)–(2,0) give div −8 and the point (1,1).
        if (Math.Abs(div) > 1E-07f)
        {
            result = new PointD3((yDiff2 * d1 - yDiff1 * d2) / div,
                (xDiff1 * d2 - xDiff2 * d1) / div);

            return true;
        }

        result = new PointD3(0, 0);
        return false;
    }

    internal static bool TryIntersect(double line1x1, double line1y1, double line1x2, double line1y2, double line2x1, double line2y1, double line2x2, double line2y2, out PointD3 result)
    {
        double xDiff1 = line1y2 - line1y1;
        double yDiff1 = line1x1 - line1x2;
        double d1 = xDiff1 * line1x1 + yDiff1 * line1y1;
        double xDiff2 = line2y2 - line2y1;
        double yDiff2 = line2x1 - line2x2;
        double d2 = xDiff2 * line2x1 + yDiff2 * line2y1;

        double div = xDiff1 * yDiff2 - xDiff2 * yDiff1;

        if (Math.Abs(div) > 1E-07f)
        {
            result = new PointD3((yDiff2 * d1 - yDiff1 * d2) / div,
                (xDiff1 * d2 - xDiff2 * d1) / div);

            return true;
        }

        result = new PointD3(0, 0);
        return false;
    }

    internal static double Orientation(PointD3 n, PointD3 nStart, PointD3 nEnd)
    {
        // Cross product of (nStart − n) and (nEnd − n): zero when collinear, its sign tells which
        // side of n→nStart nEnd lies on.
        return (nStart.GetX() - n.GetX()) * (nEnd.GetY() - n.GetY()) - (nStart.GetY() - n.GetY()) * (nEnd.GetX() - n.GetX());
    }

    /// <summary>
    /// Determines whether point (x3,y3) is on the one side of the line on the points (x1,y1) (x2,y2).
    /// </summary>
    internal static double Orientation(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        return (x2 - x1) * (y3 - y1) - (y2 - y1) * (x3 - x1);
    }

    internal static double Distance(PointD3 p1, PointD3 p2)
    {
        return Math.Sqrt((p1.GetX() - p2.GetX()) * (p1.GetX() - p2.GetX()) + (p1.GetY() - p2.GetY()) * (p1.GetY() - p2.GetY()));
    }

    /// <summary>
    /// Determines the distance between the point (x1,y1) and the line through (x2,y2) (x3,y3).
    /// </summary>
    internal static double PointToLineDistance(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        // Coincident line points make the denominator 0, so the result is infinity or NaN.
        return Math.Abs(SignedDistanceToLine(x1, y1, x2, y2, x3, y3));
    }

    /// <summary>
    /// Same as above, but preserve segment's orientation.
    /// </summary>
    internal static double SignedDistanceToLine(double pX, double pY, double x1, double y1, double x2, double y2)
    {
        // Cross product over the line length. Example: point (0,1) against (0,0)–(1,0) gives −1;
        // the mirror point (0,−1) gives +1.
        return ((pX * (y2 - y1) - pY * (x2 - x1) + x2 * y1 - y2 * x1) / Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2)));
    }

    internal static double MinPointLineDistance(double[] p1, double[] p2, double x1, double y1, double x2, double y2)
    {
        // p1 holds X and p2 Y of the same points; p1 must be non-empty and p2 at least as long, or
        // indexing throws.
        var dist = PointToLineDistance(p1[0], p2[0], x1, y1, x2, y2);
        for (int i = 1; i < p1.Length; i++)
        {
            var tmp = PointToLineDistance(p1[i], p2[i], x1, y1, x2, y2);
            if (tmp < dist)
                dist = tmp;
        }

        return dist;
    }

    internal static float LineAngle(PointD3 start, PointD3 end)
    {
        double dx = start.GetY() - end.GetY();
        double dy = end.GetX() - start.GetX();

        double k;
        if (Math.Abs(dx) < double.Epsilon)
        {
            if (Math.Abs(dy) < double.Epsilon)
                k = 0;
            else
                k = dx / dy;
        }
        else
            k = dx / dy;

        float result = RadiansToDegrees(Math.Atan(k));
        // k is (start.Y − end.Y) / (end.X − start.X); infinite k, a vertical line, maps to −90
        // whatever its direction. Example: (0,0)→(1,1) gives k = −1 and −45°.
        if (double.IsInfinity(k))
            result = -90;

        return result;
    }
}
