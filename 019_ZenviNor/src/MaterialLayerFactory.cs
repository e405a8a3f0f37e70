/*
 * Supplies a new IfcMaterialLayer4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class MaterialLayerFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMaterialLayer4();
	}
}
