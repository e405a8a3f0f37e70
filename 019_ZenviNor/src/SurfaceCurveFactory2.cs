/*
 * Creates a fresh IFC4 surface curve entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SurfaceCurveFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSurfaceCurve4();
    }
}
