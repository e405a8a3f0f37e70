/*
 * Makes a new IFC4X3 magnetic flux density measure type per call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class MagneticFluxDensityFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMagneticFluxDensityMeasure4X3();
	}
}
