/*
 * Creates a new IFC4 specific heat capacity measure type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4SpecificHeatCapacityMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSpecificHeatCapacityMeasure4();
    }
}
