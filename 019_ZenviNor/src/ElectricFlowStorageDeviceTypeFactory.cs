/// <summary>
/// Returns a new IFC2X3 electric flow storage device type entity on each call.
/// </summary>
internal sealed class ElectricFlowStorageDeviceTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElectricFlowStorageDeviceType2X3();
    }
};
