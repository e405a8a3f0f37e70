/*
 * Supplies a fresh IFC4X3 boolean result entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class BooleanResultEntityFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcBooleanResult4X3();
	}
}
