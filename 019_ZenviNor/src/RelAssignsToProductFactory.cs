/*
 * Supplies a new IfcRelAssignsToProduct2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RelAssignsToProductFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssignsToProduct2X3();
	}
}
