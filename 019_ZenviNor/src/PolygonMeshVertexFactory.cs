using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

/// <summary>
/// Creates polygon mesh vertex entities.
/// </summary>
internal sealed class PolygonMeshVertexFactory : ICadEntityProvider
{
    /// <summary>
    /// Creates the entity.
    /// </summary>
    /// <returns></returns>
    public CadEntityBase GetCadEntity()
    {
        return new CadPolygonMeshVertex();
    }
}
