/*
 * Creates a new IfcEventTime4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class EventTimeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcEventTime4();
	}
}
