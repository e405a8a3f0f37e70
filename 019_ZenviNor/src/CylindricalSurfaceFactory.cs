/*
 * Returns a new IfcCylindricalSurface4X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
internal sealed class CylindricalSurfaceFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCylindricalSurface4X3();
	}
}
