/// <summary>
/// Returns a new IFC4 electric conductance measure type on every call.
/// </summary>
internal sealed class ElectricConductanceMeasureFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcElectricConductanceMeasure4();
    }
}
