/*
 * Supplies a new IFC2X3 electric charge measure value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ElectricChargeMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcElectricChargeMeasure2X3();
    }
}
