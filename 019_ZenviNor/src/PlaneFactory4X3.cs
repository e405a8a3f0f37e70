/// <summary>
/// Creates a new IFC4X3 IfcPlane4X3 entity on each GetEntity call.
/// </summary>
internal sealed class PlaneFactory4X3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPlane4X3();
    }
}
