/*
 * Builds stroke outlines. The two factory methods map a cap or join style to a delegate, and each
 * delegate appends lines and curves to a path and, for joins, also to a second outside path. Join
 * drawers take a direction, a normal, the join point and a radius. On a clockwise turn they swap
 * the two paths locally and negate the vectors, so one body of code serves both sides. Classify
 * and IsCounterClockwise choose the case from the dot and cross products, and AddTangentPoint and
 * FinishJoin complete the joins.
 */
using System;

internal static partial class CurveDrawing
{
    public delegate void SegmentDrawer(PathGeometry2 arg1, Vector22 arg2, Vector22 arg3, Vector22 arg4, PathGeometry2 arg5);

    public delegate void StrokeJoinDrawer(PathGeometry2 arg1, PathGeometry2 arg2, Vector22 arg3, Vector22 arg4, Vector22 arg5, float arg6, float arg7, bool arg8, bool arg9);

    /// <summary>
    /// Any value other than Flat, Round or Square throws ArgumentException; the join factory below
    /// works the same way.
    /// </summary>
    public static SegmentDrawer CreateSegmentDrawer(CapStyle endCapStyle)
    {
        switch (endCapStyle)
        {
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-922952240));
            case CapStyle.Flat:
                return DrawFlatCap;
            case CapStyle.Round:
                return DrawRoundCap;
            case CapStyle.Square:
                return DrawSquareCap;
        }
    }

    public static StrokeJoinDrawer CreateJoinDrawer(JoinStyle lineJoin)
    {
        switch (lineJoin)
        {
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-922952267));
            case JoinStyle.Miter:
                return DrawMiterJoin;
            case JoinStyle.Round:
                return DrawRoundJoin;
            case JoinStyle.Bevel:
                return DrawBevelJoin;
        }
    }

    /// <summary>
    /// A flat cap adds no extent; it draws a straight line from the current point to p2.
    /// </summary>
    private static void DrawFlatCap(PathGeometry2 path, Vector22 p0, Vector22 p1, Vector22 p2, PathGeometry2 outsidePath)
    {
        path.LineTo(p2.X, p2.Y);
    }

    /// <summary>
    /// Draws a half circle of radius |p1| around p0 as two cubic Béziers. The first ends at p0 +
    /// (-p1.Y, p1.X) and the second at p2. The control points assume the path currently stands at
    /// p0 + p1.
    /// </summary>
    private static void DrawRoundCap(PathGeometry2 path, Vector22 p0, Vector22 p1, Vector22 p2, PathGeometry2 outsidePath)
    {
        float num = p0.X;
        float num2 = p0.Y;
        float num3 = p1.X;
        float num4 = p1.Y;
        // 0.5522847 is the usual factor that lets one cubic Bézier follow a quarter circle;
        // scaling p1 by it gives the handle lengths.
        float num5 = num3 * 0.5522847f;
        float num6 = num4 * 0.5522847f;
        path.BezierTo(num + num3 - num6, num2 + num4 + num5, num - num4 + num5, num2 + num3 + num6, num - num4, num2 + num3);
        path.BezierTo(num - num4 - num5, num2 + num3 - num6, num - num3 - num6, num2 - num4 + num5, p2.X, p2.Y);
    }

    /// <summary>
    /// A square cap extends outward by the perpendicular of p1. If outsidePath is set, it only
    /// serves as a flag: a new subpath is started at the two extended corners and p2 is not
    /// reached. Otherwise the current path continues through both corners to p2.
    /// </summary>
    private static void DrawSquareCap(PathGeometry2 path, Vector22 p0, Vector22 p1, Vector22 p2, PathGeometry2 outsidePath)
    {
        Vector22 result = default(Vector22);
        p1.GetPerpendicular(ref result);
        if (outsidePath != null)
        {
            path.MoveTo(p0.X + p1.X + result.X, p0.Y + p1.Y + result.Y);
            path.LineTo(p0.X - p1.X + result.X, p0.Y - p1.Y + result.Y);
        }
        else
        {
            path.LineTo(p0.X + p1.X + result.X, p0.Y + p1.Y + result.Y);
            path.LineTo(p0.X - p1.X + result.X, p0.Y - p1.Y + result.Y);
            path.LineTo(p2.X, p2.Y);
        }
    }

    /// <summary>
    /// Returns the sign of the 2D cross product: positive means v1 lies counterclockwise of v0, and
    /// collinear vectors count as clockwise.
    /// </summary>
    private static bool IsCounterClockwise(Vector22 v0, Vector22 v1)
    {
        return v0.X * v1.Y - v0.Y * v1.X > 0f;
    }

    /// <summary>
    /// For unit vectors the dot product is the cosine of the turn. A value near 1 is Straight and
    /// near -1 is Reversed; otherwise a non-negative value, including exactly 0, is GentleTurn and
    /// a negative one is SharpTurn.
    /// </summary>
    private static PointSide Classify(float dotProd)
    {
        if (dotProd >= 0f)
        {
            if (MathUtil2.IsZero(1f - dotProd))
            {
                return PointSide.Straight;
            }

            return PointSide.GentleTurn;
        }

        if (MathUtil2.IsZero(1f + dotProd))
        {
            return PointSide.Reversed;
        }

        return PointSide.SharpTurn;
    }

    /// <summary>
    /// Closes the outside of a join with a line to the join point and then to the join point minus
    /// the offset.
    /// </summary>
    private static void AddOutsideSegment(PathGeometry2 path, Vector22 p2, Vector22 normal)
    {
        path.LineTo(p2.X, p2.Y);
        path.LineTo(p2.X - normal.X, p2.Y - normal.Y);
    }

    /// <summary>
    /// A bevel adds no corner point: path gets one line to p2 + radius·normal, and outsidePath gets
    /// p2 and then p2 - radius·normal.
    /// </summary>
    private static void DrawBevelJoin(PathGeometry2 path, PathGeometry2 outsidePath, Vector22 p1, Vector22 p2, Vector22 normal, float radius, float miterLimit, bool first, bool last)
    {
        Vector22 result = default(Vector22);
        normal.Multiply(radius, ref result);
        // The swap only rebinds the local parameters, so on a clockwise turn the negated offset
        // lands on the caller's outsidePath and the caller's path receives the outside segment.
        if (!IsCounterClockwise(p1, normal))
        {
            MathUtil2.Swap(ref path, ref outsidePath);
            result.Negate();
        }

        path.LineTo(p2.X + result.X, p2.Y + result.Y);
        AddOutsideSegment(outsidePath, p2, result);
    }

    private static void DrawRoundJoin(PathGeometry2 path, PathGeometry2 outsidePath, Vector22 p1, Vector22 p2, Vector22 normal, float radius, float miterLimit, bool first, bool last)
    {
        // Collinear segments need no arc.
        if (Classify(Vector22.Dot(p1, normal)) == PointSide.Straight)
        {
            return;
        }

        // The 17 slots receive the arc points from BuildArc, scaled by radius and moved to p2
        // through the matrix; the loop below reads them as pairs starting at index 1.
        Vector22[] array = new Vector22[17];
        AffineMatrix3 matrix = new AffineMatrix3();
        matrix.Scale(radius, radius);
        matrix.Translate(p2.X, p2.Y);
        Vector22 v = p1;
        Vector22 normalDir = normal;
        ClosureMode disconnectWinding = ClosureMode.Normal;
        if (!IsCounterClockwise(v, normalDir))
        {
            MathUtil2.Swap(ref path, ref outsidePath);
            v.Negate();
            normalDir.Negate();
            disconnectWinding = ClosureMode.Reversed;
        }

        // A count of 0 or 1 leaves no segment to draw.
        int num = CurveSubdivider.BuildArc(v, normalDir, disconnectWinding, matrix, array);
        if (num <= 1)
        {
            return;
        }

        // Index 0 is skipped, and each step uses a control point and an end point, so a count of
        // 17 gives eight quadratic segments ending at index 16.
        for (int i = 1; i < num; i += 2)
        {
            path.QuadraticBezierTo(array[i].X, array[i].Y, array[i + 1].X, array[i + 1].Y);
        }

        // The outside segment uses the scaled normal with the same sign as the arc above, so it
        // stays consistent with the swap.
        normalDir.Multiply(radius);
        AddOutsideSegment(outsidePath, p2, normalDir);
    }

    /// <summary>
    /// A miter moves the outer corner to radius / cos(half turn) from p2. It falls back to
    /// FinishJoin when the turn is reversed or the limit is exceeded, and does nothing when the
    /// segments are straight.
    /// </summary>
    private static void DrawMiterJoin(PathGeometry2 path, PathGeometry2 outsidePath, Vector22 p1, Vector22 p2, Vector22 normal, float radius, float miterLimit, bool first, bool last)
    {
        float num = Vector22.Dot(p1, normal);
        PointSide side = Classify(num);
        Vector22 v = p1;
        Vector22 normalDir = normal;
        if (side == PointSide.Straight)
        {
            return;
        }

        // A full reversal has no finite miter point. Forcing last to false makes sure the
        // normal-offset line is always drawn.
        if (side == PointSide.Reversed)
        {
            last = false;
            FinishJoin(last, path, outsidePath, p2, normalDir, radius);
            return;
        }

        bool flag = !IsCounterClockwise(v, normalDir);
        if (flag)
        {
            MathUtil2.Swap(ref path, ref outsidePath);
            v.Negate();
            normalDir.Negate();
        }

        Vector22 p3;
        // Handles a right angle when the limit is at most sqrt(0.5), about 0.7071. The corner is
        // (v + n)·radius from p2, which is radius·√2 for unit vectors.
        if (0f == num && miterLimit <= (float)Math.Sqrt(0.5))
        {
            p3 = new Vector22((v.X + normalDir.X) * radius, (v.Y + normalDir.Y) * radius);
            AddTangentPoint(first, path, p2, p3);
            FinishJoin(last, path, outsidePath, p2, normalDir, radius);
            return;
        }

        // num2 = sqrt((1 + dot) / 2) is the cosine of half the turn; dot 0.5 gives 0.866 and dot 0
        // gives 0.7071. If it falls below miterLimit the corner is cut, so miterLimit is compared
        // as this cosine.
        float num2 = (float)Math.Sqrt((1f + num) * 0.5f);
        if (num2 < miterLimit)
        {
            last = false;
            FinishJoin(last, path, outsidePath, p2, normalDir, radius);
            return;
        }

        // As v and n approach opposite directions, v + n shrinks toward zero. For that reason the
        // direction here is n - v turned a quarter turn clockwise, and it is flipped back when the
        // vectors were negated.
        if (side == PointSide.SharpTurn)
        {
            p3 = new Vector22(normalDir.Y - v.Y, v.X - normalDir.X);
            if (flag)
            {
                p3.Negate();
            }
        }
        else
        {
            p3 = new Vector22(v.X + normalDir.X, v.Y + normalDir.Y);
        }

        // Sets the miter distance; for example, radius 2 with num2 0.7071 puts the corner about
        // 2.83 from p2.
        p3.SetLength(radius / num2);
        AddTangentPoint(first, path, p2, p3);
        FinishJoin(last, path, outsidePath, p2, normalDir, radius);
    }

    /// <summary>
    /// For the first join this opens a new subpath with MoveTo; otherwise it connects to the corner
    /// with LineTo.
    /// </summary>
    private static void AddTangentPoint(bool first, PathGeometry2 path, Vector22 p2, Vector22 tanDir)
    {
        if (first)
        {
            path.MoveTo(p2.X + tanDir.X, p2.Y + tanDir.Y);
        }
        else
        {
            path.LineTo(p2.X + tanDir.X, p2.Y + tanDir.Y);
        }
    }

    /// <summary>
    /// Shared ending: unless last is set, path draws to p2 + radius·normal, and then the outside is
    /// closed with the same offset.
    /// </summary>
    private static void FinishJoin(bool last, PathGeometry2 path, PathGeometry2 outsidePath, Vector22 p2, Vector22 normal, float radius)
    {
        normal.Multiply(radius);
        if (!last)
        {
            path.LineTo(p2.X + normal.X, p2.Y + normal.Y);
        }

        AddOutsideSegment(outsidePath, p2, normal);
    }
}
