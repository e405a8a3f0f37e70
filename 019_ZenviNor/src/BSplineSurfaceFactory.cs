/// <summary>
/// Supplies a new IFC4 B-spline surface with knots entity on each call.
/// </summary>
internal sealed class BSplineSurfaceFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBSplineSurfaceWithKnots4();
    }
}
