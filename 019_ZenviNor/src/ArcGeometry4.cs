/*
 * Converts an elliptical arc, given by two endpoints, two radii, an x-axis rotation in degrees and
 * two flags, into cubic Bezier segments added to a path. It also fills 13 control points for an
 * ellipse inside a rectangle and scales rectangles by DPI. AppendArcBeziers calls
 * ComputeArcPoints, which maps the chord into unit-circle space and finds the center.
 * ComputeArcStep then supplies the segment count and the rotation per segment, and
 * ComputeControlFactor supplies the handle length. Points come back three per segment, and a count
 * of -1 or 0 marks a degenerate arc that has no points.
 */
using System;
using System.Collections.Generic;

internal sealed class ArcGeometry4
{
    /// <summary>
    /// hx and hy start as the dot and cross products of two unit vectors, which are the cosine and
    /// sine of the angle between them. The third argument chooses the count so that no segment
    /// exceeds a quarter turn: dot ≥ 0 gives 1 or 4, and dot &lt; 0 gives 2 or 3, with the larger
    /// count when it is true. With count 1 the raw dot and cross are returned as the step.
    /// </summary>
    private static void ComputeArcStep(Offset2D lastPt, Offset2D pt, bool sweepPositive, bool useLargerArcs, out float hx, out float hy, out int majorCount)
    {
        hx = lastPt.GetX() * pt.GetX() + lastPt.GetY() * pt.GetY();
        hy = lastPt.GetX() * pt.GetY() - lastPt.GetY() * pt.GetX();
        if (hx >= 0f)
        {
            if (!sweepPositive)
            {
                majorCount = 1;
                return;
            }
            majorCount = 4;
        }
        else
        {
            majorCount = (sweepPositive ? 3 : 2);
        }
        // Atan2's angle is wrapped to positive when the fourth argument is true and to
        // non-positive otherwise, then split evenly. Example: π/2, fourth false, count 4 becomes
        // -3π/2, so each step is -3π/8 and hx ≈ 0.383, hy ≈ -0.924.
        float num = (float)Math.Atan2((double)hy, (double)hx);
        if (useLargerArcs)
        {
            if (num < 0f)
            {
                num += 6.2831855f;
            }
        }
        else if (num > 0f)
        {
            num -= 6.2831855f;
        }
        num /= (float)majorCount;
        hx = (float)Math.Cos((double)num);
        hy = (float)Math.Sin((double)num);
    }

    /// <summary>
    /// With T = 1 and d2 = cos θ, num2 becomes cos²(θ/2) and num3 becomes sin²(θ/2). The result is
    /// therefore 4(1 − cos(θ/2)) / (3 sin(θ/2)), the handle length as a fraction of the radius; for
    /// θ = 90° it is about 0.5523. A zero step or a result under 1e-6 of sin(θ/2) yields 0, so the
    /// code never divides by a near-zero sine.
    /// </summary>
    private static float ComputeControlFactor(float d2, float T)
    {
        float num = T * T;
        float result = 0f;
        float num2 = (num + d2) / 2f;
        if (num2 < 0f)
        {
            return result;
        }
        float num3 = num - num2;
        if (num3 <= 0f)
        {
            return result;
        }
        num3 = (float)Math.Sqrt((double)num3);
        num2 = (float)Math.Sqrt((double)num2);
        result = 4f * (T - num2) / 3f;
        if (result <= num3 * 1E-06f)
        {
            result = 0f;
        }
        else
        {
            result = 4f * (T - num2) / num3 / 3f;
        }
        return result;
    }

    internal static void AppendArcBeziers(Offset2D d1, Offset2D d2, FloatPoint strokeSize, float xAxisRotation, bool largeArc, bool sweepPositive, PathGeometry3 transformRec)
    {
        int segmentCount;
        List<Vector3D2> points = ComputeArcPoints(d1.GetX(), d1.GetY(), strokeSize.GetX(), strokeSize.GetY(), xAxisRotation, largeArc, sweepPositive, d2.GetX(), d2.GetY(), out segmentCount);
        // -1 means half the chord is shorter than 1e-6, so a zero-length sequence at d1 is added.
        // 0 means a radius is too small or zero, so a straight sequence from d1 to d2 is added.
        if (segmentCount == -1)
        {
            transformRec.AddChild(new PointSequence3((Vector3D2)d1, (Vector3D2)d1));
            return;
        }
        if (segmentCount == 0)
        {
            transformRec.AddChild(new PointSequence3((Vector3D2)d1, (Vector3D2)d2));
            return;
        }
        for (int i = 0; i < points.Count; i += 3)
        {
            // Each segment starts at d1, or at the end point of the previous triple (points[i -
            // 1]).
            BezierSegment segment = new BezierSegment(i == 0 ? (Vector3D2)d1 : points[i - 1], points[i], points[i + 1], points[i + 2]);
            transformRec.AddChild(segment);
        }
    }

    /// <summary>
    /// The radius is invalid when radius² ≤ lengthSquared·epsilon, and the caller then draws a
    /// line. A valid negative radius is set to 0, which the later check also turns into a line.
    /// Example: lengthSquared 1 and radius 1e-7 give 1e-14, which is invalid.
    /// </summary>
    private static bool ClampRadius(float lengthSquared, float epsilon, ref float radius)
    {
        bool valid = radius * radius > lengthSquared * epsilon;
        if (valid && radius < 0f)
        {
            radius = 0f;
        }
        return valid;
    }

    private static List<Vector3D2> ComputeArcPoints(float x1, float y1, float rx, float ry, float angle, bool largeArc, bool sweepPositive, float x2, float y2, out int segmentCount)
    {
        bool scaled = false;
        float centerX;
        float centerY;
        segmentCount = -1;
        float halfDx = (x2 - x1) / 2f;
        float halfDy = (y2 - y1) / 2f;
        float lengthSquared = halfDx * halfDx + halfDy * halfDy;
        if (lengthSquared < 1E-12f)
        {
            return null;
        }
        if (!ClampRadius(lengthSquared, 1E-12f, ref rx) || !ClampRadius(lengthSquared, 1E-12f, ref ry))
        {
            segmentCount = 0;
            return null;
        }
        if (rx == 0f || ry == 0f)
        {
            segmentCount = 0;
            return null;
        }
        // The half-chord is rotated by minus the rotation in radians and divided by the radii, so
        // the ellipse becomes a unit circle.
        angle = -angle * 0.017453292f;
        float cos = (float)Math.Cos((double)angle);
        float sin = (float)Math.Sin((double)angle);
        float temp = halfDx * cos - halfDy * sin;
        halfDy = halfDx * sin + halfDy * cos;
        halfDx = temp;
        halfDx /= rx;
        halfDy /= ry;
        lengthSquared = halfDx * halfDx + halfDy * halfDy;
        // The radii can't reach both ends here, so they grow by √L until the ellipse just fits.
        // The center then sits at the chord midpoint.
        if (lengthSquared > 1f)
        {
            temp = (float)Math.Sqrt((double)lengthSquared);
            rx *= temp;
            ry *= temp;
            centerX = 0f;
            centerY = 0f;
            scaled = true;
            halfDx /= temp;
            halfDy /= temp;
        }
        else
        {
            // The center lies on the chord's perpendicular, scaled so that both ends fall on the
            // unit circle. Which side it takes depends on whether largeArc and sweepPositive
            // differ.
            temp = (float)Math.Sqrt((double)((1f - lengthSquared) / lengthSquared));
            if (largeArc != sweepPositive)
            {
                centerX = -temp * halfDy;
                centerY = temp * halfDx;
            }
            else
            {
                centerX = temp * halfDy;
                centerY = -temp * halfDx;
            }
        }
        // Both vectors are relative to the center and have length 1, which the step and handle
        // math rely on.
        Offset2D current = new Offset2D(-halfDx - centerX, -halfDy - centerY);
        Offset2D end = new Offset2D(halfDx - centerX, halfDy - centerY);
        Transform2 transform = new Transform2(cos * rx, -sin * rx, sin * ry, cos * ry, (x2 + x1) / 2f, (y2 + y1) / 2f);
        if (!scaled)
        {
            // The appended translation by the mapped center makes transform(current) land exactly
            // on (x1, y1).
            transform.Translate(transform.GetM11() * centerX + transform.GetM21() * centerY, transform.GetM12() * centerX + transform.GetM22() * centerY, MatrixOrder.Append);
        }
        float stepCos;
        float stepSin;
        ComputeArcStep(current, end, largeArc, sweepPositive, out stepCos, out stepSin, out segmentCount);
        float factor = ComputeControlFactor(stepCos, 1f);
        if (!sweepPositive)
        {
            factor = -factor;
        }
        // Handles are tangent to the circle: the perpendicular (−y, x) scaled by factor, whose
        // sign follows sweepPositive.
        float dx = -factor * current.GetY();
        float dy = factor * current.GetX();
        float nextDx;
        float nextDy;
        List<Vector3D2> points = new List<Vector3D2>();
        // Each pass rotates current by one step and emits current plus its handle, next minus its
        // handle, and next. The final segment toward end is built after the loop.
        for (int i = 1; i < segmentCount; i++)
        {
            Offset2D next = new Offset2D(current.GetX() * stepCos - current.GetY() * stepSin, current.GetX() * stepSin + current.GetY() * stepCos);
            nextDx = -factor * next.GetY();
            nextDy = factor * next.GetX();
            points.Add(transform.TransformPoint(new Vector3D2(current.GetX() + dx, current.GetY() + dy)));
            points.Add(transform.TransformPoint(new Vector3D2(next.GetX() - nextDx, next.GetY() - nextDy)));
            points.Add(transform.TransformPoint((Vector3D2)next));
            current = next;
            dx = nextDx;
            dy = nextDy;
        }
        nextDx = -factor * end.GetY();
        nextDy = factor * end.GetX();
        points.Add(transform.TransformPoint(new Vector3D2(current.GetX() + dx, current.GetY() + dy)));
        points.Add(transform.TransformPoint(new Vector3D2(end.GetX() - nextDx, end.GetY() - nextDy)));
        // The given endpoint is used without transforming it, so rounding can't shift where the
        // arc ends.
        points.Add(new Vector3D2(x2, y2));
        return points;
    }

    /// <summary>
    /// Fills points[0..12] with four cubic Beziers tracing an ellipse in bounds: from the left
    /// middle to the top edge, the right edge, the bottom edge and back at points[12]. 0.2761424 is
    /// half of 0.5523, so it gives the handle length measured along the half-width.
    /// </summary>
    internal static void ComputeBezierControlPoints(FloatRect bounds, Offset2D[] points)
    {
        FloatPoint offset = new FloatPoint(bounds.GetWidth() * 0.2761424f, bounds.GetHeight() * 0.2761424f);
        Offset2D center = new Offset2D((bounds.GetLeft() + bounds.GetRight()) / 2f, (bounds.GetTop() + bounds.GetBottom()) / 2f);
        float left = bounds.GetLeft();
        points[12].SetX(left);
        points[11].SetX(left);
        points[1].SetX(left);
        points[0].SetX(left);
        float right = bounds.GetRight();
        points[7].SetX(right);
        points[6].SetX(right);
        points[5].SetX(right);
        float innerLeft = center.GetX() - offset.GetX();
        points[10].SetX(innerLeft);
        points[2].SetX(innerLeft);
        float innerRight = center.GetX() + offset.GetX();
        points[8].SetX(innerRight);
        points[4].SetX(innerRight);
        float middleX = center.GetX();
        points[9].SetX(middleX);
        points[3].SetX(middleX);
        float top = bounds.GetTop();
        points[4].SetY(top);
        points[3].SetY(top);
        points[2].SetY(top);
        float bottom = bounds.GetBottom();
        points[10].SetY(bottom);
        points[9].SetY(bottom);
        points[8].SetY(bottom);
        float lowerY = center.GetY() + offset.GetY();
        points[11].SetY(lowerY);
        points[7].SetY(lowerY);
        float upperY = center.GetY() - offset.GetY();
        points[5].SetY(upperY);
        points[1].SetY(upperY);
        float middleY = center.GetY();
        points[6].SetY(middleY);
        points[12].SetY(middleY);
        points[0].SetY(middleY);
    }

    internal static FloatRect ScaleBounds(float dpiX, float dpiY, FloatRect bounds)
    {
        // Example: at 144 dpi a width of 96 becomes 144.
        return new FloatRect(dpiX * bounds.GetLeft() / 96f, dpiY * bounds.GetTop() / 96f, dpiX * bounds.GetWidth() / 96f, dpiY * bounds.GetHeight() / 96f);
    }
}
