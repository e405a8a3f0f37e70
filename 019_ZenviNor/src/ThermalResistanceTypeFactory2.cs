/*
 * Supplies a new IFC4 thermal resistance measure on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ThermalResistanceTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        IIfcType ifcType = new IfcThermalResistanceMeasure4();
        return ifcType;
    }
}
