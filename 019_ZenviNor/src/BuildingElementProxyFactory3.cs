/// <summary>
/// Supplies a new IFC2X3 building element proxy entity on each call.
/// </summary>
internal sealed class BuildingElementProxyFactory3 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElementProxy2X3();
	}
}
