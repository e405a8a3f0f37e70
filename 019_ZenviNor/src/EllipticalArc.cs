/// <summary>
/// Describes an ellipse in 3D space, parameterised by an angle. The constructor normalises both
/// axes, so only their directions matter and the two radii carry the lengths. CreateSegment maps an
/// angle to a point, and the override below it gives that point's derivative with respect to the
/// angle. The points lie in the plane spanned by axisV and the unit normal of axisU × axisV:
/// radiusU scales the axisV term and radiusV scales the normal term.
/// </summary>
internal sealed class EllipticalArc : ShapeFactoryBase {
    private readonly Vector3D2 center;
    private readonly Vector3D2 axisU;
    private readonly Vector3D2 axisV;
    private readonly double radiusU;
    private readonly double radiusV;

    internal EllipticalArc(int type, Vector3D2 center, Vector3D2 axisU, Vector3D2 axisV, double radiusU, double radiusV) : base(type) {
        this.center = center;
        this.axisU = Vector3D2.Normalize(axisU);
        this.axisV = Vector3D2.Normalize(axisV);
        this.radiusU = radiusU;
        this.radiusV = radiusV;
    }

    internal Vector3D2 GetCenter() { return center; }
    internal Vector3D2 GetAxisU() { return axisU; }
    internal Vector3D2 GetAxisV() { return axisV; }
    internal double GetRadiusU() { return radiusU; }
    internal double GetRadiusV() { return radiusV; }

    internal override Vector3D2 CreateSegment(double angle) {
        // The normal is recomputed on every call from the stored unit axes. Angle 0 gives center +
        // axisV·radiusU, and angle π/2 gives center + normal·radiusV.
        Vector3D2 normal = Vector3D2.NormalizedCross(GetAxisU(), GetAxisV());
        return GetCenter() + GetAxisV() * (System.Math.Cos(angle) * GetRadiusU()) + normal * (System.Math.Sin(angle) * GetRadiusV());
    }

    /// <summary>
    /// This is the term-by-term derivative of CreateSegment: cos becomes −sin and sin becomes cos,
    /// with the same radii and directions.
    /// </summary>
    internal override Vector3D2 __nd8eeafd77f33150cbe414dec(double angle) {
        Vector3D2 normal = Vector3D2.NormalizedCross(GetAxisU(), GetAxisV());
        return GetAxisV() * -1 * (System.Math.Sin(angle) * GetRadiusU()) + normal * (System.Math.Cos(angle) * GetRadiusV());
    }

    /// <summary>
    /// The parameter range is one full turn, from 0 to 2π.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName] internal override Span2 CreateBounds() { return new Span2(0, 6.283185307179586); }
}
