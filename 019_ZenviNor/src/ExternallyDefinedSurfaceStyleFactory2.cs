/*
 * Produces a new IFC4 externally defined surface style entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ExternallyDefinedSurfaceStyleFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcExternallyDefinedSurfaceStyle4();
    }
}
