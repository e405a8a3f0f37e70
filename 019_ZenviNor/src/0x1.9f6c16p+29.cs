/*
 * Returns a new IfcSurfaceOfLinearExtrusion2X3 entity on every GetEntity call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcSurfaceOfLinearExtrusionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceOfLinearExtrusion2X3();
    }
}
