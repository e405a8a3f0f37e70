/// <summary>
/// Returns a new IfcElectricAppliance4 entity on every GetEntity call.
/// </summary>
internal sealed class ElectricApplianceFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricAppliance4();
	}
}
