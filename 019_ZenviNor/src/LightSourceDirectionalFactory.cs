/*
 * Supplies a new IFC4X3 directional light source entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class LightSourceDirectionalFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourceDirectional4X3();
	}
}
