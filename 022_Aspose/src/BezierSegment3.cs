/*
 * Holds a cubic Bezier segment built from a quadratic one, and approximates it with triangles. The
 * constructor raises the degree: the start and end stay, and each new control point sits two
 * thirds of the way from an end toward the single middle point. Flatten halves the curve twice by
 * midpoint subdivision, which gives four pieces in order along the curve. Each piece becomes one
 * triangle made of its start, the midpoint of its two control points, and its end.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// bezier segment
/// </summary>
internal struct BezierSegment3
{
    /// <summary>
    /// Despite their names, the four fields hold, in order, the start, the first control point, the
    /// second control point and the end; the getters and setters below map to them in that order.
    /// </summary>
    private PointF firstControlPoint;
    private PointF secondControlPoint;
    private PointF thirdControlPoint;
    private PointF firstPoint;

    /// <summary>
    /// init bezier segment
    /// </summary>
    /// <param name="first">base point</param>
    /// <param name="second">control point</param>
    /// <param name="third">base point</param>
    public BezierSegment3(PointF first, PointF second, PointF third)
    {
        this.firstControlPoint = first;
        this.secondControlPoint = new PointF(
            GetFloatFromThird(first.X, second.X),
            GetFloatFromThird(first.Y, second.Y));
        this.thirdControlPoint = new PointF(
            GetFloatFromThird(third.X, second.X),
            GetFloatFromThird(third.Y, second.Y));
        this.firstPoint = third;
    }

    /// <summary>
    /// Returns (from + 2·to) / 3, the point one third of the way from to back toward from; for from
    /// = 0 and to = 3 it gives 2.
    /// </summary>
    private static float GetFloatFromThird(float from, float to)
    {
        return (float)(from + 2f * to) / 3f;
    }

    public PointF GetStart()
    {
        return this.firstControlPoint;
    }

    public void SetStart(PointF value)
    {
        this.firstControlPoint = value;
    }

    public PointF GetControl1()
    {
        return this.secondControlPoint;
    }

    public void SetControl1(PointF value)
    {
        this.secondControlPoint = value;
    }

    public PointF GetControl2()
    {
        return this.thirdControlPoint;
    }

    public void SetControl2(PointF value)
    {
        this.thirdControlPoint = value;
    }

    public PointF GetEnd()
    {
        return this.firstPoint;
    }

    public void SetEnd(PointF value)
    {
        this.firstPoint = value;
    }

    /// <summary>
    /// get triangles approximating bezier curve
    /// </summary>
    /// <returns>triangles of bezier curve</returns>
    public Triangle[] Flatten()
    {
        return BezierSegment3.GetTrianglesFromBezierSegment(this);
    }

    private static Triangle[] GetTrianglesFromBezierSegment(BezierSegment3 segment)
    {
        var newSegments = new List<BezierSegment3>();
        // A depth of 4 splits once, then splits each half again with 2, which stops there, so
        // exactly four segments are appended.
        SplitSegment(segment, 4, newSegments);
        var triangles = new Triangle[newSegments.Count];
        for (int i = 0; i < newSegments.Count; ++i)
        {
            triangles[i] = GetTriangleFromSegment(newSegments[i]);
        }

        return triangles;
    }

    private static Triangle GetTriangleFromSegment(BezierSegment3 segment)
    {
        Triangle triangle = default(Triangle);
        triangle.SetFirst(segment.GetStart());
        triangle.SetSecond(GetPointFromTwo(segment.GetControl1(), segment.GetControl2()));
        triangle.SetThird(segment.GetEnd());
        return triangle;
    }

    /// <summary>
    /// Each level splits into two halves. When n is above 2 it recurses on both halves with n / 2;
    /// otherwise it appends both halves. The list therefore fills in curve order from start to end.
    /// </summary>
    private static void SplitSegment(BezierSegment3 segment, int n, List<BezierSegment3> newSegments)
    {
        BezierSegment3[] splitting = SplitSegment(segment);
        if (n > 2)
        {
            int half = n / 2;
            foreach (var split in splitting)
            {
                SplitSegment(split, half, newSegments);
            }
        }
        else
        {
            foreach (var split in splitting)
            {
                newSegments.Add(split);
            }
        }
    }

    /// <summary>
    /// Splits at t = 0.5 by repeated midpoints: first, second and third average neighbouring
    /// points, forth and fifth average those, and sixth lies on the curve as the end of the left
    /// half and the start of the right half.
    /// </summary>
    private static BezierSegment3[] SplitSegment(BezierSegment3 segment)
    {
        BezierSegment3[] splitting = new BezierSegment3[2];
        PointF first = GetPointFromTwo(segment.GetStart(), segment.GetControl1());
        PointF second = GetPointFromTwo(segment.GetControl1(), segment.GetControl2());
        PointF third = GetPointFromTwo(segment.GetControl2(), segment.GetEnd());
        PointF forth = GetPointFromTwo(first, second);
        PointF fifth = GetPointFromTwo(second, third);
        PointF sixth = GetPointFromTwo(forth, fifth);
        splitting[0] = default(BezierSegment3);
        splitting[0].SetStart(segment.GetStart());
        splitting[0].SetControl1(first);
        splitting[0].SetControl2(forth);
        splitting[0].SetEnd(sixth);
        splitting[1] = default(BezierSegment3);
        splitting[1].SetStart(sixth);
        splitting[1].SetControl1(fifth);
        splitting[1].SetControl2(third);
        splitting[1].SetEnd(segment.GetEnd());
        return splitting;
    }

    private static PointF GetPointFromTwo(PointF left, PointF right)
    {
        return new PointF((left.X + right.X) / 2f, (left.Y + right.Y) / 2f);
    }
}
