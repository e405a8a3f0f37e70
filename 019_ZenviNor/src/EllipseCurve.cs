/*
 * Describes a circle of the given radius around a center, lying in the plane spanned by axisV and
 * the normalized cross product of axisU and axisV. CreateSegment gives the point at an angle, the
 * next method gives its derivative, and CreateBounds fixes the angle range to 0 through 2π.
 */
using System;

internal sealed class EllipseCurve : ShapeFactoryBase
{
    private readonly Vector3D2 center;
    private readonly Vector3D2 axisU;
    private readonly Vector3D2 axisV;
    private readonly double radius;

    internal EllipseCurve(int kind, Vector3D2 center, Vector3D2 axisU, Vector3D2 axisV, double radius) : base(kind)
    {
        this.center = center;
        // Both axes are normalized here, so only their directions affect the curve.
        this.axisU = Vector3D2.Normalize(axisU);
        this.axisV = Vector3D2.Normalize(axisV);
        this.radius = radius;
    }

    internal Vector3D2 GetCenter()
    {
        return center;
    }

    internal Vector3D2 GetAxisU()
    {
        return axisU;
    }

    internal Vector3D2 GetAxisV()
    {
        return axisV;
    }

    internal double GetRadius()
    {
        return radius;
    }

    internal override Vector3D2 CreateSegment(double angle)
    {
        Vector3D2 normal = Vector3D2.NormalizedCross(GetAxisU(), GetAxisV());
        // At angle 0 this gives center + axisV·radius, and at π/2 it gives center + normal·radius.
        return GetCenter() + GetAxisV() * (Math.Cos(angle) * GetRadius()) + normal * (Math.Sin(angle) * GetRadius());
    }

    internal override Vector3D2 __nd8eeafd77f33150cbe414dec(double angle)
    {
        Vector3D2 normal = Vector3D2.NormalizedCross(GetAxisU(), GetAxisV());
        // This is the derivative of CreateSegment with respect to angle: −sin·axisV + cos·normal,
        // scaled by radius.
        return (GetAxisV() * -1 * Math.Sin(angle) + normal * Math.Cos(angle)) * GetRadius();
    }

    internal override Span2 CreateBounds()
    {
        return new Span2(0, 2 * Math.PI);
    }
}
