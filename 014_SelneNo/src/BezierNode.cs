/*
 * Holds a cubic Bézier curve and a stroke color as a drawable node. Most constructors build the
 * curve from four points, a four-element array, three points or an existing segment. Accept passes
 * visible nodes to the render visitor, and Transform moves the control points in place. GetNode
 * returns a copy with its own points. GetBounds measures the curve by transforming its points and
 * then sampling it through FlattenCurve and EvaluateBezier.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class BezierNode : GarmenixNode, ITransformable, INodeProvider
{
    private BezierSegment3 curve;
    /// <summary>
    /// Constructors that are not given a color keep this initial value.
    /// </summary>
    private ArgbColor strokeStyle = ArgbColor.ColorFF000000;

    public BezierNode()
    {
    }

    public BezierNode(ArgbColor strokeStyle)
    {
        this.strokeStyle = strokeStyle;
    }

    public BezierNode(BezierSegment3 curve)
    {
        this.curve = curve;
    }

    public BezierNode(BezierSegment3 curve, ArgbColor strokeStyle)
    {
        this.curve = curve;
        this.strokeStyle = strokeStyle;
    }

    public BezierNode(PointF start, PointF control1, PointF control2, PointF end)
    {
        this.curve = new BezierSegment3();
        this.curve.SetStart(start);
        this.curve.SetControl1(control1);
        this.curve.SetControl2(control2);
        this.curve.SetEnd(end);
    }

    public BezierNode(PointF start, PointF control1, PointF control2, PointF end, ArgbColor strokeStyle) : this(start, control1, control2, end)
    {
        this.strokeStyle = strokeStyle;
    }

    /// <summary>
    /// Only indices 0 to 3 are read, as start, first control, second control and end; a shorter
    /// array throws IndexOutOfRangeException and extra elements are ignored.
    /// </summary>
    public BezierNode(PointF[] points) : this(points[0], points[1], points[2], points[3])
    {
    }

    public BezierNode(PointF[] points, ArgbColor strokeStyle) : this(points[0], points[1], points[2], points[3], strokeStyle)
    {
    }

    public BezierNode(PointF start, PointF control, PointF end)
    {
        // The three points go to BezierSegment3's own constructor rather than through the four
        // setters used above; the stroke keeps its initial value.
        this.curve = new BezierSegment3(start, control, end);
    }

    public BezierNode(PointF start, PointF control, PointF end, ArgbColor strokeStyle) : this(start, control, end)
    {
        this.strokeStyle = strokeStyle;
    }

    public BezierSegment3 GetCurve()
    {
        return this.curve;
    }

    public void SetCurve(BezierSegment3 curve)
    {
        this.curve = curve;
    }

    public override void Accept(RenderVisitor visitor)
    {
        if (this.IsVisible())
        {
            visitor.DrawItem(this);
        }
    }

    public void Transform(Transform2D transform)
    {
        // The points are packed into one array so a single TransformPoints call moves them all,
        // then written back in the same order. The segment object itself changes, so anyone
        // holding it from GetCurve sees the move.
        PointF[] pts = new PointF[] { this.curve.GetStart(), this.curve.GetControl1(), this.curve.GetControl2(), this.curve.GetEnd() };
        transform.TransformPoints(pts);
        this.curve.SetStart(pts[0]);
        this.curve.SetControl1(pts[1]);
        this.curve.SetControl2(pts[2]);
        this.curve.SetEnd(pts[3]);
    }

    public GarmenixNode GetNode()
    {
        // Each point is copied into a new segment, so transforming the returned node leaves this
        // node's curve unchanged.
        BezierSegment3 copy = new BezierSegment3();
        copy.SetStart(new PointF(this.curve.GetStart().X, this.curve.GetStart().Y));
        copy.SetEnd(new PointF(this.curve.GetEnd().X, this.curve.GetEnd().Y));
        copy.SetControl1(new PointF(this.curve.GetControl1().X, this.curve.GetControl1().Y));
        copy.SetControl2(new PointF(this.curve.GetControl2().X, this.curve.GetControl2().Y));
        return new BezierNode(copy, this.strokeStyle) { curve = copy };
    }

    public override void GetBounds(ref PointF min, ref PointF max, Transform2D transform)
    {
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        // Points are transformed before sampling, so the box fits the curve as drawn under that
        // transform. It covers only the sampled curve points, not the control points, and min and
        // max are overwritten rather than merged with their incoming values.
        foreach (PointF point in FlattenCurve(new PointF[] { transform.TransformPoint(this.curve.GetStart()), transform.TransformPoint(this.curve.GetControl1()), transform.TransformPoint(this.curve.GetControl2()), transform.TransformPoint(this.curve.GetEnd()) }))
        {
            if (point.X > maxX)
            {
                maxX = point.X;
            }
            if (point.Y > maxY)
            {
                maxY = point.Y;
            }
            if (point.X < minX)
            {
                minX = point.X;
            }
            if (point.Y < minY)
            {
                minY = point.Y;
            }
        }
        min.X = minX;
        min.Y = minY;
        max.X = maxX;
        max.Y = maxY;
    }

    public ArgbColor GetStrokeStyle()
    {
        return this.strokeStyle;
    }

    public void SetStrokeStyle(ArgbColor strokeStyle)
    {
        this.strokeStyle = strokeStyle;
    }

    /// <summary>
    /// Cubic Bernstein form with u = 1 - t: u³·start + 3u²t·control1 + 3ut²·control2 + t³·end,
    /// computed in double and cast to float. At t = 0.5 the four weights are 0.125, 0.375, 0.375
    /// and 0.125.
    /// </summary>
    internal static PointF EvaluateBezier(double t, PointF start, PointF control1, PointF control2, PointF end)
    {
        PointF point = new PointF();
        double t3 = t * t * t;
        double t2 = t * t;
        double u = 1.0 - t;
        double u3 = u * u * u;
        double u2 = u * u;
        point.X = (float)((u3 * start.X) + (3.0 * u2 * t * control1.X) + ((3.0 * u) * t2 * control2.X) + (t3 * end.X));
        point.Y = (float)((u3 * start.Y) + (3.0 * u2 * t * control1.Y) + ((3.0 * u) * t2 * control2.Y) + (t3 * end.Y));
        return point;
    }

    internal static PointF[] FlattenCurve(PointF[] points)
    {
        // The array must hold a start point plus three points per segment (4, 7, 10 and so on). An
        // empty array fails here because -1 % 3 is -1 in C#, while a single point passes and
        // yields an empty result.
        if (((points.Length - 1) % 3) != 0)
        {
            throw new ArgumentException(StringTable.GetString(1522538396) + points.Length.ToString() + StringTable.GetString(1522538089));
        }
        List<PointF> list = new List<PointF>();
        PointF start = points[0];
        int index = 1;
        int segmentCount = (points.Length - 1) / 3;
        for (int i = 0; i < segmentCount; i++)
        {
            double t = 0.0;
            PointF control1 = points[index++];
            PointF control2 = points[index++];
            PointF end = points[index++];
            // Sampling density depends on the control-polygon length. Under 100 units the step is
            // 0.1, giving 11 samples for the segment; otherwise it is 0.01, giving 101.
            double step = ((Distance(start, control1) + Distance(control1, control2)) + Distance(control2, end)) < 100.0 ? 0.1 : 0.01;
            // Limit is half a step past 1.0 so floating-point drift still lets the sample near
            // t = 1 be taken; the last sample can slightly overshoot t = 1.
            double limit = 1.0 + (step / 2.0);
            while (t < limit)
            {
                list.Add(EvaluateBezier(t, start, control1, control2, end));
                t += step;
            }
            // Each segment starts where the last one ended, so a shared point is sampled twice: at
            // t = 1 of one segment and at t = 0 of the next.
            start = end;
        }
        return list.ToArray();
    }

    public override string ToString()
    {
        // Arguments are passed as stroke, start, end, first control, second control, so the format
        // string's placeholders follow that order.
        return string.Format(StringTable.GetString(1522543329), new object[] { this.GetStrokeStyle(), this.GetCurve().GetStart(), this.GetCurve().GetEnd(), this.GetCurve().GetControl1(), this.GetCurve().GetControl2() });
    }

    private static double Distance(PointF a, PointF b)
    {
        double dx = b.X - a.X;
        double dy = b.Y - a.Y;
        return Math.Sqrt((dx * dx) + (dy * dy));
    }
}
