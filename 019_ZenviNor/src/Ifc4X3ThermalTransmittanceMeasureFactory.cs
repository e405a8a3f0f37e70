/// <summary>
/// Implements IIfcTypeProvider by returning a new IFC4X3 IfcThermalTransmittanceMeasure4X3 instance
/// on every call.
/// </summary>
internal sealed class Ifc4X3ThermalTransmittanceMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcThermalTransmittanceMeasure4X3(); }
}
