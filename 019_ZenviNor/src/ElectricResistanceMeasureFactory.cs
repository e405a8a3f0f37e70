/*
 * Supplies a new IfcElectricResistanceMeasure2X3 value on every call through the IFC type-provider
 * interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ElectricResistanceMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcElectricResistanceMeasure2X3();
    }
}
