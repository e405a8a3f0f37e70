/// <summary>
/// Supplies a new IFC2X3 electric distribution point entity on each call.
/// </summary>
internal sealed class ElectricDistributionPointFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElectricDistributionPoint2X3();
	}
}
