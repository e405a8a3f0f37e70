/*
 * Hands out a new IfcRelAssignsToProcess2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class RelAssignsToProcessFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssignsToProcess2X3();
	}
}
