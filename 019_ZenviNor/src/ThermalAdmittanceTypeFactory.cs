/*
 * Supplies a new IFC4X3 thermal admittance measure type per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ThermalAdmittanceTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcThermalAdmittanceMeasure4X3();
    }
}
