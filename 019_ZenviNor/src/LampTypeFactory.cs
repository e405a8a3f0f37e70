/*
 * Supplies a new IfcLampType4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class LampTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLampType4X3();
	}
}
