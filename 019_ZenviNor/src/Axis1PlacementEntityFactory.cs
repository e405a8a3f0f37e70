/*
 * Returns a new IFC4 IfcAxis1Placement4 entity on every GetEntity call, with nothing cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class Axis1PlacementEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		IIfcEntity result = new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAxis1Placement4();
		return result;
	}
}
