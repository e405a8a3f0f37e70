/*
 * Creates a new IFC4 grid placement entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class GridPlacementEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcGridPlacement4();
	}
}
