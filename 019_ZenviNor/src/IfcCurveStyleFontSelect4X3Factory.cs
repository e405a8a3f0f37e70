/*
 * Serves as a type provider that returns a new IfcCurveStyleFontSelect4X3 on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcCurveStyleFontSelect4X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcCurveStyleFontSelect4X3();
	}
}
