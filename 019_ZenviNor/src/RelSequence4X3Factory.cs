/*
 * Supplies a new IFC4X3 sequence relationship entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RelSequence4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelSequence4X3();
	}
}
