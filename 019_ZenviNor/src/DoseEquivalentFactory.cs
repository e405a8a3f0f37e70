/*
 * Supplies a new IfcDoseEquivalentMeasure4X3 type instance on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class DoseEquivalentFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcDoseEquivalentMeasure4X3();
	}
}
