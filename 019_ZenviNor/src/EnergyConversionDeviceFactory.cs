using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Creates an empty IfcEnergyConversionDevice4 entity.
/// </summary>
internal sealed class EnergyConversionDeviceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcEnergyConversionDevice4();
    }
}
