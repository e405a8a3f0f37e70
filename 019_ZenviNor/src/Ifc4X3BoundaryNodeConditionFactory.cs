/*
 * Returns a new IfcBoundaryNodeCondition4X3 each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3BoundaryNodeConditionFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBoundaryNodeCondition4X3();
	}
}
