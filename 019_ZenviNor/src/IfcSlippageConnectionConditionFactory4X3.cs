/*
 * Returns a fresh IfcSlippageConnectionCondition4X3 entity on each GetEntity call, nothing shared.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcSlippageConnectionConditionFactory4X3 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new IfcSlippageConnectionCondition4X3();
	}
}
