/*
 * Supplies a new IfcStructuralCurveConnection2X3 each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcStructuralCurveConnectionEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralCurveConnection2X3();
	}
}
