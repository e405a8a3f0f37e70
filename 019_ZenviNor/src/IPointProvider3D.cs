/// <summary>
/// 3D geometry source giving the minimum and maximum on each axis, vertex, facet and edge counts,
/// and vertices and normals by index.
/// </summary>
interface IPointProvider3D
{
    double GetMinX();

    double GetMaxX();

    double GetMinY();

    double GetMaxY();

    double GetMinZ();

    double GetMaxZ();

    int GetVertexCount();

    int GetFacetCount();

    int GetEdgeCount();

    ZenviNor.Primitives.Point3D GetVertex(int index);

    ZenviNor.Primitives.Point3D GetNormal(int index);
}
