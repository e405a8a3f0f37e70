/*
 * Supplies a new IFC2X3 inductance measure type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class InductanceMeasureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcInductanceMeasure2X3();
	}
}
