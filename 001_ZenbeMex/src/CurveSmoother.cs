/*
 * Turns a polyline into cubic Bezier data in which each knot is followed by two control points for
 * the next segment, so n points yield 3n - 2 entries. Open curves take their control points from
 * each point's neighbours, with virtual neighbours extrapolated past both ends. Closed curves get
 * first control points by solving a tridiagonal system per coordinate, derive the second control
 * points from them, and interleave all three arrays.
 */
using System;
using System.Drawing;

internal static class CurveSmoother
{
    static internal PointF[] SmoothPoints(PointF[] points, bool closed)
    {
        if (points == null)
            throw new ArgumentNullException(StringTable.GetString(1247162723));
        // Fewer than two points returns the same array unchanged. With two or more,
        // GetPreviousPoint at index 0 and GetNextPoint at the last index each call the other once
        // and then return a real neighbour, so they never recurse endlessly.
        if (points.Length < 2)
            return points;

        if (!closed)
            return SmoothOpen(points);
        else
            return SmoothClosed(points);
    }

    static private PointF[] SmoothOpen(PointF[] points)
    {
        int index;
        // For 3 points the layout has 7 slots: p0, c, c, p1, c, c, p2, where each interior point
        // has an incoming control before it and an outgoing one after it.
        PointF[] resPoints = new PointF[points.Length * 3 - 2];
        for (index = 0; index < points.Length; index++)
        {
            PointF primaryPoint = GetPreviousPoint(points, index);
            PointF p = points[index];
            PointF[] pointsNearPrimary;
            PointF tertiaryPoint = GetNextPoint(points, index);

            pointsNearPrimary = GetControlPoints(primaryPoint, p, tertiaryPoint, 0.35);
            // The first point gets no incoming control and the last gets no outgoing one, which is
            // what makes the total 3n - 2.
            if (index == 0)
            {
                resPoints[index] = p;
                resPoints[index + 1] = pointsNearPrimary[1];
            }
            else if (index == points.Length - 1)
            {
                resPoints[index * 3 - 1] = pointsNearPrimary[0];
                resPoints[index * 3] = p;
            }
            else
            {
                resPoints[index * 3 - 1] = pointsNearPrimary[0];
                resPoints[index * 3] = p;
                resPoints[index * 3 + 1] = pointsNearPrimary[1];
            }
        }

        return resPoints;
    }

    static private PointF GetPreviousPoint(PointF[] points, int index)
    {
        if (index < 0 || index >= points.Length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1247162712));

        if (index > 0)
            return points[index - 1];
        // At index 0 a virtual previous point mirrors the next point's X about p1: for p1.X = 2
        // and p2.X = 5 it is X = -1, with Y from ChartRenderHelper.InterpolateYAt for those two
        // points.
        PointF p1 = points[index];
        PointF p2 = GetNextPoint(points, index);

        float x = (p1.X - (p2.X - p1.X));
        return ChartRenderHelper.InterpolateYAt(p1, p2, x);
    }

    static private PointF GetNextPoint(PointF[] points, int index)
    {
        if (index < 0 || index >= points.Length)
            throw new ArgumentOutOfRangeException(StringTable.GetString(1247162709), StringTable.GetString(1247162690));

        if (index < points.Length - 1)
            return points[index + 1];
        PointF p1 = points[index];
        PointF p2 = GetPreviousPoint(points, index);

        float x = (p1.X + (p1.X - p2.X));
        return ChartRenderHelper.InterpolateYAt(p2, p1, x);
    }

    static private PointF[] GetControlPoints(PointF leftPoint, PointF middlePoint, PointF rightPoint, double alpha)
    {
        double leftDistance = Math.Sqrt(Math.Pow(middlePoint.X - leftPoint.X, 2) + Math.Pow(middlePoint.Y - leftPoint.Y, 2));
        double rightDistance = Math.Sqrt(Math.Pow(rightPoint.X - middlePoint.X, 2) + Math.Pow(rightPoint.Y - middlePoint.Y, 2));

        // Alpha scales both offsets, which are split by the distance to each neighbour: t1 points
        // backwards and t2 forwards along the left-to-right chord. For left (0,0), middle (1,0)
        // and right (3,0), the distances are 1 and 2, t1 = -0.35/3 and t2 = 0.7/3, so the control
        // X values are 0.65 and 1.7.
        double t1 = -alpha * leftDistance / (leftDistance + rightDistance);
        double t2 = alpha * rightDistance / (leftDistance + rightDistance);

        float point1X = Interpolate((float)middlePoint.X, leftPoint.X, rightPoint.X, t1);
        float point1Y = Interpolate((float)middlePoint.Y, leftPoint.Y, rightPoint.Y, t1);

        float point2X = Interpolate((float)middlePoint.X, leftPoint.X, rightPoint.X, t2);
        float point2Y = Interpolate((float)middlePoint.Y, leftPoint.Y, rightPoint.Y, t2);

        return new PointF[] { new PointF(point1X, point1Y), new PointF(point2X, point2Y) };
    }

    static private float Interpolate(float middle, float left, float right, double t)
    {
        float point1 = (float)(middle + t * (right - left));
        bool mNaN = float.IsNaN(point1);
        // When both distances are zero the offset is 0/0, which makes the result NaN, so the
        // coordinate falls back to the left value.
        if (mNaN)
            point1 = left;
        return point1;
    }

    static private PointF[] SmoothClosed(PointF[] points)
    {
        PointF[] targets = GetFirstControlPoints(points);
        PointF[] controls1 = GetSecondControlPoints(points, targets);
        return CombinePoints(points, targets, controls1);
    }

    /// <summary>
    /// Solves a tridiagonal system for one of coordinates (x or y) of first 
    /// Bezier control points.
    /// </summary>
    /// <param name="points">Knot bezier cubic spline segments.</param>
    /// <returns>First control points.</returns>
    private static PointF[] GetFirstControlPoints(PointF[] points)
    {
        // n counts segments. With two points the solver is skipped and the control sits one third
        // of the way from the first point: X values 0 and 3 give 1.
        int n = points.Length - 1;
        PointF[] result = new PointF[n];

        /* Special case: Bezier curve should be a straight line. */
        if (n == 1) 
        {
            // 3P1 = 2P0 + P3.
            result[0] = new PointF((2.0f * points[0].X + points[1].X) / 3.0f, (2.0f * points[0].Y + points[1].Y) / 3.0f);
            return result;
        }

        // Rhs vector.
        PointF[] rhs = GetRightHandSide(points);

        // Solve Ax = b.
        float[] x = new float[rhs.Length];
        float[] y = new float[rhs.Length];
        for (int k = 0; k < rhs.Length; ++k)
        {
            x[k] = rhs[k].X;
            y[k] = rhs[k].Y;
        }
        float[] firstControlPointX = SolveTridiagonal(x);
        float[] firstControlPointY = SolveTridiagonal(y);

        // Fill output arrays.
        for (int i = 0; i < n; i++) 
        {
            result[i] = new PointF(firstControlPointX[i], firstControlPointY[i]);
        }

        return result;
    }

    static private PointF[] GetSecondControlPoints(PointF[] knots, PointF[] firstControlPoints)
    {
        int n = firstControlPoints.Length;
        PointF[] secondControlPoints = new PointF[n];
        if (n == 1) 
        {
            // For a single segment the second control mirrors the first about the starting knot,
            // giving 2*c1 - k0.
            secondControlPoints[0] = new PointF(2.0f * firstControlPoints[0].X - knots[0].X, 2.0f * firstControlPoints[0].Y - knots[0].Y);
        } 
        else 
        {
            // Each interior second control mirrors the next segment's first control about their
            // shared knot, 2*k[i+1] - c1[i+1], so the direction at that knot continues across it.
            // The last one is the midpoint of the end knot and the last first control.
            for (int i = 0; i < n; ++i)
                if (i < n - 1)
                    secondControlPoints[i] = new PointF(2.0f * knots[i + 1].X - firstControlPoints[i + 1].X,
                                                2.0f * knots[i + 1].Y - firstControlPoints[i + 1].Y);
                else
                    secondControlPoints[i] = new PointF((knots[n].X + firstControlPoints[n - 1].X) / 2.0f,
                                                     (knots[n].Y + firstControlPoints[n - 1].Y) / 2.0f);
        }
        return secondControlPoints;
    }

    static private PointF[] CombinePoints(PointF[] knots, PointF[] firstControlPoints, PointF[] secondControlPoints)
    {
        /* Concatenate computed Bezier segments. */
        PointF[] resPoints = new PointF[knots.Length * 3 - 2];
        for (int i = 0; i < knots.Length; i++)
        {
            int idx = i * 3;
            resPoints[idx] = knots[i];
            // Only the final knot has no room for controls after it, so this check drops them
            // there and the output stays at 3n - 2 entries.
            if (idx + 1 < resPoints.Length)
            {
                resPoints[idx + 1] = firstControlPoints[i];
                resPoints[idx + 2] = secondControlPoints[i];
            }
        }
        return resPoints;
    }

    static private PointF[] GetRightHandSide(PointF[] points)
    {
        int n = points.Length - 1;
        PointF[] rhs = new PointF[n];

        /* Set right hand side X values. */
        for (int i = 1; i < n - 1; ++i)
            rhs[i] = new PointF(4.0f * points[i].X + 2.0f * points[i + 1].X,
                                4.0f * points[i].Y + 2.0f * points[i + 1].Y);

        // The first and last rows differ from the interior rows, which use 4*p[i] + 2*p[i+1]. n is
        // at least 2 here because the one-segment case returns early, so for n = 2 only these two
        // rows are set.
        rhs[0] = new PointF(points[0].X + 2.0f * points[1].X,
                            points[0].Y + 2.0f * points[1].Y);
        rhs[n - 1] = new PointF((8.0f * points[n - 1].X + points[n].X) / 2.0f,
                                (8.0f * points[n - 1].Y + points[n].Y) / 2.0f);
        return rhs;
    }

    private static float[] SolveTridiagonal(float[] points)
    {
        int n = points.Length;

        /* Solve tridiagonal system with Thomas algorithm. */
        float[] x = new float[n]; // Solution vector.
        float[] tmp = new float[n]; // Temp workspace.

        // This is the Thomas algorithm for a matrix with 1 on both off-diagonals, and with 2 on
        // the diagonal in the first row, 4 in interior rows and 3.5 in the last, matching the
        // right-hand side rows.
        float tmpVal = 2.0f; // B[0].
        x[0] = points[0] / tmpVal;
        int k;

        /* Decomposition and forward substitution. */
        for (k = 1; k < n; k++) 
        {
            tmp[k] = 1 / tmpVal;
            tmpVal = (k < n - 1 ? 4.0f : 3.5f) - tmp[k];
            x[k] = (points[k] - x[k - 1]) / tmpVal;
        }

        /* Back substitution. */
        for (k = 1; k < n; k++)
            x[n - k - 1] -= tmp[n - k] * x[n - k];

        return x;
    }
}
