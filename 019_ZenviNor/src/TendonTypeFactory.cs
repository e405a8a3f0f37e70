/// <summary>
/// Supplies a new IFC4 tendon type entity on each call.
/// </summary>
internal sealed class TendonTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTendonType4();
	}
}
