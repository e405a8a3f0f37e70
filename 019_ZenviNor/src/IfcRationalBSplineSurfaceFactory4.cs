/*
 * Returns a fresh IfcRationalBSplineSurfaceWithKnots4 entity on each GetEntity call, nothing
 * shared.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcRationalBSplineSurfaceFactory4 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcRationalBSplineSurfaceWithKnots4();
	}
}
