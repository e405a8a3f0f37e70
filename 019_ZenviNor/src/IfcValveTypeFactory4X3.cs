/*
 * Returns a fresh IfcValveType4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcValveTypeFactory4X3 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcValveType4X3();
	}
}
