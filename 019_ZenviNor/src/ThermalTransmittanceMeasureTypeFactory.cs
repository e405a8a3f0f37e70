/// <summary>
/// Returns a new IfcThermalTransmittanceMeasure2X3 instance on each call, never a shared one.
/// </summary>
internal sealed class ThermalTransmittanceMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcThermalTransmittanceMeasure2X3();
    }
}
