/*
 * Turns a polyline of knots into a chain of cubic Bezier segments. ComputeControlPoints derives a
 * tangent at each knot from its neighbours and scales it by the tension. It then places two
 * control points a third of a tangent away from the knots. ToBezierSegments cuts the resulting
 * flat point array into four-point segments, and consecutive segments share their end knot.
 */
using System;
using SelneNo;
using SelneNo.ShapeSegments;

/// <summary>
/// Contains methods for shape segments procession.
/// </summary>
internal sealed class BezierConverter
{
    /// <summary>
    /// Converts a curve to bezier segments.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="tension">The tension.</param>
    /// <returns>An array of <see cref="SelneNo.ShapeSegment"/>.</returns>
    public static ShapeSegment[] ToBezierSegments(PointF[] points, float tension)
    {
        // There is one segment per gap between knots, so three knots give an array of two
        // segments.
        var segments = new ShapeSegment[points.Length - 1];
        var bezierPoints = ComputeControlPoints(points, tension);

        int segmentIndex = 0;
        // The flat array has 3(n-1)+1 points, so stepping by three from 0 while i+3 stays in range
        // yields exactly n-1 segments; for 7 points, i takes the values 0 and 3.
        for (int i = 0; i < bezierPoints.Length - 3; i += 3)
        {
            segments[segmentIndex++] = new BezierSegment(bezierPoints[i], bezierPoints[i + 1], bezierPoints[i + 2], bezierPoints[i + 3]);
        }

        return segments;
    }

    /// <summary>
    ///     Computes bezier curve Coordinates. 
    ///     http://stackoverflow.com/questions/12276863/compute-bezier-curve-coordinates
    /// </summary>
    /// <param name="knots">The knots.</param>
    /// <param name="tension">The factor tension.</param>
    public static PointF[] ComputeControlPoints(PointF[] knots, float tension)
    {
        if (knots == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312533228));
        }

        int firstControlPoint;
        PointF[] firstControlPoints;
        PointF[] secondControlPoints;
        PointF[] resultPoints;

        var tangents = new PointF[knots.Length];

        var lastKnot = knots.Length - 1;
        // The end knots have only one neighbour, so their tangents use a one-sided difference; at
        // least two knots are required, since knots[1] is always read.
        tangents[0].X = (knots[1].X - knots[0].X) * tension;
        tangents[0].Y = (knots[1].Y - knots[0].Y) * tension;
        tangents[lastKnot].X = (knots[lastKnot].X - knots[lastKnot - 1].X) * tension;
        tangents[lastKnot].Y = (knots[lastKnot].Y - knots[lastKnot - 1].Y) * tension;

        // Interior tangents span both neighbours: knots (0,0), (3,0), (6,0) with tension 0.5 give
        // X tangents of 1.5, 3 and 1.5.
        for (int i = 1; i < lastKnot; i++)
        {
            tangents[i].X = (knots[i + 1].X - knots[i - 1].X) * tension;
            tangents[i].Y = (knots[i + 1].Y - knots[i - 1].Y) * tension;
        }

        firstControlPoint = knots.Length - 1;
        firstControlPoints = new PointF[firstControlPoint];
        secondControlPoints = new PointF[firstControlPoint];

        for (int i = 0; i < firstControlPoint; i++)
        {
            // With those knots, the first segment gets control points at X 0 + 1.5/3 = 0.5 and X 3
            // - 3/3 = 2.
            firstControlPoints[i].X = knots[i].X + tangents[i].X / 3;
            firstControlPoints[i].Y = knots[i].Y + tangents[i].Y / 3;
            secondControlPoints[i].X = knots[i + 1].X - tangents[i + 1].X / 3;
            secondControlPoints[i].Y = knots[i + 1].Y - tangents[i + 1].Y / 3;
        }

        resultPoints = new PointF[firstControlPoint * 3 + 1];

        for (int i = 0; i < firstControlPoint; i++)
        {
            resultPoints[3 * i] = knots[i];
            resultPoints[3 * i + 1] = firstControlPoints[i];
            resultPoints[3 * i + 2] = secondControlPoints[i];
        }

        resultPoints[firstControlPoint * 3] = knots[firstControlPoint];
        return resultPoints;
    }
}
