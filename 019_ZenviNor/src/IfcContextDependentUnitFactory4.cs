/*
 * Returns a fresh IfcContextDependentUnit4 entity on each GetEntity call, nothing shared.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcContextDependentUnitFactory4 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcContextDependentUnit4();
	}
}
