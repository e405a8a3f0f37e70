/// <summary>
/// Abstract base whose subclasses produce segment and tangent vectors for a parameter, plus a
/// bounds span. The dimension is fixed at construction.
/// </summary>
internal abstract class ShapeFactoryBase
{
    private readonly int dimension;

    internal abstract Vector3D2 CreateSegment(double parameter);

    internal abstract Vector3D2 CreateTangent(double parameter);

    internal abstract Span2 CreateBounds();

    protected ShapeFactoryBase(int dimension)
    {
        this.dimension = dimension;
    }

    internal int GetDimension()
    {
        return dimension;
    }
}
