/*
 * Creates a new IFC4 property single value entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PropertySingleValueEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPropertySingleValue4();
	}
}
