/// <summary>
/// Creates a new IfcInventory4 entity each time GetEntity is called.
/// </summary>
internal sealed class IfcInventoryFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcInventory4();
	}
}
