/*
 * Supplies a new IFC4 connection curve geometry entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ConnectionCurveGeometry4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConnectionCurveGeometry4();
	}
}
