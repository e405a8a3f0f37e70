using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates electric motor type entities
/// </summary>
internal sealed class IfcElectricMotorType4X3Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcElectricMotorType4X3();
    }
    #endregion
}
