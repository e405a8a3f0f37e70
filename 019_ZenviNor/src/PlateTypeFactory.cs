/// <summary>
/// Returns a new IfcPlateType4 entity on every GetEntity call.
/// </summary>
internal sealed class PlateTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPlateType4();
	}
}
