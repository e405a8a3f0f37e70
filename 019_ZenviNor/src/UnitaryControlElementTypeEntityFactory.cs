/*
 * Returns a new IfcUnitaryControlElementType4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class UnitaryControlElementTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcUnitaryControlElementType4X3();
	}
}
