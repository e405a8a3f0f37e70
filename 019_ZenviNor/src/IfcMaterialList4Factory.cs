/*
 * Creates a new IfcMaterialList4 entity on every GetEntity call, through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcMaterialList4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcMaterialList4();
	}
}
