/*
 * Creates a new IFC4X3 rational B-spline curve with knots entity.
 */
#pragma warning disable

internal sealed class IfcRationalBSplineCurveWithKnots : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRationalBSplineCurveWithKnots4X3(); }
}
