/*
 * Returns a new IfcPermit2X3 instance from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PermitEntityFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new IfcPermit2X3();
	}
}
