using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Factory that yields a new IFC4 luminous flux measure type on each call.
/// </summary>
internal sealed class LuminousFluxMeasure4Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLuminousFluxMeasure4();
	}
}
