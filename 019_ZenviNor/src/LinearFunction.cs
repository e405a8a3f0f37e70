/// <summary>
/// Describes a straight line in space: the point at t is the start plus the normalized direction
/// scaled by t, so t is distance from the start; for start (1,0,0) and direction (0,2,0), t = 3
/// gives (1,3,0). The tangent is that same unit direction everywhere, and the bounds run from
/// negative to positive infinity.
/// </summary>
internal sealed class LinearFunction : ShapeFactoryBase
{
    private readonly Vector3D2 origin;
    private readonly Vector3D2 delta;
    internal LinearFunction(int id, Vector3D2 start, Vector3D2 direction) : base(id)
    {
        origin = start;
        delta = Vector3D2.Normalize(direction);
    }
    internal Vector3D2 Origin() => origin;
    internal Vector3D2 Delta() => delta;
    internal override Vector3D2 CreateSegment(double t)
    {
        return Origin() + Delta() * t;
    }
    internal override Vector3D2 CreateTangent(double t)
    {
        return Delta();
    }
    internal override Span2 CreateBounds() => new Span2(double.NegativeInfinity, double.PositiveInfinity);
}
