/*
 * Serves as an entity provider that returns a new IfcOffsetCurve3D4 on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcOffsetCurve3D4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOffsetCurve3D4();
	}
}
