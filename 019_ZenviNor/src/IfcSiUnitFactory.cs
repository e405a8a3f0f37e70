/// <summary>
/// Creates a new IfcSIUnit4 entity each time GetEntity is called.
/// </summary>
internal sealed class IfcSiUnitFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSIUnit4();
	}
}
