/// <summary>
/// Creates a new IfcBuilding4 entity each time GetEntity is called.
/// </summary>
internal sealed class IfcBuildingFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBuilding4();
	}
}
