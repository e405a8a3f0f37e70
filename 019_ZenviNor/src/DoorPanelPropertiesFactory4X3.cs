/*
 * Supplies a new IfcDoorPanelProperties4X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class DoorPanelPropertiesFactory4X3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDoorPanelProperties4X3();
	}
}
