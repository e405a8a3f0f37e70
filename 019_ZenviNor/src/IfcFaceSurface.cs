/*
 * Supplies a new IfcFaceSurface4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcFaceSurface : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcFaceSurface4();
    }
}
