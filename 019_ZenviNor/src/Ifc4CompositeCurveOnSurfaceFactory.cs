/*
 * Creates a new IFC4 composite-curve-on-surface entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4CompositeCurveOnSurfaceFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcCompositeCurveOnSurface4();
    }
}
