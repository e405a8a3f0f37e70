/*
 * Supplies a new IFC4X3 ambient light source entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class LightSourceAmbientEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourceAmbient4X3();
	}
}
