/// <summary>
/// Creates a fresh IFC4X3 IfcVirtualGridIntersection entity on every GetEntity call.
/// </summary>
internal sealed class VirtualGridIntersectionFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcVirtualGridIntersection4X3();
    }
}
