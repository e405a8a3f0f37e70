/*
 * Serves as an entity provider that returns a new IfcRelProjectsElement2X3 on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRelProjectsElement2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelProjectsElement2X3();
	}
}
