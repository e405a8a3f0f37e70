/*
 * Supplies a new IFC2X3 boundary edge condition entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class BoundaryEdgeConditionEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBoundaryEdgeCondition2X3();
	}
}
