/*
 * Supplies a new IfcShadingDeviceType4 each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcShadingDeviceTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcShadingDeviceType4();
	}
}
