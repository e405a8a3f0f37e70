/*
 * Returns a fresh IfcFurnishingElement2X3 entity on each GetEntity call, nothing shared.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcFurnishingElementFactory2X3 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcFurnishingElement2X3();
	}
}
