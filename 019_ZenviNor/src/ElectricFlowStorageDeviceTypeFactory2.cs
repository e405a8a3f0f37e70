/*
 * Returns a new IFC4 electric flow storage device type entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ElectricFlowStorageDeviceTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcElectricFlowStorageDeviceType4(); }
}
