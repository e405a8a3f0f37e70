/*
 * Returns a new IfcSpecificHeatCapacityMeasure4X3 type object every time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class SpecificHeatFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() {
        return new IfcSpecificHeatCapacityMeasure4X3();
    }
}
