/*
 * Returns a new IFC2X3 IfcVirtualGridIntersection2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcVirtualGridIntersection2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVirtualGridIntersection2X3();
	}
}
