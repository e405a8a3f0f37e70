/// <summary>
/// Returns a new IfcCoolingTowerType2X3 entity on every GetEntity call.
/// </summary>
internal sealed class CoolingTowerTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCoolingTowerType2X3();
	}
}
