/*
 * Creates a new IFC4X3 surface style with textures entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SurfaceStyleWithTexturesFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSurfaceStyleWithTextures4X3();
	}
}
