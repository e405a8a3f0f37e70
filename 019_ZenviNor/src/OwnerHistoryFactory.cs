/*
 * Creates a new IFC4 owner history entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class OwnerHistoryFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOwnerHistory4();
	}
}
