/*
 * Describes a surface around an axis through the first point along the second point. The point at
 * an angle and offset is the first point, plus the amplitude times a radial direction mixed from
 * the third and mid points by cosine and sine, plus the second point times the offset. GetDistance
 * measures how far a point lies from that radius.
 */
using System;

internal sealed class SinusoidalCurve : DimensionBase
{
    private readonly double amplitude;

    internal SinusoidalCurve(int kind, Vector3D2 first, Vector3D2 second, Vector3D2 third, double amplitude) : base(kind, first, second, third)
    {
        this.amplitude = amplitude;
    }

    internal double GetAmplitude()
    {
        return amplitude;
    }

    internal override Vector3D2 CreatePoint(double angle, double offset)
    {
        Vector3D2 radial = GetThirdPoint() * Math.Cos(angle) + GetMidPoint() * Math.Sin(angle);
        return GetFirstPoint() + radial * GetAmplitude() + GetSecondPoint() * offset;
    }

    internal override Vector3D2 CreateVector(double angle, double offset)
    {
        // Returns only the radial direction and ignores both the offset and the amplitude.
        return GetThirdPoint() * Math.Cos(angle) + GetMidPoint() * Math.Sin(angle);
    }

    internal override BoundingBox4 CreateBounds()
    {
        // The first pair spans one full turn, 0 to 2π, and the second pair is unbounded in both
        // directions.
        return new BoundingBox4(0d, 6.283185307179586, double.NegativeInfinity, double.PositiveInfinity);
    }

    internal override double GetDistance(Vector3D2 point)
    {
        Vector3D2 relative = point - GetFirstPoint();
        // A zero-length second point makes this zero, so the projection ratio becomes NaN.
        double axisLengthSquared = Vector3D2.Dot(GetSecondPoint(), GetSecondPoint());
        double projection = Vector3D2.Dot(relative, GetSecondPoint());
        Vector3D2 alongAxis = GetSecondPoint() * (projection / axisLengthSquared);
        // Example: amplitude 2, second point along z, first point at the origin, and the point (3,
        // 0, 5). The part off the axis is (3, 0, 0), its length is 3, and the result is |3 - 2| =
        // 1.
        return Math.Abs(Math.Sqrt((relative - alongAxis).MagnitudeSquared()) - GetAmplitude());
    }
}
