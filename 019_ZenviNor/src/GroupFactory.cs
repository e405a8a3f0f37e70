/*
 * Supplies a new IFC4 group entity instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.System;

internal sealed class GroupFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcGroup4();
	}
}
