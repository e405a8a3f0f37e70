/// <summary>
/// Creates a new IFC4X3 structural surface connection entity on every GetEntity call and returns it
/// as IIfcEntity.
/// </summary>
internal sealed class StructuralSurfaceConnection4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity
        GetEntity()
    {
        return
            new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralSurfaceConnection4X3();
    }
}
