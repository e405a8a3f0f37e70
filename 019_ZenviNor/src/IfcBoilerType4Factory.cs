using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates boiler type entities
/// </summary>
internal sealed class IfcBoilerType4Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcBoilerType4();
    }

    #endregion
}
