/*
 * Models a quadratic Bézier curve by its three control points and provides evaluation, tangents,
 * bounds, splitting and arc-length approximation. PointAt and TangentAt use the form P0 +
 * 2(P1−P0)t + (P0−2P1+P2)t², and the splitting methods build new control points from a point and a
 * tangent on the curve. Bounds come from GetExtrema, which adds at most one interior turning point
 * per axis to the endpoints. ArcLength halves the curve recursively until the control-polygon
 * length and the chord length nearly agree.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;

internal sealed partial class QuadraticBezier : CurveMath
{
    [JsonProperty]
    public PointF PointFirst;

    [JsonProperty]
    public PointF PointMid;

    [JsonProperty]
    public PointF PointEnd;
    /// <summary>
    /// A static counter shared by all instances: every ArcLengthRecursive call increments it, and
    /// nothing in this class resets it.
    /// </summary>
    internal static int RecursionCount = 0;

    public QuadraticBezier(float firstX, float firstY, float midX, float midY, float endX, float endY)
    {
        this.PointFirst = new PointF(firstX, firstY);
        this.PointMid = new PointF(midX, midY);
        this.PointEnd = new PointF(endX, endY);
    }

    public QuadraticBezier(PointF first, PointF mid, PointF end)
    {
        this.PointFirst = first;
        this.PointMid = mid;
        this.PointEnd = end;
    }

    public object Clone()
    {
        return new QuadraticBezier(new PointF(this.PointFirst.X, this.PointFirst.Y), new PointF(this.PointMid.X, this.PointMid.Y), new PointF(this.PointEnd.X, this.PointEnd.Y));
    }

    public CurveMath Reverse()
    {
        return new QuadraticBezier(new PointF(this.PointEnd.X, this.PointEnd.Y), new PointF(this.PointMid.X, this.PointMid.Y), new PointF(this.PointFirst.X, this.PointFirst.Y));
    }

    public float MinX()
    {
        float[] extr = new float[2];
        GetExtrema(this.PointFirst.X, this.PointMid.X, this.PointEnd.X, extr);
        return extr[0];
    }

    public float MaxX()
    {
        float[] extr = new float[2];
        GetExtrema(this.PointFirst.X, this.PointMid.X, this.PointEnd.X, extr);
        return extr[1];
    }

    public float MinY()
    {
        float[] extr = new float[2];
        QuadraticBezier.GetExtrema(this.PointFirst.Y, this.PointMid.Y, this.PointEnd.Y, extr);
        return extr[0];
    }

    public float MaxY()
    {
        float[] extr = new float[2];
        QuadraticBezier.GetExtrema(this.PointFirst.Y, this.PointMid.Y, this.PointEnd.Y, extr);
        return extr[1];
    }

    /// <summary>
    /// The derivative 2(P0−2P1+P2)t + 2(P1−P0); at t = 0 it is 2(P1−P0) and at t = 1 it is
    /// 2(P2−P1).
    /// </summary>
    public PointF TangentAt(float t)
    {
        return new PointF(2f * (this.PointFirst.X - 2f * this.PointMid.X + this.PointEnd.X) * t + 2f * (this.PointMid.X - this.PointFirst.X), 2f * (this.PointFirst.Y - 2f * this.PointMid.Y + this.PointEnd.Y) * t + 2f * (this.PointMid.Y - this.PointFirst.Y));
    }

    /// <summary>
    /// Evaluated in nested form. Example for x with first 0, mid 10, end 0: the factor is −20 and
    /// the linear term 20, so t = 0.5 gives (−10 + 20)·0.5 + 0 = 5.
    /// </summary>
    public PointF PointAt(float t)
    {
        return new PointF(((this.PointFirst.X - 2f * this.PointMid.X + this.PointEnd.X) * t + 2 * (this.PointMid.X - this.PointFirst.X)) * t + this.PointFirst.X, 
            ((this.PointFirst.Y - 2f * this.PointMid.Y + this.PointEnd.Y) * t + 2 * (this.PointMid.Y - this.PointFirst.Y)) * t + this.PointFirst.Y);
    }

    /// <summary>
    /// The control point of the piece from u1 to u2 is P(u1) plus half the parameter span times the
    /// tangent at u1, which gives the same curve segment reparameterised to 0..1.
    /// </summary>
    public CurveMath SubCurve(float u1, float u2)
    {
        float delta = u2 - u1;
        PointF pt1 = this.PointAt(u1);
        PointF tangent1 = this.TangentAt(u1);
        PointF pt2 = new PointF(pt1.X + 0.5f * delta * tangent1.X, pt1.Y + 0.5f * delta * tangent1.Y);

        PointF pt3 = this.PointAt(u2);

        return new QuadraticBezier(pt1, pt2, pt3);
    }

    /// <summary>
    /// Splits at t = 0.5: m1 is P(0.5) and d is a quarter of the tangent there. Example:
    /// (0,0),(10,10),(20,0) gives m1 = (10,5) and d = (5,0), so curve1 is (0,0),(5,5),(10,5) and
    /// curve2 is (10,5),(15,5),(20,0). The results are written into the caller's objects, and
    /// either one may be null to skip it.
    /// </summary>
    public void Split(QuadraticBezier curve1, QuadraticBezier curve2)
    {
        if (curve1 == null && curve2 == null)
            return;

        float m1x = (this.PointFirst.X - 2f * this.PointMid.X + this.PointEnd.X) * 0.25f + (this.PointMid.X - this.PointFirst.X) + this.PointFirst.X;
        float m1y = (this.PointFirst.Y - 2f * this.PointMid.Y + this.PointEnd.Y) * 0.25f + (this.PointMid.Y - this.PointFirst.Y) + this.PointFirst.Y;

        float dx = (this.PointFirst.X - 2f * this.PointMid.X + this.PointEnd.X) * 0.25f + (this.PointMid.X - this.PointFirst.X) * 0.5f;
        float dy = (this.PointFirst.Y - 2f * this.PointMid.Y + this.PointEnd.Y) * 0.25f + (this.PointMid.Y - this.PointFirst.Y) * 0.5f;

        if (curve1 != null)
        {
            curve1.PointFirst.X = this.PointFirst.X;
            curve1.PointFirst.Y = this.PointFirst.Y;

            curve1.PointMid.X = m1x - dx;
            curve1.PointMid.Y = m1y - dy;

            curve1.PointEnd.X = m1x;
            curve1.PointEnd.Y = m1y;
        }

        if (curve2 != null)
        {
            curve2.PointFirst.X = m1x;
            curve2.PointFirst.Y = m1y;
            curve2.PointMid.X = m1x + dx;
            curve2.PointMid.Y = m1y + dy;
            curve2.PointEnd.X = this.PointEnd.X;
            curve2.PointEnd.Y = this.PointEnd.Y;
        }
    }

    /// <summary>
    /// L1 + L2 is the control-polygon length and never less than the arc, while the chord is never
    /// more. Preciseness scales the stopping threshold, so Length's 1e-06 stops once the gap is
    /// below a millionth of the polygon length.
    /// </summary>
    public float ArcLength(float preciseness)
    {
        float dx1 = this.PointMid.X - this.PointFirst.X;
        float dy1 = this.PointMid.Y - this.PointFirst.Y;
        
        float L1 = (float)System.Math.Sqrt(dx1 * dx1 + dy1 * dy1);
        float dx2 = this.PointEnd.X - this.PointMid.X;
        float dy2 = this.PointEnd.Y - this.PointMid.Y;
        
        float L2 = (float)System.Math.Sqrt(dx2 * dx2 + dy2 * dy2);
        var minLength = preciseness * (L1 + L2);
        return this.ArcLengthRecursive(L1, L2, minLength);
    }

    /// <summary>
    /// Curves that are not QuadraticBezier become null through `as` and are skipped; if neither
    /// matches, nothing is written.
    /// </summary>
    public void Split(CurveMath curve1, CurveMath curve2)
    {
        QuadraticBezier b_curve1 = curve1 as QuadraticBezier;
        QuadraticBezier b_curve2 = curve2 as QuadraticBezier;
        Split(b_curve1, b_curve2);
    }

    public void SplitAt(float t, CurveMath curve1, CurveMath curve2)
    {
        QuadraticBezier b_curve1 = curve1 as QuadraticBezier;
        QuadraticBezier b_curve2 = curve2 as QuadraticBezier;
        SplitAt(t, b_curve1, b_curve2);
    }

    /// <summary>
    /// For any t, the control point of the left piece is P(t) − 0.5·t·tangent and that of the right
    /// piece is P(t) + 0.5·(1−t)·tangent; with t = 0.5 this matches Split.
    /// </summary>
    public void SplitAt(float t, QuadraticBezier curve1, QuadraticBezier curve2)
    {
        PointF P1 = this.PointAt(t);
        PointF tangent = TangentAt(t);
        if (curve1 != null)
        {
            curve1.PointFirst.X = PointFirst.X;
            curve1.PointFirst.Y = PointFirst.Y;

            curve1.PointMid.X = (P1.X - 0.5f * t * tangent.X);
            curve1.PointMid.Y = (P1.Y - 0.5f * t * tangent.Y);

            curve1.PointEnd.X = P1.X;
            curve1.PointEnd.Y = P1.Y;
        }
        if (curve2 != null)
        {
            curve2.PointFirst.X = P1.X;
            curve2.PointFirst.Y = P1.Y;
            curve2.PointMid.X = P1.X + (0.5f * (1 - t) * tangent.X);
            curve2.PointMid.Y = P1.Y + (0.5f * (1 - t) * tangent.Y);
            curve2.PointEnd.X = PointEnd.X;
            curve2.PointEnd.Y = PointEnd.Y;
        }
    }

    /// <summary>
    /// Starts with the ordered endpoints, then adds the turning point at t =
    /// (first−middle)/(first−2·middle+last) when it lies strictly inside 0..1. Example: 0, 10, 0
    /// gives t = 0.5 and value 5, so the range is 0..5. A zero denominator means the coordinate is
    /// linear in t, so the endpoints are the bounds.
    /// </summary>
    private static void GetExtrema(float first, float middle, float last, float[] extr)
    {
        if (last > first)
        {
            extr[0] = first;
            extr[1] = last;
        }
        else
        {
            extr[0] = last;
            extr[1] = first;
        }
        float v1 = first - 2 * middle + last;
        float v2 = first - middle;
        if (v1 == 0)
            return;
        float t = v2 / v1;
        if (t <= 0 || t >= 1)
            return;
        t = ((first - 2f * middle + last) * t + 2f * (middle - first)) * t + first;
        if (t < extr[0])
            extr[0] = t;
        else if (t > extr[1])
            extr[1] = t;
    }

    /// <summary>
    /// Returns the average of polygon and chord lengths when the polygon is already short or the
    /// two nearly agree. Example: (0,0),(5,0),(10,0) gives 10 − 10 = 0, so it returns 10 at once.
    /// Otherwise it halves the curve at P(0.5) = (P0+2P1+P2)/4 with offset (P2−P0)/4, reusing one
    /// instance b for both halves in turn.
    /// </summary>
    internal float ArcLengthRecursive(float L1, float L2, float minLength)
    {
        ++QuadraticBezier.RecursionCount;
        float L3 = this.PointEnd.X - this.PointFirst.X;
        float L4 = this.PointEnd.Y - this.PointFirst.Y;
        float L5 = (float)Math.Sqrt(L3 * L3 + L4 * L4);
        float L12 = L1 + L2;
        if (L12 < minLength)
            return (L12 + L5) / 2f;
        if (L12 - L5 < minLength)
            return (L12 + L5) / 2f;
        QuadraticBezier b = new QuadraticBezier();
        float num1 = (this.PointFirst.X + 2f * this.PointMid.X + this.PointEnd.X) / 4f;
        float num2 = (this.PointFirst.Y + 2f * this.PointMid.Y + this.PointEnd.Y) / 4f;
        L3 *= 0.25f;
        L4 *= 0.25f;
        b.PointFirst.X = this.PointFirst.X;
        b.PointFirst.Y = this.PointFirst.Y;
        b.PointMid.X = num1 - L3;
        b.PointMid.Y = num2 - L4;
        b.PointEnd.X = num1;
        b.PointEnd.Y = num2;
        float len = b.ArcLengthRecursive(GeometryHelper.Distance(b.PointFirst, b.PointMid), GeometryHelper.Distance(b.PointMid, b.PointEnd), minLength);
        b.PointFirst.X = num1;
        b.PointFirst.Y = num2;
        b.PointMid.X = num1 + L3;
        b.PointMid.Y = num2 + L4;
        b.PointEnd.X = this.PointEnd.X;
        b.PointEnd.Y = this.PointEnd.Y;
        return len + b.ArcLengthRecursive(GeometryHelper.Distance(b.PointFirst, b.PointMid), GeometryHelper.Distance(b.PointMid, b.PointEnd), minLength);
    }

    /// <summary>
    /// Built from the per-axis extrema, so it contains the whole curve, not just the three control
    /// points.
    /// </summary>
    public RectangleF BoundsArea
    {
        get
        {
            float[] extrx = new float[2];
            float[] extry = new float[2];
            GetExtrema(this.PointFirst.X, this.PointMid.X, this.PointEnd.X, extrx);
            GetExtrema(this.PointFirst.Y, this.PointMid.Y, this.PointEnd.Y, extry);
            return new RectangleF(extrx[0], extry[0], extrx[1] - extrx[0], extry[1] - extry[0]);
        }
    }

    public float Length
    {
        get => this.ArcLength(1E-06f);
    }
}
