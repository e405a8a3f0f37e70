/*
 * Supplies IEntityProvider2 callers with a fresh IfcSurfaceOfRevolution4 instance on every
 * GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SurfaceOfRevolutionEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceOfRevolution4();
    }
}
