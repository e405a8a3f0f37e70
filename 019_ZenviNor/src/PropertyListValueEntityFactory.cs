/*
 * Produces a new IfcPropertyListValue4X3 instance on each GetEntity call, via IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class PropertyListValueEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPropertyListValue4X3();
	}
}
