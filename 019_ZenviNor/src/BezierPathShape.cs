/*
 * Holds a path of cubic Bezier segments as one flat point array of 3n+1 points: a start anchor,
 * then two control points and an end anchor for each segment. GetSegments cuts that array into
 * four-point curve segments, and for a closed path it adds a straight line back to the start when
 * needed. GetBoundingRectangle measures sample points that FlattenBezier computes through
 * EvaluateBezier, not the raw control points.
 */
using System;
using System.Collections.Generic;

using ZenviNor.Primitives;
using ZenviNor;
/// <summary>
/// This class allows access to the shape (complex, multi-element)
/// </summary>
[Serializable]
internal sealed class BezierPathShape : PolylineShape
{

    #region Override Methods
    /// <summary>
    /// Gets a rectangle that completely belonging to the current Multi-Element
    /// </summary>
    public override RectangleF GetBoundingRectangle()
    {
        // Bounds come from points on the curve, so control points lying off the curve do not widen
        // the box; a point count other than 3n+1 makes FlattenBezier throw here, while GetSegments
        // accepts it.
        return GeometryHelper2.GetBounds(FlattenBezier(GetPoints()));
    }


    public override LinePoints[] GetSegments()
    {
        var points = GetPoints();
        LinePoints[] segments;
        // Fewer than four points cannot form one curve segment, so an empty array is returned.
        if (points.Length > 3)
        {
            // Integer division drops trailing points beyond the last whole segment: 8 points give
            // count 2, zeroIndex 6, and point 7 is ignored.
            int count = (points.Length - 1) / 3;
            int zeroIndex = count * 3;
            // A closed path whose last used anchor differs from the first gets a straight closing
            // line, stored after all curve segments.
            if (IsClosed() && points[zeroIndex] != points[0])
            {
                segments = new LinePoints[count + 1];
                segments[count] = new LineSegmentShape(points[zeroIndex], points[0]);
            }
            else
            {
                segments = new LinePoints[count];
            }

            for (int i = 0; i < count; i++)
            {
                // Segment i uses points 3i to 3i+3, so neighbouring segments share an anchor.
                segments[i] = new PointPairSegment(points[i * 3 + 0], points[i * 3 + 1], points[i * 3 + 2], points[i * 3 + 3]);
            }
        }
        else
        {
            segments = new LinePoints[0];
        }
        return segments;
    }

    /// <summary>
    /// True exactly when GetSegments would return at least one curve segment.
    /// </summary>
    public override bool HasSegments()
    {
        return GetPoints().Length > 3;
    }

    /// <summary>
    /// Gets the last anchor point of the current Multi-Element
    /// </summary>
    public override PointF GetEndPoint()
    {
        PointF[] points;
        points = GetPoints();
        if (points.Length == 0)
        {
            return PointF.Empty;
        }
        else
        {
            int endIndex;
            // Rounds down to the last whole-segment anchor: 6 points give 5 / 3 * 3 = 3.
            endIndex = (points.Length - 1) / 3 * 3;
            return points[endIndex];
        }
    }

    #endregion


    #region Static Bezier Methods

    internal static PointF EvaluateBezier(double t, PointF start, PointF control1, PointF control2, PointF end)
    {
        double inverse, cube, square, inverseCube, inverseSquare;
        PointF p;

        p = new PointF();

        cube = t * t * t;
        square = t * t;

        inverse = 1.0 - t;
        inverseCube = inverse * inverse * inverse;
        inverseSquare = inverse * inverse;

        // Cubic Bernstein blend: t = 0 gives start, t = 1 gives end, and the controls only pull
        // the curve between them.
        p.X = (float)(inverseCube * (double)start.X + 3 * inverseSquare * t * control1.X + 3 * inverse * square * control2.X + cube * end.X);
        p.Y = (float)(inverseCube * (double)start.Y + 3 * inverseSquare * t * control1.Y + 3 * inverse * square * control2.Y + cube * end.Y);

        return p;
    }

    /// <summary>
    /// A single point passes the length check and yields an empty result; an empty array fails it,
    /// since -1 % 3 is -1.
    /// </summary>
    internal static PointF[] FlattenBezier(PointF[] points)
    {
        // Reading the message alone would suggest the wrong rule. The length must be 3n + 1: one
        // start anchor plus three points per segment.
        if ((points.Length - 1) % 3 != 0)
            throw new ArgumentException($"the points array length {points.Length} must be a multiple of three");

        int count;
        double step;
        PointF startPoint, middle, end, endPair;
        int startPointIndex;
        int i;
        List<PointF> result;
        double lenthToEnd;
        double roughness;

        count = (points.Length - 1) / 3;

        result = new List<PointF>();
        startPoint = points[0];
        startPointIndex = 1;
        for (i = 0; i < count; i++)
        {
            step = 0.0d;
            middle = points[startPointIndex++];
            end = points[startPointIndex++];
            endPair = points[startPointIndex++];

            lenthToEnd = (Dist(startPoint, middle) + Dist(middle, end) + Dist(end, endPair));
            // The control-polygon length stands in for curve length: a polygon 60 long is sampled
            // at t = 0, 0.1, …, 1 (11 points), one 150 long at 101 points.
            roughness = lenthToEnd < 100d ? 0.1d : 0.01d;
            // The loop goes half a step past 1 so the end is reached despite float drift, and
            // each segment repeats the previous segment's last anchor.
            while (step < 1d + roughness / 2)
            {
                result.Add(EvaluateBezier(step, startPoint, middle, end, endPair));
                step += roughness;
            }
            // The next segment starts from this segment's end anchor.
            startPoint = endPair;
        }
        return result.ToArray();
    }
    private static double Dist(PointF point1, PointF point2)
    {
        double dx = point2.X - point1.X, dy = point2.Y - point1.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }
    #endregion

}
