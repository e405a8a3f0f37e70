/*
 * Returns a new IFC2X3 IfcEnergyConversionDevice2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcEnergyConversionDevice2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEnergyConversionDevice2X3();
    }
}
