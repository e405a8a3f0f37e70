/*
 * A quadratic Bézier curve with an optional sideways offset. Evaluate computes the point from
 * Start, Control and End, and when Sharpness is nonzero pushes it Sharpness units along a unit
 * direction rotated 90 degrees clockwise. ArcLength sums straight segments between Evaluate
 * points, so the offset is included in the length.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct RationalBezier
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 End;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Vector2 Control;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public float Sharpness;

    /// <summary>
    /// Sharpness 0 makes Evaluate return the plain curve point.
    /// </summary>
    public RationalBezier(Vector2 start, Vector2 end, Vector2 control)
    {
        this.Start = start;
        this.End = end;
        this.Control = control;
        this.Sharpness = 0f;
    }

    public RationalBezier(float sharpness, Vector2 start, Vector2 end, Vector2 control)
    {
        this.Sharpness = sharpness;
        this.Start = start;
        this.End = end;
        this.Control = control;
    }

    public Vector2 Evaluate(float t)
    {
        Vector2 point = default(Vector2);
        float num = 1f - t;
        // Quadratic Bernstein weights; at t = 0.5 they are 0.25, 0.5 and 0.25 for Start, Control
        // and End.
        point.X = num*num*this.Start.X + 2f*t*num*this.Control.X + t*t*this.End.X;
        point.Y = num*num*this.Start.Y + 2f*t*num*this.Control.Y + t*t*this.End.Y;

        if (this.Sharpness == 0f)
        {
            return point;
        }

        Vector2 right = default(Vector2);

        // At t = 0 the point is Start and LinearPoint(0) is also Start, so their difference would
        // be zero and could not be normalised; the Start-to-Control direction is used instead.
        if (t == 0f)
        {
            right = this.Control - this.Start;
        }
        else
        {
            right = point - this.LinearPoint(t);
        }

        return point + Vector2.Normalize(right).RotatedClockwise90()*this.Sharpness;
    }

    /// <summary>
    /// Interpolates between Start and Control only; End plays no part.
    /// </summary>
    private Vector2 LinearPoint(float t)
    {
        return new Vector2
        {
            X = (1f - t)*this.Start.X + t*this.Control.X,
            Y = (1f - t)*this.Start.Y + t*this.Control.Y
        };
    }

    public float ArcLength(float delta)
    {
        float result = 0f;
        Vector2 point1 = Evaluate(0f);

        // The last sample is clamped to 1 so the curve's end is included, e.g. delta = 0.25
        // samples 0.25, 0.5, 0.75 and 1, then stops at 1.25; if rounding leaves t just under 1 +
        // delta, one more sample lands on 1 and adds zero length.
        for (float t = delta; t < 1f + delta; t += delta)
        {
            Vector2 point2 = Evaluate(Math.Min(t, 1f));
            result += (point2 - point1).Length();
            point1 = point2;
        }

        return result;
    }
}
