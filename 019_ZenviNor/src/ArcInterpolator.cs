/*
 * Computes a point near the midpoint of two 3D points, with one overload per vector type, and
 * tests whether a third point matches it. Each TryGetArcMidpoint rejects equal or non-finite
 * inputs, shifts the midpoint along the segment, offsets it sideways by a capped amount, then
 * rejects a non-finite result.
 */
using System;
using ZenviNor;

internal sealed class ArcInterpolator
{
    /// <summary>
    /// Computed once per type; each overload multiplies it by half the segment length to get the
    /// sideways offset.
    /// </summary>
    internal static readonly double SmallAngleTangent = Math.Tan(0.004363323129985824);
    internal static bool TryGetArcMidpoint(Vector3D2 a, Vector3D2 b, out Vector3D2 transformed)
    {
        // The out value is null on the early false return, but on the final check's false return
        // it keeps the non-finite point.
        transformed = null;
        // Division by zero and NaN check
        if (a.GetX() == b.GetX() && a.GetY() == b.GetY() && a.GetZ() == b.GetZ() ||
            double.IsInfinity(a.GetX()) || double.IsNaN(a.GetX()) || double.IsInfinity(a.GetY()) || double.IsNaN(a.GetY()) || double.IsInfinity(a.GetZ()) || double.IsNaN(a.GetZ()) ||
            double.IsInfinity(b.GetX()) || double.IsNaN(b.GetX()) || double.IsInfinity(b.GetY()) || double.IsNaN(b.GetY()) || double.IsInfinity(b.GetZ()) || double.IsNaN(b.GetZ()))
        {
            return false;
        }

        Vector3D2 diff = b - a;
        Vector3D2 lat;
        double l = (Math.Sqrt(diff.MagnitudeSquared()) * 0.5);
        // The sideways offset grows linearly with l, the half-distance, and is capped at 0.5 once
        // SmallAngleTangent * l exceeds 0.5.
        double m = Math.Min(0.5, SmallAngleTangent * l);
        diff = Vector3D2.Normalize(diff);
        // X and Y of the unit direction are turned a quarter turn counterclockwise and Z is copied
        // unchanged, so latdir is perpendicular to diff only when Z is zero.
        Vector3D2 latdir = new Vector3D2(-diff.GetY(), diff.GetX(), diff.GetZ());
        lat = (a + b) * 0.5;
        lat += diff * l * 0.011557273497909219;
        // For a = (0,0,0) and b = (2,0,0): l = 1, diff becomes (1,0,0), latdir is (0,1,0), the
        // midpoint (1,0,0) moves to (1.011557...,0,0), and the result is (1.011557...,
        // SmallAngleTangent, 0).
        transformed = lat + latdir * m;

        // Final check for NaN
        if (double.IsInfinity(transformed.GetX()) || double.IsNaN(transformed.GetX()) ||
            double.IsInfinity(transformed.GetY()) || double.IsNaN(transformed.GetY()) ||
            double.IsInfinity(transformed.GetZ()) || double.IsNaN(transformed.GetZ()))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Single-precision copy of the double steps, with the constants cast or rounded to float; the
    /// out value is the default vector on failure.
    /// </summary>
    internal static bool TryGetArcMidpoint(Vector33 a, Vector33 b, out Vector33 transformed)
    {
        transformed = default(Vector33);
        if (a.X == b.X && a.Y == b.Y && a.Z == b.Z ||
            float.IsInfinity(a.X) || float.IsNaN(a.X) || float.IsInfinity(a.Y) || float.IsNaN(a.Y) || float.IsInfinity(a.Z) || float.IsNaN(a.Z) ||
            float.IsInfinity(b.X) || float.IsNaN(b.X) || float.IsInfinity(b.Y) || float.IsNaN(b.Y) || float.IsInfinity(b.Z) || float.IsNaN(b.Z))
        {
            return false;
        }

        Vector33 diff = b - a;
        Vector33 lat;
        float l = (float)Math.Sqrt(diff.LengthSquared()) * 0.5f;
        float m = Math.Min(0.5f, (float)SmallAngleTangent * l);
        diff = diff.Normalized();
        Vector33 latdir = new Vector33(-diff.Y, diff.X, diff.Z);
        lat = (a + b) * 0.5f;
        lat += diff * l * 0.011557274f;
        transformed = lat + latdir * m;

        // Final check for NaN
        if (float.IsInfinity(transformed.X) || float.IsNaN(transformed.X) ||
            float.IsInfinity(transformed.Y) || float.IsNaN(transformed.Y) ||
            float.IsInfinity(transformed.Z) || float.IsNaN(transformed.Z))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same steps again for Vector3F, whose squared length comes from SquareLength.
    /// </summary>
    internal static bool TryGetArcMidpoint(Vector3F a, Vector3F b, out Vector3F transformed)
    {
        transformed = default(Vector3F);
        if (a.X == b.X && a.Y == b.Y && a.Z == b.Z ||
            float.IsInfinity(a.X) || float.IsNaN(a.X) || float.IsInfinity(a.Y) || float.IsNaN(a.Y) || float.IsInfinity(a.Z) || float.IsNaN(a.Z) ||
            float.IsInfinity(b.X) || float.IsNaN(b.X) || float.IsInfinity(b.Y) || float.IsNaN(b.Y) || float.IsInfinity(b.Z) || float.IsNaN(b.Z))
        {
            return false;
        }

        Vector3F diff = b - a;
        Vector3F lat;
        float l = (float)Math.Sqrt(diff.SquareLength) * 0.5f;
        float m = Math.Min(0.5f, (float)SmallAngleTangent * l);
        diff = diff.Normalized();
        Vector3F latdir = new Vector3F(-diff.Y, diff.X, diff.Z);
        lat = (a + b) * 0.5f;
        lat += diff * l * 0.011557274f;
        transformed = lat + latdir * m;

        // Final check for NaN
        if (float.IsInfinity(transformed.X) || float.IsNaN(transformed.X) ||
            float.IsInfinity(transformed.Y) || float.IsNaN(transformed.Y) ||
            float.IsInfinity(transformed.Z) || float.IsNaN(transformed.Z))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// True only when c lies strictly within 0.000001 of the point computed for a and b; any
    /// rejected input, such as a equal to b, gives false.
    /// </summary>
    internal static bool IsArcEndAt(Vector3D2 a, Vector3D2 b, Vector3D2 c)
    {
        Vector3D2 expected;
        if (ArcInterpolator.TryGetArcMidpoint(a, b, out expected))
        {
            return Math.Abs(Math.Sqrt((expected - c).MagnitudeSquared())) < 0.000001;
        }

        return false;
    }
}
