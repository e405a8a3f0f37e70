using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class SystemFurnitureElementTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		// Returns a new, unshared entity on every call.
		return new IfcSystemFurnitureElementType4();
	}
}
