/*
 * Models a quadratic Bézier segment by its start, control and end points, with point and
 * derivative evaluation, bounds, sub-curves, splitting and arc length. PointAt and DerivativeAt
 * drive Subdivide and SplitAt, and ComputeRange feeds every bounds getter. MeasureLength seeds the
 * recursive ApproximateLength. The split methods write into caller-supplied curves rather than
 * returning new ones, while Copy, Reversed and Subdivide return new curves.
 */
using System;
using System.Linq;

// ------------------------------------------------------------------
// Quadratic bezier segment
// start point, control point (curvature), end point
// ------------------------------------------------------------------
internal sealed partial class QuadraticCurve : GeometryMath2
{
    /// <summary>
    /// These fields are public and mutable: the split methods and ApproximateLength change their
    /// coordinates in place through SetX and SetY.
    /// </summary>
    public Offset2D startPoint;
    public Offset2D controlPoint;
    public Offset2D endPoint;
    /// <summary>
    /// Shared by all instances, it rises by one on every ApproximateLength call, recursive ones
    /// included, and is never reset here.
    /// </summary>
    internal static int approximationCount;

    // ------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    // ------------------------------------------------------------------
    public QuadraticCurve(float startX, float startY, float controlX, float controlY, float endX, float endY)
    {
        startPoint = new Offset2D(startX, startY);
        controlPoint = new Offset2D(controlX, controlY);
        endPoint = new Offset2D(endX, endY);
    }

    // ------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="Start"> start point</param>
    /// <param name="Middle"> middle point(curvature)</param>
    /// <param name="End"> end point</param>
    // ------------------------------------------------------------------
    public QuadraticCurve(Offset2D Start, Offset2D Middle, Offset2D End)
    {
        this.startPoint = Start;
        this.controlPoint = Middle;
        this.endPoint = End;
    }

    // ------------------------------------------------------------------
    /// <summary>
    /// Clone method
    /// </summary>
    /// <returns>cloned bezier</returns>
    // ------------------------------------------------------------------
    public object Copy()
    {
        // Builds new points from the coordinates instead of passing on this curve's point objects.
        return new QuadraticCurve(
            new Offset2D(startPoint.GetX(), startPoint.GetY()),
            new Offset2D(controlPoint.GetX(), controlPoint.GetY()),
            new Offset2D(endPoint.GetX(), endPoint.GetY()));
    }

    // ------------------------------------------------------------------
    /// <summary>
    /// Construct a reversed copy of the curve
    /// </summary>
    /// <returns>reversed curve</returns>
    // ------------------------------------------------------------------
    public GeometryMath2 Reversed()
    {
        // Reversing a quadratic only swaps its ends; the control point stays, so the same shape is
        // traced from end to start.
        return new QuadraticCurve(
            new Offset2D(endPoint.GetX(), endPoint.GetY()),
            new Offset2D(controlPoint.GetX(), controlPoint.GetY()),
            new Offset2D(startPoint.GetX(), startPoint.GetY()));
    }

    /// <summary>
    /// Each bounds getter allocates a two-slot array and lets ComputeRange fill it with the minimum
    /// and maximum along one axis.
    /// </summary>
    public float GetMinX()
    {
        float[] range = new float[2];
        ComputeRange(startPoint.GetX(), controlPoint.GetX(), endPoint.GetX(), range);
        return range[0];
    }

    public float GetMaxX()
    {
        float[] range = new float[2];
        ComputeRange(startPoint.GetX(), controlPoint.GetX(), endPoint.GetX(), range);
        return range[1];
    }

    public float GetMinY()
    {
        float[] range = new float[2];
        ComputeRange(startPoint.GetY(), controlPoint.GetY(), endPoint.GetY(), range);
        return range[0];
    }

    public float GetMaxY()
    {
        float[] range = new float[2];
        ComputeRange(startPoint.GetY(), controlPoint.GetY(), endPoint.GetY(), range);
        return range[1];
    }

    public Offset2D DerivativeAt(float t)
    {
        // Computes the derivative 2(P0 - 2P1 + P2)t + 2(P1 - P0) per axis. For (0,0), (1,2), (2,0)
        // at t = 0.5 it gives (2, 0), a level tangent at the peak.
        float x = 2f * (startPoint.GetX() - 2f * controlPoint.GetX() + endPoint.GetX()) * t + 2f * (controlPoint.GetX() - startPoint.GetX());
        float y = 2f * (startPoint.GetY() - 2f * controlPoint.GetY() + endPoint.GetY()) * t + 2f * (controlPoint.GetY() - startPoint.GetY());
        return new Offset2D(x, y);
    }

    public Offset2D PointAt(float t)
    {
        // Uses the Horner form of (1-t)²P0 + 2t(1-t)P1 + t²P2. For (0,0), (1,2), (2,0) at t = 0.5,
        // x = (0·0.5 + 2)·0.5 = 1 and y = (-4·0.5 + 4)·0.5 = 1, giving (1, 1). t is not clamped to
        // 0..1.
        float x = ((startPoint.GetX() - 2f * controlPoint.GetX() + endPoint.GetX()) * t + 2f * (controlPoint.GetX() - startPoint.GetX())) * t + startPoint.GetX();
        float y = ((startPoint.GetY() - 2f * controlPoint.GetY() + endPoint.GetY()) * t + 2f * (controlPoint.GetY() - startPoint.GetY())) * t + startPoint.GetY();
        return new Offset2D(x, y);
    }

    public GeometryMath2 Subdivide(float from, float to)
    {
        // The piece between from and to has its control point at B(from) + (to - from)/2 ·
        // B'(from). If from is greater than to, the result is that piece traced backwards.
        float delta = to - from;
        Offset2D start = PointAt(from);
        Offset2D derivative = DerivativeAt(from);
        Offset2D control = new Offset2D(start.GetX() + 0.5f * delta * derivative.GetX(), start.GetY() + 0.5f * delta * derivative.GetY());
        Offset2D end = PointAt(to);
        return new QuadraticCurve(start, control, end);
    }

    public void SplitInHalf(QuadraticCurve first, QuadraticCurve second)
    {
        if (first == null && second == null)
        {
            return;
        }

        // midX and midY are the point at t = 0.5, the same value PointAt(0.5) returns.
        float midX = (startPoint.GetX() - 2f * controlPoint.GetX() + endPoint.GetX()) * 0.25f + (controlPoint.GetX() - startPoint.GetX()) + startPoint.GetX();
        float midY = (startPoint.GetY() - 2f * controlPoint.GetY() + endPoint.GetY()) * 0.25f + (controlPoint.GetY() - startPoint.GetY()) + startPoint.GetY();
        // The tangent is a quarter of the derivative at t = 0.5, so mid minus and plus it give
        // (P0+P1)/2 and (P1+P2)/2. For (0,0), (1,2), (2,0), mid is (1,1), the tangent is (0.5,0),
        // and the two controls are (0.5,1) and (1.5,1).
        float tangentX = (startPoint.GetX() - 2f * controlPoint.GetX() + endPoint.GetX()) * 0.25f + (controlPoint.GetX() - startPoint.GetX()) * 0.5f;
        float tangentY = (startPoint.GetY() - 2f * controlPoint.GetY() + endPoint.GetY()) * 0.25f + (controlPoint.GetY() - startPoint.GetY()) * 0.5f;

        if (first != null)
        {
            // Results go into the target's existing point objects, so each target needs non-null
            // points.
            first.startPoint.SetX(startPoint.GetX());
            first.startPoint.SetY(startPoint.GetY());
            first.controlPoint.SetX(midX - tangentX);
            first.controlPoint.SetY(midY - tangentY);
            first.endPoint.SetX(midX);
            first.endPoint.SetY(midY);
        }

        if (second != null)
        {
            second.startPoint.SetX(midX);
            second.startPoint.SetY(midY);
            second.controlPoint.SetX(midX + tangentX);
            second.controlPoint.SetY(midY + tangentY);
            second.endPoint.SetX(endPoint.GetX());
            second.endPoint.SetY(endPoint.GetY());
        }
    }

    public float MeasureLength(float tolerance)
    {
        float dx1 = controlPoint.GetX() - startPoint.GetX();
        float dy1 = controlPoint.GetY() - startPoint.GetY();
        float firstLeg = (float)Math.Sqrt((double)(dx1 * dx1 + dy1 * dy1));
        float dx2 = endPoint.GetX() - controlPoint.GetX();
        float dy2 = endPoint.GetY() - controlPoint.GetY();
        float secondLeg = (float)Math.Sqrt((double)(dx2 * dx2 + dy2 * dy2));
        // The threshold scales with the control polygon length, so the tolerance is relative: 1e-6
        // on legs of 3 and 4 allows 7e-6.
        float threshold = tolerance * (firstLeg + secondLeg);
        return ApproximateLength(firstLeg, secondLeg, threshold);
    }

    public void SplitInHalf(GeometryMath2 first, GeometryMath2 second)
    {
        // A target that is not a QuadraticCurve becomes null and is left untouched.
        QuadraticCurve firstCurve = first as QuadraticCurve;
        QuadraticCurve secondCurve = second as QuadraticCurve;
        SplitInHalf(firstCurve, secondCurve);
    }

    public void SplitAt(float t, GeometryMath2 first, GeometryMath2 second)
    {
        QuadraticCurve firstCurve = first as QuadraticCurve;
        QuadraticCurve secondCurve = second as QuadraticCurve;
        SplitAt(t, firstCurve, secondCurve);
    }

    public void SplitAt(float t, QuadraticCurve first, QuadraticCurve second)
    {
        // The left control is B(t) - t/2 · B'(t) and the right control is B(t) + (1-t)/2 · B'(t).
        // At t = 0.5 these match SplitInHalf.
        Offset2D point = PointAt(t);
        Offset2D derivative = DerivativeAt(t);

        if (first != null)
        {
            first.startPoint.SetX(startPoint.GetX());
            first.startPoint.SetY(startPoint.GetY());
            first.controlPoint.SetX(point.GetX() - derivative.GetX() * t * 0.5f);
            first.controlPoint.SetY(point.GetY() - derivative.GetY() * t * 0.5f);
            first.endPoint.SetX(point.GetX());
            first.endPoint.SetY(point.GetY());
        }

        if (second != null)
        {
            second.startPoint.SetX(point.GetX());
            second.startPoint.SetY(point.GetY());
            second.controlPoint.SetX(point.GetX() + derivative.GetX() * (1f - t) * 0.5f);
            second.controlPoint.SetY(point.GetY() + derivative.GetY() * (1f - t) * 0.5f);
            second.endPoint.SetX(endPoint.GetX());
            second.endPoint.SetY(endPoint.GetY());
        }
    }

    private static void ComputeRange(float start, float control, float end, float[] range)
    {
        // Starts the range from the two end values, which bound the curve unless the derivative is
        // zero strictly inside the segment.
        if (end > start)
        {
            range[0] = start;
            range[1] = end;
        }
        else
        {
            range[0] = end;
            range[1] = start;
        }

        float curvature = start - 2f * control + end;
        float slope = start - control;
        // Zero curvature puts the control midway between the ends, so the derivative is constant,
        // the values are monotone and the ends suffice.
        if (curvature == 0f)
        {
            return;
        }

        // The derivative is zero at t = (start - control)/curvature. For 0, 2, 0 that is -2/-4 =
        // 0.5, and the value there, 1, widens the range from [0,0] to [0,1].
        float t = slope / curvature;
        if (t <= 0f || t >= 1f)
        {
            return;
        }

        float extreme = ((start - 2f * control + end) * t + 2f * (control - start)) * t + start;
        // There is only one interior extremum, so once it lowers the minimum the maximum needs no
        // check.
        if (extreme < range[0])
        {
            range[0] = extreme;
            return;
        }

        if (extreme > range[1])
        {
            range[1] = extreme;
        }
    }

    internal float ApproximateLength(float firstLeg, float secondLeg, float threshold)
    {
        approximationCount++;
        float dx = endPoint.GetX() - startPoint.GetX();
        float dy = endPoint.GetY() - startPoint.GetY();
        float legSum, midX, midY;
        float chord = (float)Math.Sqrt((double)(dx * dx + dy * dy));
        legSum = firstLeg + secondLeg;
        // Stops when the piece's control polygon is shorter than the threshold or exceeds the
        // chord by less than it, meaning the piece is nearly flat, and returns the mean of polygon
        // and chord. For (0,0), (1,0), (2,0), the legs are 1 and 1, the chord is 2, and the result
        // is 2.
        if (legSum < threshold)
        {
            return (legSum + chord) * 0.5f;
        }

        if (legSum - chord < threshold)
        {
            return (legSum + chord) * 0.5f;
        }

        QuadraticCurve half = new QuadraticCurve();
        // (P0 + 2P1 + P2)/4 is the point at t = 0.5. Placing a quarter of the chord vector on
        // either side of it yields the half controls (P0+P1)/2 and (P1+P2)/2.
        midX = (startPoint.GetX() + 2f * controlPoint.GetX() + endPoint.GetX()) * 0.25f;
        midY = (startPoint.GetY() + 2f * controlPoint.GetY() + endPoint.GetY()) * 0.25f;
        dx = 0.25f * dx;
        dy = 0.25f * dy;
        half.startPoint.SetX(startPoint.GetX());
        half.startPoint.SetY(startPoint.GetY());
        half.controlPoint.SetX(midX - dx);
        half.controlPoint.SetY(midY - dy);
        half.endPoint.SetX(midX);
        half.endPoint.SetY(midY);
        // One scratch curve serves both halves. The first half's length is stored before its
        // points are overwritten for the second half. The threshold stays the absolute value taken
        // from the whole curve.
        float length = half.ApproximateLength(Leg(half.startPoint, half.controlPoint), Leg(half.controlPoint, half.endPoint), threshold);
        half.startPoint.SetX(midX);
        half.startPoint.SetY(midY);
        half.controlPoint.SetX(midX + dx);
        half.controlPoint.SetY(midY + dy);
        half.endPoint.SetX(endPoint.GetX());
        half.endPoint.SetY(endPoint.GetY());
        return length + half.ApproximateLength(Leg(half.startPoint, half.controlPoint), Leg(half.controlPoint, half.endPoint), threshold);
    }

    private static float Leg(Offset2D from, Offset2D to)
    {
        float dx = to.GetX() - from.GetX();
        float dy = to.GetY() - from.GetY();
        return (float)Math.Sqrt((double)(dx * dx + dy * dy));
    }

    public FloatRect GetBounds()
    {
        float[] xRange = new float[2];
        ComputeRange(startPoint.GetX(), controlPoint.GetX(), endPoint.GetX(), xRange);
        float[] yRange = new float[2];
        ComputeRange(startPoint.GetY(), controlPoint.GetY(), endPoint.GetY(), yRange);
        // The rectangle starts at the x and y minima and takes the spans of the two ranges as its
        // width and height.
        return new FloatRect(xRange[0], yRange[0], xRange[1] - xRange[0], yRange[1] - yRange[0]);
    }

    public float GetLength()
    {
        // Uses a relative tolerance of one millionth of the control polygon length.
        return MeasureLength(1e-06f);
    }
}
