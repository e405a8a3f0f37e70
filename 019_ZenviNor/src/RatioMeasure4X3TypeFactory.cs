/*
 * Supplies a new IFC4X3 ratio measure type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class RatioMeasure4X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcRatioMeasure4X3();
	}
}
