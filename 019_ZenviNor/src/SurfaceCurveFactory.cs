/*
 * Creates a new IfcSurfaceCurve4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SurfaceCurveFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcSurfaceCurve4X3(); }
}
