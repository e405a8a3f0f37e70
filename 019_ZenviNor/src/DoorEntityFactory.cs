/*
 * Produces a new IfcDoor2X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DoorEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDoor2X3();
	}
}
