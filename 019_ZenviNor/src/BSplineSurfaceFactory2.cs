/*
 * Creates a fresh IFC4X3 B-spline surface-with-knots entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class BSplineSurfaceFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBSplineSurfaceWithKnots4X3();
    }
}
