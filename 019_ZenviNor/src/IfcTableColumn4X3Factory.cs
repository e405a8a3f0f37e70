/*
 * Returns a new IFC4X3 IfcTableColumn4X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcTableColumn4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTableColumn4X3();
	}
}
