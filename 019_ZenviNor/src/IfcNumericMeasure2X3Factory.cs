/*
 * Creates a new IfcNumericMeasure2X3 type on every GetIfcType call, through IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IfcNumericMeasure2X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcNumericMeasure2X3();
	}
}
