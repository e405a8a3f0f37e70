/*
 * Supplies a new IFC2X3 curve style font select type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class CurveStyleFontSelectFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCurveStyleFontSelect2X3();
	}
}
