/*
 * Returns a new IfcCurveOrEdgeCurve4 instance on each GetIfcType call, so callers never share one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4CurveOrEdgeCurveFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCurveOrEdgeCurve4();
	}
}
