/*
 * Makes a new IFC4 IfcProductDefinitionShape4 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class ProductDefinitionShapeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProductDefinitionShape4();
	}
}
