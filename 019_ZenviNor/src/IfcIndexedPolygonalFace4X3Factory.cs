using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates indexed polygonal face entities
/// </summary>
internal sealed class IfcIndexedPolygonalFace4X3Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcIndexedPolygonalFace4X3();
    }
    #endregion
}
