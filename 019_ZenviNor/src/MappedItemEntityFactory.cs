/*
 * Supplies a new IFC2X3 mapped item entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MappedItemEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMappedItem2X3();
	}
}
