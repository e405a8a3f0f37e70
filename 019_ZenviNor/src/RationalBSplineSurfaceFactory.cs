/*
 * Creates a fresh IFC4X3 rational B-spline surface-with-knots entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RationalBSplineSurfaceFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRationalBSplineSurfaceWithKnots4X3();
    }
}
