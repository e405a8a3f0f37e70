using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

/// <summary>
/// Creates PolygonMesh entities.
/// </summary>
internal sealed class PolygonMeshFactory : ICadEntityProvider
{
    /// <summary>
    /// Creates a new PolygonMesh entity.
    /// </summary>
    public CadEntityBase GetCadEntity()
    {
        // Returns a new, default-initialised mesh on every call.
        return new CadPolygonMesh();
    }
}
