/*
 * Models one quadratic Bezier segment taken from three points of a BezierPath. The constructor
 * precomputes per-axis polynomial coefficients so that PointAt can evaluate a point with one short
 * multiply-add chain per axis.
 */
using System;
using System.Drawing;

/// <summary>
/// Single Quadratic Bezier Curve
/// </summary>
internal sealed class BezierCurve
{
    private readonly PointF startPoint;

    private readonly PointF controlPoint;

    private readonly PointF endPoint;

    private readonly PointF coefficientA;

    private readonly PointF coefficientB;

    internal BezierCurve(BezierPath path, int index)
    {
        this.startPoint = path.GetFirstPoint(index);
        this.controlPoint = path.GetSecondPoint(index);
        this.endPoint = path.GetThirdPoint(index);
        // These lines must follow the point assignments, because ComputeCoefficientA and
        // ComputeCoefficientB read startPoint, controlPoint and endPoint, which would still be
        // (0,0) if read earlier.
        this.coefficientA = new PointF(ComputeCoefficientA(true), ComputeCoefficientA(false));
        this.coefficientB = new PointF(ComputeCoefficientB(true), ComputeCoefficientB(false));
    }

    internal PointF PointAt(float t)
    {
        // A parameter outside [0, 1] yields PointF.Empty rather than extrapolating. The two ends
        // return the stored points exactly, so no float rounding applies there.
        if (t < 0f || t > 1f)
            return PointF.Empty;

        if (t == 0f)
            return this.startPoint;

        if (t == 1f)
            return this.endPoint;

        float x = CoordinateAt(t, true);
        float y = CoordinateAt(t, false);

        return new PointF(x, y);
    }

    private float CoordinateAt(float t, bool useX)
    {
        float a = coefficientA.X;
        if (!useX)
            a = coefficientA.Y;

        float b = coefficientB.X;
        if (!useX)
            b = coefficientB.Y;

        float start = startPoint.X;
        if (!useX)
            start = startPoint.Y;

        // This is the expanded Bernstein form, with a = P0 − 2P1 + P2 and b = 2P1 − 2P0. For
        // example, P0 (0,0), P1 (1,2) and P2 (2,0) give a = (0,−4) and b = (2,4); at t = 0.5, x =
        // 0 + 1 + 0 = 1 and y = −1 + 2 + 0 = 1.
        return a * FloatComparer.Square(t) + t * b + start;
    }

    private float ComputeCoefficientA(bool useX)
    {
        float start = startPoint.X;
        float control = controlPoint.X;
        float end = endPoint.X;
        if (!useX)
        {
            start = startPoint.Y;
            control = controlPoint.Y;
            end = endPoint.Y;
        }

        return start - 2f * control + end;
    }

    private float ComputeCoefficientB(bool useX)
    {
        float start = startPoint.X;
        float control = controlPoint.X;
        if (!useX)
        {
            start = startPoint.Y;
            control = controlPoint.Y;
        }

        return -2f * start + 2f * control;
    }

    internal PointF GetLinearTerm()
    {
        return this.coefficientA;
    }

    internal PointF GetQuadraticTerm()
    {
        return this.coefficientB;
    }

    internal PointF GetStartPoint()
    {
        return this.startPoint;
    }
}
