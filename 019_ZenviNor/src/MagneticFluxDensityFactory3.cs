/// <summary>
/// Supplies a new IFC4 magnetic flux density measure type on each call.
/// </summary>
internal sealed class MagneticFluxDensityFactory3 : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcMagneticFluxDensityMeasure4();
	}
}
