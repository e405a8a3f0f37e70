/*
 * Provides a new IFC2X3 connection port geometry entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ConnectionPortGeometryFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConnectionPortGeometry2X3();
	}
}
