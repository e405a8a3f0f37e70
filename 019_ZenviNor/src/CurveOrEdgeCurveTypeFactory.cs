/*
 * Supplies a new IFC4X3 curve-or-edge-curve type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class CurveOrEdgeCurveTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCurveOrEdgeCurve4X3();
	}
}
