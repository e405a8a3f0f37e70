/*
 * Supplies a new IFC2X3 material definition representation entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MaterialDefinitionRepresentation2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMaterialDefinitionRepresentation2X3();
	}
}
