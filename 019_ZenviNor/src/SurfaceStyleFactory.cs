/*
 * Creates a new IFC4X3 surface style entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SurfaceStyleFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSurfaceStyle4X3();
	}
}
