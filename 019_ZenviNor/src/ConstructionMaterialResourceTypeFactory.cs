/*
 * Supplies a new IFC4 construction material resource type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ConstructionMaterialResourceTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConstructionMaterialResourceType4();
	}
}
