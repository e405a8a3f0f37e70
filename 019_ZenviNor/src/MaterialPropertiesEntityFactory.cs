/*
 * Creates a new IFC4 material properties entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class MaterialPropertiesEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMaterialProperties4();
	}
}
