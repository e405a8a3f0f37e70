/*
 * Supplies a new IfcLagTime4X3 each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcLagTimeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLagTime4X3();
	}
}
