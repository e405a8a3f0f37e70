/*
 * Returns a new IFC4X3 coil type entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcCoilType4X3Factory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new IfcCoilType4X3();
	}
}
