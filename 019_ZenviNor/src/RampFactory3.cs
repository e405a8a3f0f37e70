/// <summary>
/// Supplies a new IFC2X3 ramp entity on each call.
/// </summary>
internal sealed class RampFactory3 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRamp2X3();
	}
}
