/*
 * Creates a new IFC4 directional light source entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class LightSourceDirectionalEntityFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourceDirectional4();
	}
}
