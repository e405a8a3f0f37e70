/*
 * Holds a cubic Bezier as four points, which can be built from a quadratic curve, and approximates
 * it by a list of TrianglePoints. ToCurves passes the curve to ConvertToTriangles. Subdivide then
 * halves it recursively with Split, which evaluates the curve at t = 0.5 on the control polygon,
 * and collects the pieces in one shared list. Each piece becomes a triangle made of its start
 * point, the midpoint of its two control points, and its end point.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Cubic Bezier curve.
/// </summary>
internal struct BezierCurve3
{
    private PointF startPoint;
    private PointF controlPoint1;
    private PointF controlPoint2;
    private PointF endPoint;

    /// <summary>
    /// Creates a cubic curve from a quadratic one.
    /// </summary>
    public BezierCurve3(PointF start, PointF control, PointF end)
    {
        startPoint = start;
        // Each control point is one third of the way from the end point to the quadratic control,
        // computed as (from + 2*to)/3, so the curve keeps its shape. For example, start.X 0 with
        // control.X 3 gives 2. The constructor writes the fields directly, so the NaN check in the
        // setters is skipped here.
        controlPoint1 = new PointF(TwoThirdsTowards(start.X, control.X), TwoThirdsTowards(start.Y, control.Y));
        controlPoint2 = new PointF(TwoThirdsTowards(end.X, control.X), TwoThirdsTowards(end.Y, control.Y));
        endPoint = end;
    }

    private static float TwoThirdsTowards(float from, float to)
    {
        return (from + 2f * to) / 3f;
    }

    public PointF StartPoint
    {
        get { return startPoint; }
        set { startPoint = value; }
    }

    public PointF ControlPoint1
    {
        get { return controlPoint1; }
        set
        {
            // NaN coordinates are stored as 0, and this also applies to the midpoints Split
            // assigns through this setter.
            float x = float.IsNaN(value.X) ? 0f : value.X;
            float y = float.IsNaN(value.Y) ? 0f : value.Y;
            controlPoint1 = new PointF(x, y);
        }
    }

    public PointF ControlPoint2
    {
        get { return controlPoint2; }
        set
        {
            float x = float.IsNaN(value.X) ? 0f : value.X;
            float y = float.IsNaN(value.Y) ? 0f : value.Y;
            controlPoint2 = new PointF(x, y);
        }
    }

    public PointF EndPoint
    {
        get { return endPoint; }
        set { endPoint = value; }
    }

    public TrianglePoints[] ToCurves()
    {
        return ConvertToTriangles(this);
    }

    private static TrianglePoints[] ConvertToTriangles(BezierCurve3 curve)
    {
        List<BezierCurve3> parts = new List<BezierCurve3>();
        // A depth of 4 is above 2, so each half recurses with depth 2. At depth 2 both halves are
        // added, giving four pieces in left-to-right order.
        Subdivide(curve, 4, parts);
        TrianglePoints[] result = new TrianglePoints[parts.Count];
        for (int i = 0; i < parts.Count; i++)
        {
            result[i] = ToTriangle(parts[i]);
        }
        return result;
    }

    private static TrianglePoints ToTriangle(BezierCurve3 curve)
    {
        TrianglePoints triangle = default(TrianglePoints);
        triangle.SetFirstPoint(curve.StartPoint);
        triangle.SetSecondPoint(Midpoint(curve.ControlPoint1, curve.ControlPoint2));
        triangle.SetThirdPoint(curve.EndPoint);
        return triangle;
    }

    private static void Subdivide(BezierCurve3 curve, int depth, List<BezierCurve3> parts)
    {
        BezierCurve3[] halves = Split(curve);
        if (depth > 2)
        {
            // Depth 3 also halves to 1, which likewise yields four pieces. Any depth of 2 or less
            // yields just the two halves of the first split.
            int nextDepth = depth / 2;
            foreach (BezierCurve3 half in halves)
            {
                Subdivide(half, nextDepth, parts);
            }
            return;
        }
        foreach (BezierCurve3 half in halves)
        {
            parts.Add(half);
        }
    }

    private static BezierCurve3[] Split(BezierCurve3 curve)
    {
        BezierCurve3[] halves = new BezierCurve3[2];
        PointF startControl = Midpoint(curve.StartPoint, curve.ControlPoint1);
        PointF controls = Midpoint(curve.ControlPoint1, curve.ControlPoint2);
        PointF controlEnd = Midpoint(curve.ControlPoint2, curve.EndPoint);
        PointF left = Midpoint(startControl, controls);
        PointF right = Midpoint(controls, controlEnd);
        // For x values 0, 0, 6, 6 the midpoints are 0, 3 and 6, then 1.5 and 4.5, and middle is 3.
        // This gives halves [0, 0, 1.5, 3] and [3, 4.5, 6, 6], which share the point middle.
        PointF middle = Midpoint(left, right);

        halves[0] = default(BezierCurve3);
        halves[0].StartPoint = curve.StartPoint;
        halves[0].ControlPoint1 = startControl;
        halves[0].ControlPoint2 = left;
        halves[0].EndPoint = middle;

        halves[1] = default(BezierCurve3);
        halves[1].StartPoint = middle;
        halves[1].ControlPoint1 = right;
        halves[1].ControlPoint2 = controlEnd;
        halves[1].EndPoint = curve.EndPoint;
        return halves;
    }

    private static PointF Midpoint(PointF first, PointF second)
    {
        return new PointF((first.X + second.X) / 2f, (first.Y + second.Y) / 2f);
    }
}
