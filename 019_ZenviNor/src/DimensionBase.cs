/// <summary>
/// Stores three points for a sized base object. The first point is kept as given, while the second
/// and third are normalized when the object is built. GetMidPoint returns the normalized cross
/// product of those two normalized points. Subclasses supply Evaluate, which maps a point to a
/// double.
/// </summary>
internal abstract class DimensionBase : SizedBase
{
    private readonly Vector3D2 firstPoint;
    private readonly Vector3D2 secondPoint;
    private readonly Vector3D2 thirdPoint;

    internal abstract double Evaluate(Vector3D2 point);

    protected DimensionBase(int size, Vector3D2 firstPoint, Vector3D2 secondPoint, Vector3D2 thirdPoint) : base(size)
    {
        this.firstPoint = firstPoint;
        this.secondPoint = Vector3D2.Normalize(secondPoint);
        this.thirdPoint = Vector3D2.Normalize(thirdPoint);
    }

    internal Vector3D2 GetFirstPoint()
    {
        return firstPoint;
    }

    internal Vector3D2 GetSecondPoint()
    {
        return secondPoint;
    }

    internal Vector3D2 GetThirdPoint()
    {
        return thirdPoint;
    }

    internal Vector3D2 GetMidPoint()
    {
        return Vector3D2.NormalizedCross(GetSecondPoint(), GetThirdPoint());
    }
}
