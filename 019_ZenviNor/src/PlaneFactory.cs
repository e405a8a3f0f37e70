/// <summary>
/// Returns a new IFC2X3 plane entity on each call.
/// </summary>
internal sealed class PlaneFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPlane2X3();
    }
}
