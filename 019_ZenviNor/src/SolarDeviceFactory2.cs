/// <summary>
/// Returns a new IfcSolarDevice4 entity on every GetEntity call.
/// </summary>
internal sealed class SolarDeviceFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSolarDevice4();
	}
}
