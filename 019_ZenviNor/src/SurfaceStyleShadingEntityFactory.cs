/*
 * Supplies IEntityProvider2 callers with a fresh IfcSurfaceStyleShading4 instance on every
 * GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SurfaceStyleShadingEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceStyleShading4();
    }
}
