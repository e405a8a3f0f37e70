using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates material constituent set entities
/// </summary>
internal sealed class IfcMaterialConstituentSet4Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialConstituentSet4();
    }
    #endregion
}
