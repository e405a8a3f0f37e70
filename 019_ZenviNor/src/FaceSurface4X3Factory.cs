/// <summary>
/// Creates a new IFC4X3 IfcFaceSurface4X3 entity on each GetEntity call.
/// </summary>
internal sealed class FaceSurface4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFaceSurface4X3();
    }
}
