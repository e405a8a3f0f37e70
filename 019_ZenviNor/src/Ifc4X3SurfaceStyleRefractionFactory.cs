/*
 * Creates a new IFC4X3 surface style refraction entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3SurfaceStyleRefractionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceStyleRefraction4X3();
    }
}
