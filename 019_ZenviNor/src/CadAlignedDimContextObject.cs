/*
 * Reads an aligned dimension's context data: the base dimension reader handles the shared fields,
 * and this subclass adds the aligned point as one 3D point.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadAlignedDimContextObject : DimensionContextBase
{
	private readonly CadAcDbAlDimObjectContextData contextData;
	public CadAlignedDimContextObject(CadAcDbAlDimObjectContextData baseObject, AcDbObjectType type, DimensionData loader)
		: base(baseObject, type, loader)
	{
		contextData = baseObject;
	}
	protected override void __nb2d26decbc2e5220212e506e()
	{
		Read3DPointInto(contextData.AlignedPoint);
	}
}
