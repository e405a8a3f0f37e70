/*
 * Supplies a new IFC4X3 connection surface geometry entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ConnectionSurfaceGeometryFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConnectionSurfaceGeometry4X3();
	}
}
