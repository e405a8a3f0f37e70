/*
 * Supplies a new IFC4X3 voids element relationship entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RelVoidsElement4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelVoidsElement4X3();
	}
}
