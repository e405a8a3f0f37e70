/// <summary>
/// Returns a new IfcThermalExpansionCoefficientMeasure2X3 instance on each call, never a shared
/// one.
/// </summary>
internal sealed class ThermalExpansionCoefficientMeasureTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcThermalExpansionCoefficientMeasure2X3();
    }
}
