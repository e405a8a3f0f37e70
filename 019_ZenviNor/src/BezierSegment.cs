/*
 * Holds one cubic Bézier segment as four control points plus a colour, which defaults to black.
 * Visit registers the segment as the source of a visual node when it is enabled. Write and
 * Recalculate push its points through a transform, and Recalculate also grows a running min/max
 * box. The static helpers evaluate a cubic in Bernstein form and flatten a chain of joined cubics
 * into a polyline sampled at fixed steps of t.
 */
using System;
using System.Collections.Generic;

internal sealed class BezierSegment : NodeBase5, IBufferWriter, ITransformable
{
    private CubicCurve curve;

    private ArgbColor3 style = ArgbColor3.Black;

    public BezierSegment()
    {
    }

    public BezierSegment(ArgbColor3 color)
    {
        style = color;
    }

    public BezierSegment(CubicCurve value)
    {
        curve = value;
    }

    public BezierSegment(CubicCurve value, ArgbColor3 color)
        : this(value)
    {
        style = color;
    }

    public BezierSegment(Vector3D2 startPoint, Vector3D2 startHandle, Vector3D2 endHandle, Vector3D2 endPoint)
    {
        curve = default(CubicCurve);
        curve.SetStartPoint(startPoint);
        curve.SetStartHandle(startHandle);
        curve.SetEndHandle(endHandle);
        curve.SetEndPoint(endPoint);
    }

    public BezierSegment(Vector3D2 startPoint, Vector3D2 startHandle, Vector3D2 endHandle, Vector3D2 endPoint, ArgbColor3 color)
    {
        curve = default(CubicCurve);
        curve.SetStartPoint(startPoint);
        curve.SetStartHandle(startHandle);
        curve.SetEndHandle(endHandle);
        curve.SetEndPoint(endPoint);
        style = color;
    }

    public BezierSegment(Vector3D2 first, Vector3D2 second, Vector3D2 third)
    {
        curve = new CubicCurve(first, second, third);
    }

    public BezierSegment(Vector3D2 first, Vector3D2 second, Vector3D2 third, ArgbColor3 color)
        : this(first, second, third)
    {
        style = color;
    }

    public CubicCurve GetCurve()
    {
        return curve;
    }

    public void SetCurve(CubicCurve value)
    {
        curve = value;
    }

    internal override void Visit(VisualNode node)
    {
        if (IsEnabled())
        {
            node.SetSource(this);
        }
    }

    /// <summary>
    /// The four points go to the transform as one array and are read back from the same slots
    /// afterwards, so whatever the transform writes into the array becomes the curve. The slot
    /// order (start, start handle, end handle, end) must match the write-back.
    /// </summary>
    public void Write(Transform2 transform)
    {
        Vector3D2[] array = new Vector3D2[4]
        {
            curve.GetStartPoint(),
            curve.GetStartHandle(),
            curve.GetEndHandle(),
            curve.GetEndPoint()
        };
        transform.ayoc(array);
        curve.SetStartPoint(array[0]);
        curve.SetStartHandle(array[1]);
        curve.SetEndHandle(array[2]);
        curve.SetEndPoint(array[3]);
    }

    /// <summary>
    /// Builds fresh Vector3D2 values from each point's X and Y only, so the clone shares no point
    /// objects with this segment. The style is passed on unchanged.
    /// </summary>
    public NodeBase5 Clone()
    {
        CubicCurve copy = default(CubicCurve);
        copy.SetStartPoint(new Vector3D2(curve.GetStartPoint().GetX(), curve.GetStartPoint().GetY()));
        copy.SetEndPoint(new Vector3D2(curve.GetEndPoint().GetX(), curve.GetEndPoint().GetY()));
        copy.SetStartHandle(new Vector3D2(curve.GetStartHandle().GetX(), curve.GetStartHandle().GetY()));
        copy.SetEndHandle(new Vector3D2(curve.GetEndHandle().GetX(), curve.GetEndHandle().GetY()));
        return new BezierSegment(copy, style)
        {
            curve = copy
        };
    }

    public ArgbColor3 GetStyle()
    {
        return style;
    }

    public void SetStyle(ArgbColor3 color)
    {
        style = color;
    }

    /// <summary>
    /// Widens min and max to cover the four transformed control points. A cubic Bézier stays inside
    /// the convex hull of its control points, so the box encloses the curve but may be larger than
    /// it. A null transform is replaced by a new Transform2. When apply is set, the transformed
    /// points are also stored back into the curve.
    /// </summary>
    internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 transform, bool apply = false)
    {
        base.Recalculate(ref min, ref max, transform, false);
        if (transform == null)
        {
            transform = new Transform2();
        }
        Vector3D2[] array = new Vector3D2[4]
        {
            transform.ayod(curve.GetStartPoint()),
            transform.ayod(curve.GetStartHandle()),
            transform.ayod(curve.GetEndHandle()),
            transform.ayod(curve.GetEndPoint())
        };
        foreach (Vector3D2 point in array)
        {
            min.SetX(Math.Min(min.GetX(), point.GetX()));
            min.SetY(Math.Min(min.GetY(), point.GetY()));
            max.SetX(Math.Max(max.GetX(), point.GetX()));
            max.SetY(Math.Max(max.GetY(), point.GetY()));
        }
        if (apply)
        {
            curve.SetStartPoint(array[0]);
            curve.SetStartHandle(array[1]);
            curve.SetEndHandle(array[2]);
            curve.SetEndPoint(array[3]);
        }
    }

    /// <summary>
    /// Uses the weights (1-t)^3, 3(1-t)^2·t, 3(1-t)·t^2 and t^3. At t = 0.5 these are 0.125, 0.375,
    /// 0.375 and 0.125, so the two handles weigh most. The result is narrowed to float and carries
    /// only X and Y.
    /// </summary>
    internal static Vector3D2 EvaluateBezier(double t, Vector3D2 p0, Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
    {
        double cube = t * t * t;
        double square = t * t;
        double inverse = 1.0 - t;
        double inverseCube = inverse * inverse * inverse;
        double inverseSquare = inverse * inverse;
        Vector3D2 result = new Vector3D2();
        result.SetX((float)(inverseCube * p0.GetX() + 3.0 * inverseSquare * t * p1.GetX() + 3.0 * inverse * square * p2.GetX() + cube * p3.GetX()));
        result.SetY((float)(inverseCube * p0.GetY() + 3.0 * inverseSquare * t * p1.GetY() + 3.0 * inverse * square * p2.GetY() + cube * p3.GetY()));
        return result;
    }

    /// <summary>
    /// Expects a chain of 3n+1 points in which each segment's end is the next segment's start: 7
    /// points give 2 segments, while 6 points throw. Each segment samples both t = 0 and its end,
    /// so the point at each join appears twice in the result, up to rounding.
    /// </summary>
    internal static Vector3D2[] Flatten(Vector3D2[] points)
    {
        if ((points.Length - 1) % 3 != 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923761957) + points.Length + ResourceStrings2.GetString(-923762040));
        }
        int segmentCount = (points.Length - 1) / 3;
        List<Vector3D2> list = new List<Vector3D2>();
        Vector3D2 start = points[0];
        int index = 1;
        for (int i = 0; i < segmentCount; i++)
        {
            double t = 0.0;
            Vector3D2 startHandle = points[index++];
            Vector3D2 endHandle = points[index++];
            Vector3D2 end = points[index++];
            // A control polygon shorter than 100 gives step 0.1, about 11 samples per segment;
            // longer polygons use 0.01, about 101 samples.
            double step = (Distance(start, startHandle) + Distance(startHandle, endHandle) + Distance(endHandle, end) < 100.0) ? 0.1 : 0.01;
            // The loop runs to half a step past 1.0 so the end point is still sampled despite
            // floating-point drift in t; t can exceed 1 slightly.
            double limit = 1.0 + (step / 2.0);
            while (t < limit)
            {
                list.Add(EvaluateBezier(t, start, startHandle, endHandle, end));
                t += step;
            }
            start = end;
        }
        return list.ToArray();
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922790498), GetStyle(), GetCurve().GetStartPoint(), GetCurve().GetEndPoint(), GetCurve().GetStartHandle(), GetCurve().GetEndHandle());
    }

    /// <summary>
    /// Straight-line distance using X and Y only.
    /// </summary>
    private static double Distance(Vector3D2 from, Vector3D2 to)
    {
        double dx = to.GetX() - from.GetX();
        double dy = to.GetY() - from.GetY();
        return Math.Sqrt(dx * dx + dy * dy);
    }
}
