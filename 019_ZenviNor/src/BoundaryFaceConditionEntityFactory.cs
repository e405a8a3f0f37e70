/*
 * Produces a fresh IfcBoundaryFaceCondition2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class BoundaryFaceConditionEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcBoundaryFaceCondition2X3();
	}
}
