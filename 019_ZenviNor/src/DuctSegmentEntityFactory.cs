/*
 * Returns a new IFC4 IfcDuctSegment4 entity on every GetEntity call, with nothing cached.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class DuctSegmentEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		IIfcEntity result = new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDuctSegment4();
		return result;
	}
}
