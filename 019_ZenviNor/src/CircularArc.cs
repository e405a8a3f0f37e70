/// <summary>
/// Models a torus around an axis through Origin: CreatePoint maps two angles to a surface point,
/// CreateVector maps a point back to its ring and tube angles, and GetDistance measures how far a
/// point lies from the surface. All three share one frame built in the constructor, in which uAxis
/// and vAxis span the plane perpendicular to the normalized axis.
/// </summary>
internal sealed class CircularArc : VectorRotationBase
{
    private readonly Vector3D2 axis;

    private readonly double majorRadius;

    private readonly double minorRadius;

    private readonly Vector3D2 uAxis;

    private readonly Vector3D2 vAxis;

    internal CircularArc(Vector3D2 origin, Vector3D2 direction, double majorRadius, double minorRadius)
        : base(origin)
    {
        axis = Vector3D2.Normalize(direction);
        this.majorRadius = majorRadius;
        this.minorRadius = minorRadius;
        // Ring angles are measured from uAxis toward vAxis, so this pair fixes where angle zero
        // lies.
        uAxis = VectorRotationBase.GetPerpendicular(axis);
        vAxis = Vector3D2.NormalizedCross(axis, uAxis);
    }

    internal override Vector3D2 CreateVector(double x, double y, double z)
    {
        Vector3D2 point = new Vector3D2(x, y, z);
        Vector3D2 relative = point - Origin;
        // Removes the component along the axis, leaving the point's projection onto the ring
        // plane.
        Vector3D2 projected = relative - axis * Vector3D2.Dot(relative, axis);
        double angle = System.Math.Atan2(Vector3D2.Dot(projected, vAxis), Vector3D2.Dot(projected, uAxis));
        // Atan2 yields values in (-π, π]; adding 2π moves the result into [0, 2π).
        if (angle < 0.0)
        {
            angle += 6.2831853071795862;
        }
        Vector3D2 center = Origin + uAxis * majorRadius * System.Math.Cos(angle) + vAxis * majorRadius * System.Math.Sin(angle);
        Vector3D2 offset = point - center;
        // Component of the offset along the outward direction from the axis toward the ring
        // center.
        double radial = Vector3D2.Dot(offset, uAxis) * System.Math.Cos(angle) + Vector3D2.Dot(offset, vAxis) * System.Math.Sin(angle);
        // Tube angle runs from that outward direction toward the axis direction, shifted into [0,
        // 2π) below.
        double tubeAngle = System.Math.Atan2(Vector3D2.Dot(offset, axis), radial);
        if (tubeAngle < 0.0)
        {
            tubeAngle += 6.2831853071795862;
        }
        return new Vector3D2(UnwrapAngle(angle), tubeAngle);
    }

    internal override double GetDistance(Vector3D2 point)
    {
        Vector3D2 relative = point - Origin;
        double height = Vector3D2.Dot(relative, axis);
        // Distance from the axis minus the major radius, which gives how far the point sits in or
        // out from the ring circle within its plane.
        double radial = System.Math.Sqrt((relative - axis * height).MagnitudeSquared()) - majorRadius;
        // Example: majorRadius 5, minorRadius 1 and a point 7 from the axis at height 0 give
        // radial 2, then |2 - 1| = 1.
        return System.Math.Abs(System.Math.Sqrt(radial * radial + height * height) - minorRadius);
    }

    internal override Vector3D2 CreatePoint(double u, double v)
    {
        // u is a fraction of a full turn here, while v is used directly as an angle in radians.
        double angle = u * 2.0 * 3.1415926535897931;
        Vector3D2 center = Origin + uAxis * majorRadius * System.Math.Cos(angle) + vAxis * majorRadius * System.Math.Sin(angle);
        Vector3D2 offset = uAxis * minorRadius * System.Math.Cos(v) * System.Math.Cos(angle) + vAxis * minorRadius * System.Math.Cos(v) * System.Math.Sin(angle) + axis * minorRadius * System.Math.Sin(v);
        return center + offset;
    }
}
