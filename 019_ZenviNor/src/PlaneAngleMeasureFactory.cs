/// <summary>
/// Returns a new IfcPlaneAngleMeasure4 type value on every GetIfcType call.
/// </summary>
internal sealed class PlaneAngleMeasureFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPlaneAngleMeasure4();
	}
}
