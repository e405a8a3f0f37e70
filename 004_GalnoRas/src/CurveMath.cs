/*
 * Curve geometry helpers. QuadraticLength computes a quadratic Bezier's arc length in closed form.
 * Approximate splits a cubic Bezier into four pieces by repeated halving and stores them in a
 * CurveSegment, which is then turned into a path.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;


internal static class CurveMath
{
    public static float QuadraticLength(PointF p0, PointF p1, PointF p2)
    {
        float rX0 = p0.X - 2 * p1.X + p2.X;
        float rX1 = p0.Y - 2 * p1.Y + p2.Y;

        // If p0 - 2p1 + p2 is zero on both axes, p1 is the midpoint of the ends, so the curve is a
        // straight chord; returning here also avoids dividing by sqrt(c) = 0. Example: (0,0),
        // (1,1), (2,2) gives sqrt(8) ≈ 2.83.
        if (rX0 == 0f)
        {
            if (rX1 == 0f)
            {
                return (float)System.Math.Sqrt(FloatComparer.Square(p2.X - p0.X) + FloatComparer.Square(p2.Y - p0.Y));
            }
        }

        float a, b, c;
        double rX, q2;

        float rX2 = 2 * p1.X - 2 * p0.X;
        float rX3 = 2 * p1.Y - 2 * p0.Y;

        // The squared speed of the curve is c·t² + b·t + a, where (rX2, rX3) is the derivative at
        // t = 0 and (rX0, rX1) is half its rate of change. q0 and q3 are then twice the speed at t
        // = 1 and at t = 0, as used by the integral's closed form.
        c = 4 * (rX0 * rX0 + rX1 * rX1);
        b = 4 * (rX0 * rX2 + rX1 * rX3);
        a = rX2 * rX2 + rX3 * rX3;

        double q0 = 2 * System.Math.Sqrt(c + b + a);
        rX = System.Math.Sqrt(c);
        double q1 = 2 * c * rX;
        double q3 = 2 * System.Math.Sqrt(a);
        q2 = b / rX;

        return (float)((q1 * q0 + rX * b * (q0 - q3) + (4 * a * c - b * b) * System.Math.Log((2 * rX + q2 + q0) / (q2 + q3))) / (4 * q1));
    }

    public static BezierPath Approximate(PointF basePoint, PointF cp1, PointF handle, PointF cp2)
    {
        return Subdivide(basePoint, cp1, handle, cp2, 4);
    }

    private static BezierPath Subdivide(PointF basePoint, PointF cp1, PointF handle, PointF cp2, int num)
    {
        CurveSegment points = new CurveSegment(num);
        points.SetAllPoints(basePoint, cp1, handle, cp2);
        for (int n = 1; n < num; n++)
        {
            points.SetAllPoints(PointF.Empty, PointF.Empty, PointF.Empty, PointF.Empty);
        }
        int step = num;
        // With num = 4, i runs 2 then 1. The first pass splits slot 0 into slots 0 and 2. The
        // second pass, with step 2, splits those into 0, 1, 2 and 3. A num that is not a power of
        // two leaves some slots unsplit.
        for (int i = step / 2; i > 0; i /= 2)
        {
            for (int n = 0; n < num; n += step)
            {
                basePoint = points.GetStartPoint(n);
                cp1 = points.GetControlPoint1(n);
                handle = points.GetControlPoint2(n);
                cp2 = points.GetEndPoint(n);

                PointF mpBasePointcp1, mpcp1Handle, mpHandlecp2;
                PointF mpMP1MP2, mpMP2MP3;
                PointF divPoint;

                // De Casteljau split at t = 0.5: divPoint lies on the curve. The left half keeps
                // basePoint, and the right half ends at the original cp2.
                mpBasePointcp1 = Midpoint(basePoint, cp1);
                mpcp1Handle = Midpoint(cp1, handle);
                mpHandlecp2 = Midpoint(handle, cp2);
                mpMP1MP2 = Midpoint(mpBasePointcp1, mpcp1Handle);
                mpMP2MP3 = Midpoint(mpcp1Handle, mpHandlecp2);
                divPoint = Midpoint(mpMP1MP2, mpMP2MP3);
                points.SetControlPoint1(n, mpBasePointcp1);
                points.SetControlPoint2(n, mpMP1MP2);
                points.SetEndPoint(n, divPoint);
                points.SetStartPoint(n + i, divPoint);
                points.SetControlPoint1(n + i, mpMP2MP3);
                points.SetControlPoint2(n + i, mpHandlecp2);
                points.SetEndPoint(n + i, cp2);
            }
            step = i;
        }
        return points.ToPath();
    }

    internal static PointF Midpoint(PointF p0, PointF p1)
    {
        return new PointF(((p0.X + p1.X) / 2), ((p0.Y + p1.Y) / 2));
    }
}
