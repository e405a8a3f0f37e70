/*
 * Makes a new IFC4 IfcConnectionSurfaceGeometry4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class ConnectionSurfaceGeometryFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcConnectionSurfaceGeometry4();
	}
}
