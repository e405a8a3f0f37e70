/*
 * Returns a new IfcEnergyMeasure4X3 each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3EnergyMeasureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcEnergyMeasure4X3();
	}
}
