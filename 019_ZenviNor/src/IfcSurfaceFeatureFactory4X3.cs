/*
 * Returns a fresh IfcSurfaceFeature4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcSurfaceFeatureFactory4X3 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcSurfaceFeature4X3();
	}
}
