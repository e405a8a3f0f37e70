using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IfcFlowStorageDevice entities in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3FlowStorageDeviceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // A fresh IFC4X3 entity is created for each call.
        return new IfcFlowStorageDevice4X3();
    }
}
