/*
 * Supplies a new IfcIShapeProfileDef2X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IShapeProfileFactory2X3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcIShapeProfileDef2X3();
	}
}
