using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates tendon anchor type entities
/// </summary>
internal sealed class IfcTendonAnchorType4X3Factory : IEntityProvider2
{  

    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcTendonAnchorType4X3();
    }
    #endregion
}
