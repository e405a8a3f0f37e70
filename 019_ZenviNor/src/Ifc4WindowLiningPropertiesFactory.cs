/*
 * Produces a new IfcWindowLiningProperties4 entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4WindowLiningPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWindowLiningProperties4();
	}
}
