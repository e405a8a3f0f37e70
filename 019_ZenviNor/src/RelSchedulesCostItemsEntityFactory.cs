/*
 * Creates a new IFC2X3 cost item scheduling relationship entity on every call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class RelSchedulesCostItemsEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelSchedulesCostItems2X3();
	}
}
