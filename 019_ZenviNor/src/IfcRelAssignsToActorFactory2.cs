/*
 * Returns a new IfcRelAssignsToActor4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcRelAssignsToActorFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssignsToActor4X3();
	}
}
