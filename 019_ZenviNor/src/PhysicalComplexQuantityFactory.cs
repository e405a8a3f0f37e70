using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates IFC4X3 physical complex quantity entities.
/// </summary>
internal sealed class PhysicalComplexQuantityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPhysicalComplexQuantity4X3();
	}
}
