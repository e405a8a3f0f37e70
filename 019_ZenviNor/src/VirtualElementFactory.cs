/// <summary>
/// Creates a new IFC4X3 virtual element entity on every call.
/// </summary>
internal sealed class VirtualElementFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcVirtualElement4X3();
}
