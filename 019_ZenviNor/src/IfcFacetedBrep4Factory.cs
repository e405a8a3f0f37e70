using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates faceted brep entities
/// </summary>
internal sealed class IfcFacetedBrep4Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcFacetedBrep4();
    }
    #endregion
}
