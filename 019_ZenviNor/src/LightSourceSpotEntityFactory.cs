/*
 * Supplies a new IFC2X3 spot light source entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class LightSourceSpotEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourceSpot2X3();
	}
}
