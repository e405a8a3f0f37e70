/*
 * Each GetEntity call returns a new IFC4X3 energy conversion device entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3EnergyConversionDeviceFactory : IEntityProvider2
{
    ///<inheritdoc/>
    public IIfcEntity GetEntity() {
        return new IfcEnergyConversionDevice4X3();
    }
}
