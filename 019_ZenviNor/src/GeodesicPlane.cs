/*
 * Models an unbounded plane from an origin and a normal, with two in-plane axes built from the
 * normal so that (u, v) parameters map to 3D points. The base stores the origin as its first point
 * and the normal as its second, and Normal reads the normal back from there.
 */
using System;

internal sealed class GeodesicPlane : DimensionBase
{
    private readonly Vector3D2 uAxis;
    private readonly Vector3D2 vAxis;

    internal GeodesicPlane(int id, Vector3D2 origin, Vector3D2 normal, Vector3D2 reference) : base(id, origin, normal, normal)
    {
        Vector3D2 unitNormal = Vector3D2.Normalize(normal);
        // A helper close to parallel with the normal would give a near-zero cross product, so Y
        // replaces X when |normal.x| > 0.9; normal (0,0,1) takes helper (1,0,0), giving uAxis
        // (0,1,0) and vAxis (-1,0,0).
        Vector3D2 helper = Math.Abs(unitNormal.GetX()) > 0.9
            ? new Vector3D2(0.0, 1.0, 0.0)
            : new Vector3D2(1.0, 0.0, 0.0);
        this.uAxis = Vector3D2.NormalizedCross(unitNormal, helper);
        this.vAxis = Vector3D2.NormalizedCross(unitNormal, this.uAxis);
    }

    internal Vector3D2 Normal()
    {
        return this.GetSecondPoint();
    }

    internal Vector3D2 UAxis()
    {
        return this.uAxis;
    }

    internal Vector3D2 VAxis()
    {
        return this.vAxis;
    }

    internal override Vector3D2 CreatePoint(double u, double v)
    {
        Vector3D2 origin = this.GetFirstPoint();
        Vector3D2 axis = this.UAxis();
        double scale = u;
        Vector3D2 point = origin + axis * scale + this.VAxis() * v;

        return point;
    }

    internal override Vector3D2 CreateVector(double u, double v)
    {
        return this.Normal();
    }

    internal override BoundingBox4 CreateBounds()
    {
        return new BoundingBox4(double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity);
    }

    internal override double GetDistance(Vector3D2 point)
    {
        Vector3D2 offset = point - this.GetFirstPoint();

        double distance = Math.Abs(Vector3D2.Dot(offset, this.Normal()));

        return distance;
    }
}
